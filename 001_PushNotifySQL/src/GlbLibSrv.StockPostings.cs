/*
 * Creates stock movement rows for a source document's lines and inserts them into STOCKTRANS,
 * alongside two left-padding string helpers. StokHareketOlustur looks up the document type's
 * settings, queries the matching line rows and fills one reused StockTrans per line. It then
 * writes that line either once for each matching lot or, when there are no lots, once with the
 * whole quantity. InsertStockTransaction maps each StockTrans onto named parameters for the
 * insert. The class field dsTemp is overwritten twice within one call, and Companyid and Cperiodid
 * scope every query.
 */
using System;
using System.Data;
using System.Collections;
using System.Windows.Forms;
using System.Data.OleDb;

public partial class GlbLibSrv
{
    /// <summary>
    /// Prepends EklenecekChar until the result reaches Adet; if Deger is already that long or
    /// longer, the loop never runs and Deger comes back unchanged. For example, ("42", "*", 5)
    /// gives "***42". The count comes from Deger's starting length, so a multi-character
    /// EklenecekChar overshoots Adet.
    /// </summary>
    public string BasaKarakterEkle(string Deger, string EklenecekChar, int Adet)
    {
        int i, Sayi;
        Sayi = Adet - GetStringLength(Deger);
        for (i = 1; i <= Sayi; i++) {
            Deger = EklenecekChar + Deger;
        }
        return Deger;
    }

    /// <summary>
    /// Left-pads with zeros to Adet characters, so ("7", 3) gives "007"; input already at or beyond
    /// Adet is returned as is.
    /// </summary>
    public string BasaSifirEkle(string Sayi, int Adet)
    {
        int i, j;
        j = Adet - GetStringLength(Sayi);
        for (i = 1; i <= j; i++) {
            Sayi = "0" + Sayi;
        }
        return Sayi;
    }

    /// <summary>
    /// Giris from the caller is used only for stock transfers; for every other root it is replaced
    /// by the ROOT table's NOTTRANSFER flag, and a missing ROOT row makes Rows[0] throw.
    /// </summary>
    public void StokHareketOlustur(int VRoot, int VRootId, int VRootItemNo, bool Giris)
    {
        DataRow DR;
        String ColumnList, Where, MasterTable;
        GlbLibSrv.StockTrans StT;
        DataTable RootTable;
        int i;
        ArrayList ALTemp;
        DataTable LotsTable;
        DataTable ItemNoTable;
        int j;

        if (VRoot == rootList.SatisSiparis_103) {
            return;
        }
        if (VRoot == rootList.SatinalmaSip_203) {
            return;
        }
        if (VRoot != rootList.StokTransfer_304) {
            RootTable = GetDataTable("SELECT * FROM ROOT WHERE ROOT=" + VRoot);
            Giris = FieldToBoolean(RootTable.Rows[0]["NOTTRANSFER"]);
        }
        // dsTemp first holds the per-root column list, then is replaced by the line rows that the
        // loop below reads.
        dsTemp = GetDataTable(LookupString(13988) + VRoot);
        ColumnList = dsTemp.Rows[0][LookupString(14086)].ToString();
        Where = ColumnList + LookupString(14112);
        if (VRoot == rootList.StokTransfer_304) {
            MasterTable = LookupString(14124);
        } else {
            MasterTable = LookupString(14190);
        }
        dsTemp = GetDataTable(LookupString(14278) + MasterTable + LookupString(5306) + ColumnList + LookupString(9494) + Where + LookupString(14550) + Companyid + LookupString(9748) + Cperiodid + LookupString(9790) + VRoot + LookupString(9832) + VRootId + LookupString(14788) + VRootItemNo);

        StT = new GlbLibSrv.StockTrans();
        // When this returns false, nothing is written; the TransType it sets holds for all rows
        // except transfers, which overwrite it below.
        if (!SetTransTypeDebitCredit(VRoot, LookupString(14824), ref StT.TransType, ref StT.Debit, ref StT.Credit, -1)) {
            return;
        }
        for (i = 0; i < dsTemp.Rows.Count; i++) {
            // A matching row ends the whole method, so rows already inserted stay and later rows
            // are skipped.
            if (dsTemp.Rows[i][LookupString(4448)].ToString() == LookupString(1060)) {
                return;
            }
            DR = dsTemp.Rows[i];
            StT.StockId = StrToInt(DR["STOCKID"].ToString());
            StT.ActId = StrToInt(DR[LookupString(2872)].ToString());
            StT.TransDate = FieldToDateTime(DR["TRANSDATE"].ToString());

            ALTemp = new ArrayList();
            AddParams(ALTemp, "COMPANYID", Companyid);
            AddParams(ALTemp, "CPERIODID", Cperiodid);
            AddParams(ALTemp, "STOCKID", StT.StockId);
            AddParams(ALTemp, "TRANSDATE", StT.TransDate);
            // The next item number is the queried ITEMNO plus one: a result of 4 makes the first
            // insert use 5, and each lot insert adds one more.
            ItemNoTable = GetDataTableForParams(LookupString(14838), ALTemp);
            StT.ItemNo = StrToInt(ItemNoTable.Rows[0]["ITEMNO"].ToString()) + 1;

            StT.Description = DR["DESCRIPTION"].ToString();
            StT.EmployeeId = StrToInt(DR["EMPLOYEEID"].ToString());
            StT.Root = VRoot;
            StT.RootId = StrToInt(DR[LookupString(8778)].ToString());
            StT.RootReceiptNo = DR[LookupString(846)].ToString();
            StT.RootReceiptItemNo = VRootItemNo;
            // Transfers read a different depot column for the entering side than for the leaving
            // side and set their own transaction type for each.
            if (VRoot == rootList.StokTransfer_304 & Giris) {
                StT.DepotId = StrToInt(DR[LookupString(15140)].ToString());
                StT.TransType = 3549;
            } else if (VRoot == rootList.StokTransfer_304 & !Giris) {
                StT.DepotId = StrToInt(DR[LookupString(15168)].ToString());
                StT.TransType = 3550;
            } else {
                StT.DepotId = StrToInt(DR["DEPOTID"].ToString());
            }
            if (VRoot == rootList.StokTransfer_304) {
                StT.Price = StrToFloat(DR["PRICE"].ToString());
            } else {
                StT.Price = StrToFloat(DR[LookupString(1632)].ToString());
            }
            // Total is price times quantity, e.g. 2.5 × 4 = 10.
            StT.Total = StT.Price * StrToFloat(DR[LookupString(1592)].ToString());
            StT.CurrPrice = StT.Price;
            StT.CurrCode = SystemDoviz;
            StT.CurrExc = 1;
            StT.Vat = 0;
            StT.VatTotal = 0;
            if (DR.Table.Columns.IndexOf("VAT") > -1) {
                StT.Vat = FieldToFloat(DR["VAT"]);
            }
            if (DR.Table.Columns.IndexOf("VATTOTAL") > -1) {
                StT.VatTotal = FieldToFloat(DR["VATTOTAL"]);
            }
            StT.CurrDate = GetDate();
            StT.StockLotsId = 0;
            // Both sides are cleared, including the Debit and Credit filled in by
            // SetTransTypeDebitCredit, so only one side carries values. With Giris, quantity 4 and
            // price 2.5, this gives QEntry 4, Debit 10, QExit 0, Credit 0 and CurrTotal 10.
            StT.QEntry = 0;
            StT.Debit = 0;
            StT.QExit = 0;
            StT.Credit = 0;
            if (Giris) {
                StT.QEntry = StrToFloat(DR[LookupString(1592)].ToString());
                StT.Debit = StT.QEntry * StT.Price;
            } else {
                StT.QExit = StrToFloat(DR[LookupString(1592)].ToString());
                StT.Credit = StT.QExit * StT.Price;
            }
            StT.CurrTotal = StT.Debit + StT.Credit;

            LotsTable = GetDataTable(LookupString(15194) + CompanyWhere() + LookupString(15308) + VRoot + LookupString(15336) + VRootId + LookupString(15368) + StT.StockId);
            // Each lot gets its own row with that lot's quantity, and the totals are recomputed
            // from it; the unused side stays zero because Giris does not change inside the loop.
            for (j = 0; j < LotsTable.Rows.Count; j++) {
                DR = LotsTable.Rows[j];
                StT.StockLotsId = StrToInt(DR["STOCKLOTSID"].ToString());
                if (Giris) {
                    StT.QEntry = StrToFloat(DR[LookupString(1592)].ToString());
                    StT.Debit = StT.QEntry * StT.Price;
                } else {
                    StT.QExit = StrToFloat(DR[LookupString(1592)].ToString());
                    StT.Credit = StT.QExit * StT.Price;
                }
                StT.Total = StT.CurrTotal = StT.Debit + StT.Credit;
                InsertStockTransaction(StT);
                StT.ItemNo++;
            }
            // Without lots, one row is written with StockLotsId 0 and the full line quantity
            // computed above.
            if (LotsTable.Rows.Count == 0) {
                InsertStockTransaction(StT);
            }
        }
    }

    /// <summary>
    /// Copies every StockTrans field into insert parameters; DOCTORID is always 0, and company and
    /// period come from the class fields rather than the object.
    /// </summary>
    private void InsertStockTransaction(GlbLibSrv.StockTrans o)
    {
        ArrayList p;
        p = new ArrayList();
        AddParams(p, "COMPANYID", Companyid);
        AddParams(p, "CPERIODID", Cperiodid);
        AddParams(p, "STOCKID", o.StockId);
        AddParams(p, LookupString(2872), o.ActId);
        AddParams(p, "TRANSDATE", o.TransDate);
        AddParams(p, "ITEMNO", o.ItemNo);
        AddParams(p, "TRANSTYPE", o.TransType);
        // Descriptions longer than 50 characters are cut to their first 50.
        if (GetStringLength(o.Description) > 50) {
            AddParams(p, "DESCRIPTION", GetSubstring(o.Description, 0, 50));
        } else {
            AddParams(p, "DESCRIPTION", o.Description);
        }
        AddParams(p, "EMPLOYEEID", o.EmployeeId);
        AddParams(p, "ROOT", o.Root);
        AddParams(p, "ROOTID", o.RootId);
        AddParams(p, "DOCTORID", 0);
        AddParams(p, "STOCKLOTSID", o.StockLotsId);
        AddParams(p, "ROOTRECEIPTNO", o.RootReceiptNo);
        AddParams(p, "ROOTRECEIPTITEMNO", o.RootReceiptItemNo);
        AddParams(p, "DEPOTID", o.DepotId);
        AddParams(p, "QEXIT", o.QExit);
        AddParams(p, "QENTRY", o.QEntry);
        AddParams(p, "PRICE", o.Price);
        AddParams(p, "TOTAL", o.Total);
        AddParams(p, "VAT", o.Vat);
        AddParams(p, "VATTOTAL", o.VatTotal);
        AddParams(p, "CURRPRICE", o.CurrPrice);
        AddParams(p, "CURRTOTAL", o.CurrTotal);
        AddParams(p, "CURRCODE", o.CurrCode);
        AddParams(p, "CURREXC", o.CurrExc);
        AddParams(p, LookupString(8800), o.CurrDate);
        InsertTable("STOCKTRANS", p);
    }
}
