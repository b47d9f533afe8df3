/*
 * Turns the lines of a source document into stock movement records, and converts quantities
 * between units. StokHareketOlustur reads the document type's settings and loads its lines. It
 * asks SetTransTypeDebitCredit for the movement type, then fills one reused StockTrans per line
 * and hands it to InsertStockTrans once per lot, or once for the whole line when there are no
 * lots. InsertStockTrans maps that record onto parameters and writes a row through InsertTable.
 * StokBirimCevir stands alone and scales a quantity by the multiplier and count held in one row of
 * a per-stock lookup.
 */
using System;
using System.Runtime.CompilerServices;
using System.Data;
using System.Collections;

#region GlbLibSrv
    
public partial class GlbLibSrv
{
	/// <summary>
	/// Posts stock movements for one document line, identified by VRoot, VRootId and VRootItemNo,
	/// in the current company and period. The caller's Giris decides entry or exit only for
	/// transfers; for every other root it is replaced by a stored setting.
	/// </summary>
	[MethodImpl(MethodImplOptions.NoInlining)]
	public void StokHareketOlustur(int VRoot,int VRootId,int VRootItemNo,bool Giris)
    {
        GlbLibSrv.StockTrans vStockTrans = null;
        ArrayList vParams = null;
        DataTable dtLots = null;
        DataTable dtItemNo = null;
 							
		DataRow pRow = null;
		string WhereCase ="";	

		DataTable TypeTransTable = null;
		string tTransType = "";
		string tTransTypeItem = "";

        // These two roots produce no stock movement, so the method returns before running any
        // query.
        if (VRoot == rootList.SatisSiparis_103) return;
        if (VRoot == rootList.SatinalmaSip_203) return;

        // For transfers the caller decides the direction, because one transfer posts both an exit
        // and an entry.
        if (VRoot != rootList.StokTransfer_304)
        {
            TypeTransTable = GetDataTable((string)GetLocalizedString(13678) + VRoot.ToString());
            Giris = FieldToBoolean(TypeTransTable.Rows[0][(string)GetLocalizedString(13770)]);
        }

        // dsTemp is not declared in this method, so it is shared class state; this call overwrites
        // it, and the line query below overwrites it again.
        dsTemp = GetDataTable((string)GetLocalizedString(13788) + VRoot.ToString());
        // The transaction type is read from the first row only, and a suffix is added to name the
        // item-level counterpart; both values are spliced into the line query.
        tTransType = dsTemp.Rows[0][(string)GetLocalizedString(13886)].ToString();
        tTransTypeItem = tTransType + (string)GetLocalizedString(13912);

        if (VRoot == rootList.StokTransfer_304)
            WhereCase = (string)GetLocalizedString(13924);
        else
            WhereCase = (string)GetLocalizedString(13990);

        // Loads the lines matching this company, period, root, root id and root item number;
        // transfers use a different filter fragment.
        dsTemp = GetDataTable(string.Concat(new string[]
        {
            (string)GetLocalizedString(14078), WhereCase,
            (string)GetLocalizedString(4958), tTransType,
            (string)GetLocalizedString(9262), tTransTypeItem,
            (string)GetLocalizedString(14350), Companyid.ToString(),
            (string)GetLocalizedString(9516), Cperiodid.ToString(),
            (string)GetLocalizedString(9558), VRoot.ToString(),
            (string)GetLocalizedString(9600), VRootId.ToString(),
            (string)GetLocalizedString(14588), VRootItemNo.ToString()
        }));

        vStockTrans = new GlbLibSrv.StockTrans();
        // Fills TransType, Debit and Credit by reference; if it returns false, nothing is posted.
        // Debit and Credit are reset per line later, so only TransType carries over unless a
        // transfer replaces it.
        if (!SetTransTypeDebitCredit(VRoot, (string)GetLocalizedString(14624), ref vStockTrans.TransType, ref vStockTrans.Debit, ref vStockTrans.Credit, -1d)) return;

        for (int cnt = 0; cnt < dsTemp.Rows.Count; cnt++)
        {
            // A line whose column holds this marker value ends processing of this line and of
            // every line after it.
            if (dsTemp.Rows[cnt][(string)GetLocalizedString(4100)].ToString() == (string)GetLocalizedString(712)) break;

            pRow = dsTemp.Rows[cnt];
            vStockTrans.StockId = StrToInt(pRow[(string)GetLocalizedString(2910)].ToString());
            vStockTrans.ActId = StrToInt(pRow[(string)GetLocalizedString(2524)].ToString());
            vStockTrans.TransDate = FieldToDateTime(pRow[(string)GetLocalizedString(1486)].ToString());

            vParams = new ArrayList();
            this.AddParams(vParams, (string)GetLocalizedString(1882), Companyid);
            this.AddParams(vParams, (string)GetLocalizedString(8212), Cperiodid);
            this.AddParams(vParams, (string)GetLocalizedString(2910), vStockTrans.StockId);
            this.AddParams(vParams, (string)GetLocalizedString(1486), vStockTrans.TransDate);
            // The query returns the current highest item number for this stock and date, and the
            // new postings continue after it. Example: a result of 7 makes the first posting 8;
            // each lot insert then advances it by one.
            dtItemNo = GetDataTableForParams((string)GetLocalizedString(14638), vParams);
            vStockTrans.ItemNo = StrToInt(dtItemNo.Rows[0][(string)GetLocalizedString(8530)].ToString()) + 1;

            vStockTrans.Debit = 0;
            vStockTrans.Credit = 0;
            vStockTrans.QEntry = 0;
            vStockTrans.QExit = 0;
            vStockTrans.Description = pRow[(string)GetLocalizedString(6850)].ToString();
            vStockTrans.EmployeeId = StrToInt(pRow[(string)GetLocalizedString(10586)].ToString());
            vStockTrans.Root = VRoot;
            vStockTrans.RootId = StrToInt(pRow[(string)GetLocalizedString(8546)].ToString());
            vStockTrans.RootReceiptNo = pRow[(string)GetLocalizedString(498)].ToString();
            vStockTrans.RootReceiptItemNo = VRootItemNo;

            // A transfer reads one of two depot columns depending on direction, and gets a fixed
            // movement type for each side.
            if (VRoot == rootList.StokTransfer_304 && Giris)
            {
                vStockTrans.DepotId = StrToInt(pRow[(string)GetLocalizedString(14940)].ToString());
                vStockTrans.TransType = 3549;
            }
            else if (VRoot == rootList.StokTransfer_304 && !Giris)
            {
                vStockTrans.DepotId = StrToInt(pRow[(string)GetLocalizedString(14968)].ToString());
                vStockTrans.TransType = 3550;
            }
            else
            {
                vStockTrans.DepotId = StrToInt(pRow[(string)GetLocalizedString(10544)].ToString());
            }

            // Non-transfer lines and transfer lines read their unit price from different columns.
            if (VRoot != rootList.StokTransfer_304)
                vStockTrans.Price = StrToFloat(pRow[(string)GetLocalizedString(1284)].ToString());
            else
                vStockTrans.Price = StrToFloat(pRow[(string)GetLocalizedString(1552)].ToString());

            // This Total survives only when the line has no lots; the lot loop overwrites it.
            vStockTrans.Total = vStockTrans.Price * StrToFloat(pRow[(string)GetLocalizedString(1244)].ToString());
            vStockTrans.CurrPrice = vStockTrans.Price;
            // Amounts are posted in the system currency at rate 1, so the currency figures equal
            // the base figures.
            vStockTrans.CurrCode = SystemDoviz;
            vStockTrans.CurrExc = 1;
            vStockTrans.CurrDate = GetDate();
            vStockTrans.Vat = 0;
            vStockTrans.VatTotal = 0;

            // The VAT columns are optional in the result set; checking IndexOf first avoids a
            // missing-column exception and leaves the value at 0.
            if (pRow.Table.Columns.IndexOf((string)GetLocalizedString(1100)) > -1)
                vStockTrans.Vat = FieldToFloat(pRow[(string)GetLocalizedString(1100)]);
            if (pRow.Table.Columns.IndexOf((string)GetLocalizedString(1362)) > -1)
                vStockTrans.VatTotal = FieldToFloat(pRow[(string)GetLocalizedString(1362)]);

            vStockTrans.CurrDate = GetDate();
            vStockTrans.StockLotsId = 0;
            vStockTrans.QEntry = 0;
            vStockTrans.Debit = 0;
            vStockTrans.QExit = 0;
            vStockTrans.Credit = 0;

            // Only one side is filled: an entry sets QEntry and Debit, an exit sets QExit and
            // Credit. Example: price 2.5 and quantity 4 on entry give Debit 10, Credit 0 and
            // CurrTotal 10.
            if (Giris)
            {
                vStockTrans.QEntry = StrToFloat(pRow[(string)GetLocalizedString(1244)].ToString());
                vStockTrans.Debit = vStockTrans.QEntry * vStockTrans.Price;
            }
            else
            {
                vStockTrans.QExit = StrToFloat(pRow[(string)GetLocalizedString(1244)].ToString());
                vStockTrans.Credit = vStockTrans.QExit * vStockTrans.Price;
            }
            vStockTrans.CurrTotal = vStockTrans.Debit + vStockTrans.Credit;

            // Looks up the lot rows recorded against this document and this line's stock.
            dtLots = GetDataTable(string.Concat(new string[]
            {
                (string)GetLocalizedString(14994), CompanyWhere(),
                (string)GetLocalizedString(15108), VRoot.ToString(),
                (string)GetLocalizedString(15136), VRootId.ToString(),
                (string)GetLocalizedString(15168), pRow[(string)GetLocalizedString(2910)].ToString()
            }));

            // Each lot becomes its own posting, with the lot's quantity valued at the line price.
            // The same StockTrans object is changed and reinserted, so only StockLotsId, the
            // quantities, the amounts and ItemNo differ between these rows.
            for (int lotCnt = 0; lotCnt < dtLots.Rows.Count; lotCnt++)
            {
                pRow = dtLots.Rows[lotCnt];
                vStockTrans.StockLotsId = StrToInt(pRow[(string)GetLocalizedString(6688)].ToString());

                if (Giris)
                {
                    vStockTrans.QEntry = StrToFloat(pRow[(string)GetLocalizedString(1244)].ToString());
                    vStockTrans.Debit = vStockTrans.QEntry * vStockTrans.Price;
                }
                else
                {
                    vStockTrans.QExit = StrToFloat(pRow[(string)GetLocalizedString(1244)].ToString());
                    vStockTrans.Credit = vStockTrans.QExit * vStockTrans.Price;
                }
                vStockTrans.Total = vStockTrans.CurrTotal = vStockTrans.Debit + vStockTrans.Credit;

                InsertStockTrans(vStockTrans);
                vStockTrans.ItemNo++;
            }

            // With no lots, the line is posted once using its full quantity and lot id 0.
            if (dtLots.Rows.Count == 0)
                InsertStockTrans(vStockTrans);
        }
    }

	/// <summary>
	/// Writes one stock movement row from the given record and stamps it with the current date.
	/// </summary>
	[MethodImpl(MethodImplOptions.NoInlining)]
	private void InsertStockTrans(GlbLibSrv.StockTrans VSt)
	{
        ArrayList vParams = new ArrayList();

        this.AddParams(vParams, (string)GetLocalizedString(1882), Companyid);
        this.AddParams(vParams, (string)GetLocalizedString(8212), Cperiodid);
        this.AddParams(vParams, (string)GetLocalizedString(2910), VSt.StockId);
        this.AddParams(vParams, (string)GetLocalizedString(2524), VSt.ActId);
        this.AddParams(vParams, (string)GetLocalizedString(1486), VSt.TransDate);
        this.AddParams(vParams, (string)GetLocalizedString(8530), VSt.ItemNo);
        this.AddParams(vParams, (string)GetLocalizedString(8034), VSt.TransType);
        // The description is limited to 50 characters; a 60-character text keeps its first 50.
        if (VSt.Description.Length > 50)
        {
            this.AddParams(vParams, (string)GetLocalizedString(6850), VSt.Description.Substring(0, 50));
        }
        else
        {
            this.AddParams(vParams, (string)GetLocalizedString(6850), VSt.Description);

        }

        this.AddParams(vParams, (string)GetLocalizedString(10586), VSt.EmployeeId);
        this.AddParams(vParams, (string)GetLocalizedString(8656), VSt.Root);
        this.AddParams(vParams, (string)GetLocalizedString(8668), VSt.RootId);
        // This parameter is always written as 0.
        this.AddParams(vParams, (string)GetLocalizedString(6238), 0);
        this.AddParams(vParams, (string)GetLocalizedString(6688), VSt.StockLotsId);
        this.AddParams(vParams, (string)GetLocalizedString(8588), VSt.RootReceiptNo);
        this.AddParams(vParams, (string)GetLocalizedString(8618), VSt.RootReceiptItemNo);
        this.AddParams(vParams, (string)GetLocalizedString(10544), VSt.DepotId);
        this.AddParams(vParams, (string)GetLocalizedString(15210), VSt.QExit);
        this.AddParams(vParams, (string)GetLocalizedString(15224), VSt.QEntry);
        this.AddParams(vParams, (string)GetLocalizedString(1552), VSt.Price);
        this.AddParams(vParams, (string)GetLocalizedString(954), VSt.Total);
        this.AddParams(vParams, (string)GetLocalizedString(1100), VSt.Vat);
        this.AddParams(vParams, (string)GetLocalizedString(1362), VSt.VatTotal);
        this.AddParams(vParams, (string)GetLocalizedString(15240), VSt.CurrPrice);
        this.AddParams(vParams, (string)GetLocalizedString(1508), VSt.CurrTotal);
        this.AddParams(vParams, (string)GetLocalizedString(934), VSt.CurrCode);
        this.AddParams(vParams, (string)GetLocalizedString(1412), VSt.CurrExc);
        this.AddParams(vParams, (string)GetLocalizedString(8568), VSt.CurrDate);
        this.AddParams(vParams, (string)GetLocalizedString(4116), GetDate());

        InsertTable((string)GetLocalizedString(12104), vParams);

        // The list is cleared and reused, then filled with the company, stock, depot, quantities,
        // amounts and the net quantity, which is QEntry minus QExit.
        vParams.Clear();
        this.AddParams(vParams, (string)GetLocalizedString(1882), Companyid);
        this.AddParams(vParams, (string)GetLocalizedString(2910), VSt.StockId);
        this.AddParams(vParams, (string)GetLocalizedString(10544), VSt.DepotId);
        this.AddParams(vParams, (string)GetLocalizedString(15224), VSt.QEntry);
        this.AddParams(vParams, (string)GetLocalizedString(15210), VSt.QExit);
        this.AddParams(vParams, (string)GetLocalizedString(8684), VSt.Debit);
        this.AddParams(vParams, (string)GetLocalizedString(8698), VSt.Credit);
        this.AddParams(vParams, (string)GetLocalizedString(15262), VSt.QEntry - VSt.QExit);
    }

	/// <summary>
	/// Returns Quantity multiplied by the chosen row's multiplier and divided by its count, or 0
	/// when no row matches or the count is not positive.
	/// </summary>
	[MethodImpl(MethodImplOptions.NoInlining)]
	public double StokBirimCevir(int StockId,int Birim,double Quantity)
    {
        double result = 0;

        double adet = 0;
        double carpan = 0;
        DataTable dtBarcode = null;

        dtBarcode = GetDataTable
        (
            (string)GetLocalizedString(15278) + Companyid.ToString() + 
            (string)GetLocalizedString(6426) + StockId.ToString() + (string)GetLocalizedString(15386)
        );

        // Only the row at index Birim minus 2 is used. Example: Birim 3 selects the row at index
        // 1, and Birim 1 or lower matches nothing, so the result stays 0.
        for(int cnt = 0; cnt < dtBarcode.Rows.Count; cnt++)
        {
            if (cnt + 1 != Birim - 1) continue;

            carpan = StrToFloat(dtBarcode.Rows[cnt][(string)GetLocalizedString(15422)].ToString());
            adet = StrToFloat(dtBarcode.Rows[cnt][(string)GetLocalizedString(15442)].ToString());
            // A zero or negative count is skipped, which avoids dividing by zero. Example:
            // multiplier 12, count 1 and Quantity 3 give 36.
            if (adet > 0)
                result = Quantity * carpan / adet;
        }

        return result;
    }
}    

#endregion GlbLibSrv
