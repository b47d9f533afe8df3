using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

// A database of its own on the stand-in for each test: 001_PushNotifySQL/Schema/PushNotifySQL.sql and the data below,
// with a GlbLibSrv connected to it as company 1 (period 7, system currency TL).
static class Db
{
    static readonly string[] Schema = ReadSchema();

    static string[] ReadSchema()
    {
        string dir = AppDomain.CurrentDomain.BaseDirectory;
        while (!Directory.Exists(Path.Combine(dir, "001_PushNotifySQL")))
            dir = Path.GetDirectoryName(dir.TrimEnd('/'));
        string sql = File.ReadAllText(Path.Combine(dir, "001_PushNotifySQL", "Schema", "PushNotifySQL.sql"));
        return Regex.Split(sql, @"^\s*GO\s*$", RegexOptions.Multiline)
            .Where(b => b.Split('\n').Any(l => l.Trim() != "" && !l.Trim().StartsWith("--"))).ToArray();
    }

    static readonly string[] Data =
    {
        "INSERT INTO COMPANY (COMPANYID, COMPANYNAME, CURRCODE, CPERIODID) VALUES (1, 'Örnek A.Ş.', 'TL', 7)",
        // ROOT, ROOTNAME, DETAILTABLE, NOTTRANSFER, Type/Bank/Cash/Stock/Exprev TransType and BA
        "INSERT INTO ROOT VALUES (101, 'Satış faturası', 'INVOICEITEM', 'F', 3501, 'B', 3502, 'B', 3503, 'B', 3504, 'A', NULL, NULL)," +
        " (102, 'Proforma', 'INVOICEITEM', 'F', 3505, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL)," +
        " (103, 'Satış siparişi', 'INVOICEITEM', 'F', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL)," +
        " (201, 'Alış faturası', 'INVOICEITEM', 'T', 3511, 'A', NULL, NULL, NULL, NULL, 3514, 'B', NULL, NULL)," +
        " (304, 'Depo transferi', 'STOCKTRANSFERITEM', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL)," +
        " (601, 'Gider fişi', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, 3601, 'B')",
        "INSERT INTO ACT VALUES (1, 1, 'C001', 'Yıldız Market'), (1, 2, 'C''02', 'O''Brien Ltd')",
        "INSERT INTO BANK VALUES (1, 1, 'Ziraat')",
        "INSERT INTO EMPLOYEE VALUES (1, 1, 'P01', 'Ayşe')",
        "INSERT INTO STOCK VALUES (1, 1, 'S001', 'Vida', 5), (1, 2, 'S002', 'Somun', 5)",
        // StokBirimCevir reads row i as unit i + 2: the rows are the units besides the main one (STOCK.UNITID)
        "INSERT INTO STOCKUNIT VALUES (1, 1, 2, 6, 12, 1), (1, 1, 3, 7, 1, 1000), (1, 2, 2, 6, 12, 0)",
        "INSERT INTO EXPREV VALUES (1, 1, 'G01', 'Kira')",
        // invoice 1: sale; 2: the same sale cancelled; 3: purchase with two lots; 4: order
        "INSERT INTO INVOICE (COMPANYID, CPERIODID, ROOTACTTYPE, TRANSTYPE, STATUS, BRNO, TRANSDATE, DUEDATE, ACTID, EMPLOYEEID, DEPOTID, CASHID, BANKID," +
        " DESCRIPTION, CURRCODE, CURREXC, CURRDATE, DISCOUNT1, DISCOUNT2, DISCOUNTAMOUNT, EXTRADISCOUNT, TOTAL, DEBITTOTAL, CASHTOTAL, CHANGETOTAL, CREDITCARDTOTAL) VALUES" +
        " (1, 7, 101, 101, 2, 'F0001', '2024-05-01', '2024-05-31', 1, 1, 3, 4, 1, 'Mayıs satışı', 'TL', 1, '2024-05-01', 10, 0, 0, 0, 374.49, 374.49, 300, 25.51, 100)," +
        " (1, 7, 101, 101, -1, 'F0002', '2024-05-01', NULL, 1, 1, 3, 4, 1, 'İptal', 'TL', 1, '2024-05-01', 0, 0, 0, 0, 374.49, 374.49, 300, 25.51, 100)," +
        " (1, 7, 201, 201, 2, 'A0001', '2024-05-02', NULL, 2, 1, 3, 4, 1, 'Alış', 'TL', 1, '2024-05-02', 0, 0, 0, 0, 120, 120, 0, 0, 0)," +
        " (1, 7, 103, 103, 2, 'S0001', '2024-05-03', NULL, 1, 1, 3, 4, 1, 'Sipariş', 'TL', 1, '2024-05-03', 0, 0, 0, 0, 50, 50, 0, 0, 0)",
        "INSERT INTO INVOICEITEM (MASTERID, ITEMNO, STOCKID, QUANTITY, PRICE, TOTAL, DISCOUNT1, DISCOUNT2, VAT, VATINCL, NETPRICE, VATTOTAL) VALUES" +
        " (1, 1, 1, 10, 10, 100, 10, 0, 20, 'F', 8.1, 16.2), (1, 2, 2, 4, 50, 200, 10, 5, 10, 'F', 38.475, 15.39), (1, 3, 1, 1, 100, 100, 0, 0, 20, 'F', 90, 18)," +
        " (2, 1, 1, 10, 10, 100, 0, 0, 20, 'F', 10, 20), (3, 1, 2, 10, 12, 120, 0, 0, 0, 'F', 12, 0), (4, 1, 1, 5, 10, 50, 0, 0, 0, 'F', 10, 0)",
        "INSERT INTO STOCKLOTS (COMPANYID, ROOT, ROOTID, STOCKID, LOTID, QUANTITY) VALUES (1, 201, 3, 2, 1, 6), (1, 201, 3, 2, 2, 4)",
        "INSERT INTO STOCKTRANSFER (COMPANYID, CPERIODID, ROOTACTTYPE, BRNO, TRANSDATE, ACTID, EMPLOYEEID, ENTRYDEPOTID, EXITDEPOTID, DESCRIPTION)" +
        " VALUES (1, 7, 304, 'D0001', '2024-05-04', 0, 1, 2, 3, 'Transfer')",
        "INSERT INTO STOCKTRANSFERITEM VALUES (1, 1, 1, 7, 5)",
        // payment 1: customer account (852) 150 credit; payment 2: collection (503) 80
        "INSERT INTO PAYMENT (COMPANYID, CPERIODID, ROOTACTTYPE, TRANSTYPE, BRNO, TRANSDATE, ACTID, CARIID, CASHID, BANKID, DESCRIPTION, CURRCODE, CURREXC, CURRDATE, TOTAL, DEBIT, CREDIT) VALUES" +
        " (1, 7, 852, 852, 'T0001', '2024-05-05', 0, 2, 4, 1, 'Tahsilat', 'TL', 1, '2024-05-05', 150, 0, 150)," +
        " (1, 7, 503, 503, 'T0002', '2024-05-05', 1, 0, 4, 1, 'Tahsilat', 'TL', 1, '2024-05-05', 80, 0, 0)",
        "INSERT INTO EXPENSE (COMPANYID, CPERIODID, ROOTACTTYPE, BRNO, TRANSDATE, ACTID, EXPREVID, CASHID, DESCRIPTION, CURRCODE, CURREXC, CURRDATE, TOTAL)" +
        " VALUES (1, 7, 601, 'G0001', '2024-05-06', 1, 1, 4, 'Kira', 'TL', 1, '2024-05-06', 2500)",
        "INSERT INTO PSTOPCAUSE VALUES (1, 1, 'D01', 'Kalıp arızası')",
        "INSERT INTO PWORKSTATION VALUES (1, 1, 'WS1', 'Pres', 42)",
        "INSERT INTO EVFINREPORTS VALUES (1, 7, 1, 101, 1, 'A0041'), (1, 7, 5, 201, 3, NULL)",
        "INSERT INTO mom.Users VALUES (1, 'Ali'), (2, 'Veli'), (3, 'Can'), (4, 'Deniz')",
        "INSERT INTO mom.PDA_YetkiliKullanicilar VALUES (1, 1), (2, 0), (4, 1)",
    };

    public static GlbLibSrv Open(SqlServerFixture server)
    {
        GlbLibSrv lib = new GlbLibSrv
        {
            ServerName = server.ServerName, DatabaseName = "t" + Guid.NewGuid().ToString("N"), Sqluser = "sa", Sqlpass = "x", Companyid = 1,
        };
        lib.ProgramPath = Path.Combine(server.DataDir, lib.DatabaseName) + "/";
        Directory.CreateDirectory(lib.ProgramPath);
        Assert.True(lib.Connectdb());
        foreach (string statement in Schema.Concat(Data))
            lib.RunCommand(statement, null);
        lib.SetServerPeriodID();
        return lib;
    }

    public static int Count(this GlbLibSrv lib, string table, string where = "1 = 1")
    {
        return Convert.ToInt32(lib.GetScalarValue("SELECT COUNT(*) FROM " + table + " WHERE " + where));
    }
}
