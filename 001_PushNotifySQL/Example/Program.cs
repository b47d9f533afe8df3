// PushNotifySQL'in kısa örneği: kütüphaneyi kullanan bir konsol programı.
// Kullanım: Example.exe <sunucu, ör. 127.0.0.1,1433> <veritabanı>
// Ayarları yazar, bağlanır, veritabanını Schema/PushNotifySQL.sql'den kurar, biraz veri girer,
// kütüphanenin işlerini çağırır ve her birinin döndürdüğünü bir satırda yazar.
using System;
using System.Collections;
using System.Data;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Configuration;

static class Program
{
    static readonly GlbLibSrv lib = new GlbLibSrv();

    static void Show(string label, object value)
    {
        Console.WriteLine("{0,-46} {1}", label, value);
    }

    // Bir tablonun satırları "SÜTUN=değer ..." olarak; sütunlar virgülle ayrılmış adlar.
    static string Rows(string table, string columns, string where)
    {
        DataTable t = lib.GetDataTable("SELECT " + columns + " FROM " + table + " WHERE " + where);
        return string.Join(" | ", t.Rows.Cast<DataRow>().Select(r =>
            string.Join(" ", t.Columns.Cast<DataColumn>().Select(c => c.ColumnName + "=" + r[c]))));
    }

    static void Sql(params string[] statements)
    {
        foreach (string s in statements)
            lib.RunCommand(s, null);
    }

    static int Main(string[] args)
    {
        if (args.Length == 0)
        {
            Console.WriteLine("Kullanım: Example.exe <sunucu, ör. 127.0.0.1,1433> <veritabanı>");
            return 2;
        }
        string dir = AppDomain.CurrentDomain.BaseDirectory;
        lib.ProgramPath = dir;

        Console.WriteLine("-- Ayarlar ve bağlantı");
        XmlSettingsStore store = new XmlSettingsStore();   // VelnoVik'in bağlantı penceresinin yazdığı gibi
        store.WriteSetting("Ayarlar", "ServerName", args[0]);
        store.WriteSetting("Ayarlar", "DatabaseName", args.Length > 1 ? args[1] : "ornek");
        store.WriteSetting("Ayarlar", "Sqluser", "sa");
        store.WriteSetting("Ayarlar", "Sqlpass", "ornek");
        lib.XmlDegerYaz("Ayarlar", "CompanyId", "1");
        Show("GetSystemIni", lib.GetSystemIni() + " (" + lib.ServerName + ", " + lib.DatabaseName + ", şirket " + lib.Companyid + ")");
        Show("Connectdb", lib.Connectdb());
        if (lib.dbGlobal == null || lib.dbGlobal.State != ConnectionState.Open)
            return 1;

        string schema = File.ReadAllText(Path.Combine(dir, "PushNotifySQL.sql"));
        string[] batches = Regex.Split(schema, @"^\s*GO\s*$", RegexOptions.Multiline)
            .Where(b => b.Split('\n').Any(l => l.Trim() != "" && !l.Trim().StartsWith("--"))).ToArray();
        Sql(batches);
        Show("Şema (PushNotifySQL.sql)", batches.Length + " deyim çalıştı");

        Sql("INSERT INTO COMPANY (COMPANYID, COMPANYNAME, CURRCODE, CPERIODID) VALUES (1, 'Örnek Ticaret A.Ş.', 'TL', 7)",
            // fiş türleri: 101 satış faturası (stok çıkışı), 601 gider fişi
            "INSERT INTO ROOT VALUES (101, 'Satış Faturası', 'INVOICEITEM', 'F', 3501, 'B', 3502, 'B', 3503, 'B', 3504, 'A', NULL, NULL)",
            "INSERT INTO ROOT VALUES (601, 'Gider Fişi', NULL, 'F', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, 3601, 'B')",
            "INSERT INTO ACT VALUES (1, 1, 'C001', 'Yıldız Market')",
            "INSERT INTO BANK VALUES (1, 1, 'Ziraat Bankası')",
            "INSERT INTO EMPLOYEE VALUES (1, 1, 'P01', 'Ayşe Demir')",
            "INSERT INTO STOCK VALUES (1, 1, 'S001', 'Vida', 5), (1, 2, 'S002', 'Somun', 5)",
            "INSERT INTO STOCKUNIT VALUES (1, 1, 2, 6, 12, 1), (1, 1, 3, 7, 100, 1)",   // 2. birim: 12'li kutu, 3. birim: 100'lü koli
            "INSERT INTO EXPREV VALUES (1, 1, 'G01', 'Kira')",
            "INSERT INTO INVOICE (COMPANYID, CPERIODID, ROOTACTTYPE, TRANSTYPE, BRNO, TRANSDATE, ACTID, EMPLOYEEID, DEPOTID, CASHID, BANKID, DESCRIPTION, CURRCODE, CURREXC, CURRDATE, DISCOUNT1, CASHTOTAL, CHANGETOTAL, CREDITCARDTOTAL)" +
            " VALUES (1, 7, 101, 101, 'F0001', '2024-05-01', 1, 1, 3, 4, 1, 'Mayıs satışı', 'TL', 1, '2024-05-01', 10, 300, 25.51, 100)",
            "INSERT INTO INVOICEITEM (MASTERID, ITEMNO, STOCKID, QUANTITY, PRICE, TOTAL, DISCOUNT1, DISCOUNT2, VAT, VATINCL) VALUES" +
            " (1, 1, 1, 10, 10, 100, 10, 0, 20, 'F'), (1, 2, 2, 4, 50, 200, 10, 5, 10, 'F'), (1, 3, 1, 1, 100, 100, 0, 0, 20, 'F')",
            "INSERT INTO EXPENSE (COMPANYID, CPERIODID, ROOTACTTYPE, BRNO, TRANSDATE, ACTID, EXPREVID, CASHID, DESCRIPTION, CURRCODE, CURREXC, CURRDATE, TOTAL)" +
            " VALUES (1, 7, 601, 'G0001', '2024-05-02', 1, 1, 4, 'Mayıs kirası', 'TL', 1, '2024-05-02', 2500)",
            "INSERT INTO PSTOPCAUSE VALUES (1, 1, 'D01', 'Kalıp arızası')",
            "INSERT INTO PWORKSTATION VALUES (1, 1, 'WS1', 'Pres 1', 42)",
            "INSERT INTO EVFINREPORTS VALUES (1, 7, 1, 101, 1, 'A0041')");
        lib.SetServerPeriodID();
        Show("Örnek veri; SetServerPeriodID", "dönem " + lib.Cperiodid + ", sistem dövizi " + lib.SystemDoviz);

        Console.WriteLine("-- Veri erişimi ve işlemler (transaction)");
        ArrayList p = new ArrayList();
        lib.AddParams(p, "COMPANYID", 1);
        lib.AddParams(p, "ACTID", 2);
        lib.AddParams(p, "ACTNO", "C002");
        lib.AddParams(p, "ACTNAME", "Deniz Gıda");
        Show("InsertTable ACT", lib.InsertTable("ACT", p));
        p = new ArrayList();
        lib.AddParams(p, "ACTNAME", "Deniz Gıda Ltd.");
        Show("UpdateTable ACT", lib.UpdateTable("ACT", p, "ACTID = 2"));
        p = new ArrayList();
        lib.AddParams(p, "ACTID", 2);
        Show("GetDataTableForParams ACTNAME", lib.GetDataTableForParams("SELECT ACTNAME FROM ACT WHERE ACTID = @ACTID", p).Rows[0][0]);
        lib.BeginTransaction();
        Sql("DELETE FROM ACT WHERE ACTID = 2");
        lib.RollBackTransaction();
        Show("BeginTransaction, DELETE, RollBackTransaction", "cari sayısı " + lib.GetScalarValue("SELECT COUNT(*) FROM ACT"));
        lib.BeginTransaction();
        Sql("DELETE FROM ACT WHERE ACTID = 2");
        lib.CommitTransaction();
        Show("BeginTransaction, DELETE, CommitTransaction", "cari sayısı " + lib.GetScalarValue("SELECT COUNT(*) FROM ACT"));

        Console.WriteLine("-- Numaralama");
        Show("GetLastEvrakFisNo_(101, 1) (son A0041)", lib.GetLastEvrakFisNo_(101, 1));
        Show("GetTableMaxValue(STOCK, STOCKID)", lib.GetTableMaxValue("STOCK", "STOCKID", ""));
        Show("GetNextMaxValue(EXPREV, EXPREVID)", lib.GetNextMaxValue("EXPREV", "EXPREVID"));

        Console.WriteLine("-- Fatura başlık toplamları (BaslikHesapla)");
        DataRow header = lib.GetDataTable("SELECT * FROM INVOICE WHERE ID = 1").Rows[0];
        DataTable lines = lib.GetDataTable("SELECT * FROM INVOICEITEM WHERE MASTERID = 1 ORDER BY ITEMNO");
        lib.BaslikHesapla(ref header, ref lines);
        Show("3 satır, satır iskontoları, %10 dip iskonto", string.Join(" ", new[] { "GROSSTOTAL", "DISCOUNTSUM", "NETAMOUNT", "VATSUM", "TOTAL" }.Select(c => c + "=" + header[c])));
        foreach (DataRow line in lines.Rows)
        {
            Show("  satır " + line["ITEMNO"], string.Join(" ", new[] { "NETPRICE", "NETTOTAL", "DISCOUNTTOTAL", "VAT", "VATTOTAL" }.Select(c => c + "=" + line[c])));
            p = new ArrayList();
            foreach (string c in new[] { "NETPRICE", "NETTOTAL", "DISCOUNTTOTAL", "VATTOTAL" })
                lib.AddParams(p, c, line[c]);
            lib.UpdateTable("INVOICEITEM", p, "MASTERID = 1 AND ITEMNO = " + line["ITEMNO"]);
        }
        p = new ArrayList();
        foreach (string c in new[] { "GROSSTOTAL", "DISCOUNTSUM", "NETAMOUNT", "VATSUM", "TOTAL" })
            lib.AddParams(p, c, header[c]);
        lib.AddParams(p, "DEBITTOTAL", header["TOTAL"]);
        lib.UpdateTable("INVOICE", p, "ID = 1");

        Console.WriteLine("-- Hareketler (fatura 1, gider fişi 1)");
        const string cols = "TransType, Debit, Credit";
        lib.CariHareketOlustur("INVOICE", 101, 1);
        Show("CariHareketOlustur → TBLCASHROLL", Rows("TBLCASHROLL", "ActId, ItemNo, " + cols, "RootId = 1"));
        lib.BankaHareketOlustur("INVOICE", 101, 1);
        Show("BankaHareketOlustur → Bank_Transaction", Rows("dbo.Bank_Transaction", "BankID, ItemNo, " + cols, "RootId = 1"));
        lib.KasaHareketOlustur("INVOICE", 101, 1);
        Show("KasaHareketOlustur → Cash_Transaction", Rows("dbo.Cash_Transaction", "CASHID, ITEMNO, " + cols, "ROOTID = 1"));
        lib.GiderHareketOlustur("EXPENSE", 601, 1);
        Show("GiderHareketOlustur → EXPREVTRANS", Rows("EXPREVTRANS", "EXPREVID, ITEMNO, " + cols, "ROOTID = 1"));
        for (int item = 1; item <= 3; item++)
            lib.StokHareketOlustur(101, 1, item, false);
        Show("StokHareketOlustur ×3 → STOCKTRANS", Rows("STOCKTRANS", "STOCKID, ITEMNO, TRANSTYPE, QEXIT, PRICE, TOTAL", "ROOTID = 1"));

        Console.WriteLine("-- Ana veriler");
        int grade = lib.GradeEkle(1, "A Kalite");
        Show("GradeEkle(1, A Kalite)", grade);
        Show("StokLotEkle(1, grade, L-001, ...)", lib.StokLotEkle(1, grade, "L-001", "K-7", "P-24", new DateTime(2024, 5, 1), "İlk lot", 1));
        Show("GetActId(C001)", lib.GetActId("C001"));
        Show("GetBankId(Ziraat Bankası)", lib.GetBankId("Ziraat Bankası"));
        Show("GetEmployeeNO(Ayşe Demir)", lib.GetEmployeeNO("Ayşe Demir"));
        Show("GetStockId(S002)", lib.GetStockId("S002"));
        Show("GetUnitId(1)", lib.GetUnitId(1));
        Show("GetTblId(EXPREV, EXPREVNO, G01, EXPREVID)", lib.GetTblId("EXPREV", "EXPREVNO", "G01", "EXPREVID"));
        Show("StokBirimCevir(1, 2. birim, 5)", lib.StokBirimCevir(1, 2, 5));
        Show("StokBirimCevir(1, 3. birim, 2)", lib.StokBirimCevir(1, 3, 2));
        Show("GetPSTOPCAUSEID(D01)", lib.GetPSTOPCAUSEID("D01"));
        Show("GetPSTOPCAUSENAME(D01)", lib.GetPSTOPCAUSENAME("D01"));
        Show("DcasMesajEkle(1, ...)", lib.DcasMesajEkle(1, "Kalıp değişimi 14:00'te", true, 0) + " → " + Rows("DCASMSGDEV", "MESSAGEID, DEVICEID, STATUS", "1 = 1"));

        Console.WriteLine("-- Vardiyalar");
        // GUNDUZ: şimdiden 2 saat önce - 2 saat sonra; GECE: günün içinde, şimdiden 3-4 saat uzakta
        TimeSpan now = lib.GetDateTime().TimeOfDay;
        Func<double, string> at = h => TimeSpan.FromSeconds(Math.Min(Math.Max(0, now.TotalSeconds + h * 3600), 86399)).ToString(@"hh\:mm\:ss");
        double away = now.TotalHours < 12 ? 3 : -4;
        Sql("INSERT INTO VARDIYA VALUES (1, 'GECE', 1, '1900-01-01 " + at(away) + "', '1900-01-01 " + at(away + 1) + "')",
            "INSERT INTO VARDIYA VALUES (1, 'GUNDUZ', 2, '1900-01-01 " + at(-2) + "', '1900-01-01 " + at(2) + "')");
        Show("Vardiyalar (saat " + at(0) + ")", "GECE " + at(away) + "-" + at(away + 1) + ", GUNDUZ " + at(-2) + "-" + at(2));
        Show("GetVardiyaRef(GUNDUZ)", lib.GetVardiyaRef("GUNDUZ", ""));
        Show("GetYeniVardiya", lib.GetYeniVardiya("GECE", ""));
        Show("VardiyaDegisimZamanimi(GECE)", lib.VardiyaDegisimZamanimi("GECE"));
        Show("GetVardiya(2)", lib.GetVardiya(2));
        Show("GetVardiyaDogrumu(GUNDUZ)", lib.GetVardiyaDogrumu("GUNDUZ", ""));

        Console.WriteLine("-- Dönüşümler ve biçimler");
        Show("StrToInt(42) / (abc)", lib.StrToInt("42") + " / " + lib.StrToInt("abc"));
        Show("StrToFloat(" + 2.5 + ") / (abc)", lib.StrToFloat(2.5.ToString()) + " / " + lib.StrToFloat("abc"));
        Show("StrToDateTime(2024-05-01 08:30) / (31.02)", lib.StrToDateTime("2024-05-01 08:30").ToString("yyyy-MM-dd HH:mm") + " / " + lib.StrToDateTime("31.02").ToString("yyyy-MM-dd"));
        Show("FieldToBoolean(T) / (F)", lib.FieldToBoolean("T") + " / " + lib.FieldToBoolean("F"));
        Show("TimeKontrol(08:30:00) / (boş maske) / (25:99)", lib.TimeKontrol("08:30:00") + " / " + lib.TimeKontrol("  :  :  ") + " / " + lib.TimeKontrol("25:99"));
        Show("GetTarihFormatliSn(90061)", "'" + lib.GetTarihFormatliSn("90061") + "'");
        Show("BasaKarakterEkle(7, *, 4) / BasaSifirEkle(7, 4)", lib.BasaKarakterEkle("7", "*", 4) + " / " + lib.BasaSifirEkle("7", 4));
        Show("TurkceToEng(Çağrı Şükür Öğün)", lib.TurkceToEng("Çağrı Şükür Öğün"));
        Show("DateTimeToInt(2024-05-01) / IntToDateTime", lib.DateTimeToInt(new DateTime(2024, 5, 1)) + " / " + lib.IntToDateTime(45413).ToString("yyyy-MM-dd"));
        Show("Bolme(5, 2) / (5, 0)", lib.Bolme(5, 2) + " / " + lib.Bolme(5, 0));

        Console.WriteLine("-- Sunucu saati");
        Show("GetDateTime", lib.GetDateTime().ToString("yyyy-MM-dd HH:mm:ss"));
        Show("GetRealSrvDate", lib.GetRealSrvDate().ToString("yyyy-MM-dd HH:mm:ss"));
        Show("GetDate", lib.GetDate().ToString("yyyy-MM-dd HH:mm:ss"));

        Console.WriteLine("-- Günlük");
        lib.WriteLog("Örnek program bitti");
        string log = lib.ProgramPath + "Source\\Chatlog";
        Show("WriteLog → " + Path.GetFileName(log), File.ReadAllLines(log).Last());
        lib.CloseConnection();
        return 0;
    }
}
