/*
 * Builds bank and cash ledger postings from a source document row. Each path loads or receives the
 * row, picks the amount, and asks SetTransTypeDebitCredit for a transaction type and whether the
 * amount goes to debit or credit; a false answer means nothing is written. The next item number is
 * one past the largest ItemNo for the same company, period, date and bank or cash account. Bank
 * records are written through InsertTable, which derives column names from parameter names, and
 * cash records go to InsertCashTransaction. Each query overwrites the shared dsTemp field, so
 * earlier contents do not survive these calls.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;
using System.Collections;

public partial class GlbLibSrv
{
    #region Table Insert

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
public string InsertTable(string tblname, ArrayList SqlParams)
    {
        try
        {
            string SqlFields = "";
            string SqlValues = "";

            for (int i = 0; i < SqlParams.Count; i++)
            {
                SqlFields += ((SqlParameter)SqlParams[i]).ParameterName.Replace("@", "");
                SqlValues += ((SqlParameter)SqlParams[i]).ParameterName;
                // Puts a comma only between entries, so there is none after the last one.
                if (i < SqlParams.Count - 1) {
                    SqlFields += ",";
                    SqlValues += ",";
                }
            }
            SqlFields = "(" + SqlFields + ")";
            SqlValues = "(" + SqlValues + ")";
            string Sql = "INSERT INTO " + tblname + LookupString(496) + SqlFields + " values" + SqlValues;
            return RunCommand(Sql,SqlParams);            
        }
        catch (SqlException Ex)
        {
            WriteLog("SqlTableInsert" + Ex.Message);
            // Both handlers log first and then rethrow a plain Exception with only the message, so
            // callers lose the SqlException type and the original stack.
            throw new Exception(Ex.Message);
        }        
        catch (Exception ex)
        {
            WriteLog("TableInsert" + ex.Message);
            throw new Exception(ex.Message);
        }
    }
    #endregion

    #region Transaction

    /// <summary>
    /// Returns false, leaving the ref values untouched, for a zero total or root 0. Root 304
    /// returns true and also leaves them as the caller passed them. For other roots it sets the
    /// type and puts the amount on one side. For example, Total 150 with root 852 gives type 3562,
    /// Debit 0 and Credit 150.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
public bool SetTransTypeDebitCredit(int VRoot, string KartName, ref int VTransType, ref double VDebit, ref double VCredit, double Total)
    {

        DataTable ds;

        if (Total == 0)
        {
            return false;
        }

        switch (VRoot)
        {
            case 0:
                return false;
            case 304:
                return true;
            case 852:
                VTransType = 3562;
                VDebit = 0;
                VCredit = Total;
                return true;
            case 503:
            case 511:
                // Roots 503 and 511 take a fixed type only for these two card names. Any other
                // name breaks out to the table lookup below.
                if (KartName == LookupString(8150) || KartName == "Cash")
                {
                    if (VRoot == 503)
                    {
                        VTransType = 3514;
                    }
                    else
                    {
                        VTransType = 3533;
                    }

                    // "Cash" posts to debit, and the LookupString(8150) name posts to credit.
                    if (KartName != LookupString(8150))
                    {
                        VDebit = Total;
                        VCredit = 0;
                    }
                    else
                    {
                        VDebit = 0;
                        VCredit = Total;
                    }
                    return true;
                }
                break;
        }

        // Used by the 503 and 511 fallthrough and by every root not listed above. It reads only
        // the first row, so the query must return at least one row.
        ds = GetDataTable(LookupString(5288) + KartName + LookupString(8172) + KartName + LookupString(8198) + VRoot.ToString());
        VTransType = FieldToInt(ds.Rows[0][KartName + "TransType"]);
        VDebit = 0;
        VCredit = 0;

        // The amount goes to credit when the side column matches LookupString(8296), and to debit
        // otherwise.
        if (ds.Rows[0][KartName + LookupString(8288)].ToString() == LookupString(8296))
        {
            VCredit = Total;
        }
        else
        {
            VDebit = Total;
        }

        // The ref values are already assigned at this point, so a false result still leaves them
        // changed.
        return ds.Rows[0][KartName + LookupString(8288)].ToString() != "";
    }
    #endregion

    #region BankaHareketOlustur

    /// <summary>
    /// Loads the source row for this company, VRoot and VRootId and takes its amount column. If the
    /// table has the LookupString(8410) column, that value is used instead. The row and amount are
    /// then passed to the DataRow overload.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
public void BankaHareketOlustur(string VTableName, int VRoot, int VRootId)
    {
        double Total = 0;

        dsTemp = GetDataTable(LookupString(8302) + VTableName + LookupString(7942) + CompanyWhere() +
            LookupString(8334) + VRoot.ToString() + LookupString(8372) + VRootId.ToString());

        DataRow dr = dsTemp.Rows[0];
        Total = FieldToFloat(dr[LookupString(1302)]);

        if (dsTemp.Columns.IndexOf(LookupString(8410)) > -1)
        {
            Total = FieldToFloat(dr[LookupString(8410)]);
        }

        BankaHareketOlustur(dr, VRoot, Total);
    }
    #endregion

    #region BankaHareketOlustur

    /// <summary>
    /// Returns without writing when the amount is zero or when the flag column equals
    /// LookupString(1060). The row must have the BankID, TransDate, ActID, ID, BRNo, Description,
    /// CurrCode, CurrDate and CurrExc columns.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
public void BankaHareketOlustur(DataRow dr, int VRoot, double Total)
    {
        if (Total == 0)
        {
            return;
        }

        if (dr[LookupString(4448)].ToString() == LookupString(1060))
        {
            return;
        }

        BankTrans bankTrans = new BankTrans();

        if (!SetTransTypeDebitCredit(VRoot, "Bank", ref bankTrans.TransType, ref bankTrans.Debit, ref bankTrans.Credit, Total))
        {
            return;
        }

        bankTrans.BankId = FieldToInt(dr["BankID"]);
        bankTrans.TransDate = StrToDateTime(dr["TransDate"].ToString());
        bankTrans.ActId = FieldToInt(dr["ActID"]);

        ArrayList SqlParams = new ArrayList();
        AddParams(SqlParams, "Companyid", Companyid);
        AddParams(SqlParams, "CPeriodid", Cperiodid);
        AddParams(SqlParams, "BankID", bankTrans.BankId);
        AddParams(SqlParams, "TransDate", bankTrans.TransDate);

        // ISNULL turns an empty match into 0. The MAX read and the later insert are separate
        // statements.
        dsTemp = GetDataTableForParams("SELECT ISNULL(MAX(ItemNo), 0) AS ItemNo FROM dbo.Bank_Transaction WHERE (Companyid = @Companyid) AND (CPeriodid = @CPeriodid) AND (TransDate = @TransDate) AND (BankID = @BankID)", SqlParams);

        // For example, existing items 1 to 3 give 4, and no items give 1.
        bankTrans.ItemNo = FieldToInt(dsTemp.Rows[0]["ItemNo"]) + 1;
        bankTrans.Root = VRoot;
        // The bank path takes RootId from the row's ID column, while the cash path uses the
        // VRootId argument.
        bankTrans.RootId = FieldToInt(dr["ID"]);
        bankTrans.RootReceiptNo = dr["BRNo"].ToString();
        bankTrans.RootReceiptItemNo = 1;
        bankTrans.Description = dr["Description"].ToString();
        bankTrans.CurrCode = dr["CurrCode"].ToString();
        bankTrans.CurrCodeTrans = bankTrans.CurrCode;
        bankTrans.CurrDate = StrToDateTime(dr["CurrDate"].ToString());
        bankTrans.CurrExc = StrToFloat(dr["CurrExc"].ToString());
        // The currency amounts copy the local ones, and CurrCodeTrans repeats CurrCode.
        bankTrans.CurrDebit = bankTrans.Debit;
        bankTrans.CurrCredit = bankTrans.Credit;

        InsertBankTransaction(bankTrans);
    }

    /// <summary>
    /// The parameter names become the Bank_Transaction column names in InsertTable, so each one
    /// must match a column exactly.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private void InsertBankTransaction(BankTrans o)
    {
        ArrayList SqlParams = new ArrayList();

        AddParams(SqlParams, "Companyid", Companyid);
        AddParams(SqlParams, "CPeriodid", Cperiodid);
        AddParams(SqlParams, "ActID", o.ActId);
        AddParams(SqlParams, "BankID", o.BankId);
        AddParams(SqlParams, "TransDate", o.TransDate);
        AddParams(SqlParams, "ItemNo", o.ItemNo);
        AddParams(SqlParams, "TransType", o.TransType);
        AddParams(SqlParams, "Description", o.Description);
        AddParams(SqlParams, "RootReceiptNo", o.RootReceiptNo);
        AddParams(SqlParams, "RootReceiptItemNo", o.RootReceiptItemNo);
        AddParams(SqlParams, "Root", o.Root);
        AddParams(SqlParams, "RootId", o.RootId);
        AddParams(SqlParams, "Debit", o.Debit);
        AddParams(SqlParams, "Credit", o.Credit);
        AddParams(SqlParams, "CurrDebit", o.CurrDebit);
        AddParams(SqlParams, "CurrCredit", o.CurrCredit);
        AddParams(SqlParams, "CurrCode", o.CurrCode);
        AddParams(SqlParams, "CurrExc", o.CurrExc);
        AddParams(SqlParams, "CurrDate", o.CurrDate);
        AddParams(SqlParams, "CurrCodeTrans", o.CurrCodeTrans);

        InsertTable("dbo.Bank_Transaction", SqlParams);
    }
    #endregion

    #region KasaHareketOlustur

    /// <summary>
    /// Follows the same flow as the bank path, but the flag check runs before the amount is read. A
    /// zero amount is caught inside SetTransTypeDebitCredit, not here. Ids are parsed with StrToInt
    /// from strings rather than with FieldToInt.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public void KasaHareketOlustur(string VTableName, int VRoot, int VRootId)
    {
        double Total = 0;

        dsTemp = GetDataTable(LookupString(8302) + VTableName + LookupString(7942) + CompanyWhere() +
            LookupString(8334) + VRoot.ToString() + LookupString(8372) + VRootId.ToString());

        DataRow dr = dsTemp.Rows[0];

        if (dr[LookupString(4448)].ToString() == LookupString(1060))
        {
            return;
        }

        Total = FieldToFloat(dr[LookupString(1302)]);

        if (dsTemp.Columns.IndexOf(LookupString(9044)) > -1)
        {
            // When the LookupString(9044) column exists, the amount is the difference of two
            // columns. For example, 500 minus 120 gives 380.
            Total = FieldToFloat(dr[LookupString(9044)]) - FieldToFloat(dr[LookupString(9066)]);
        }

        CashTrans cashTrans = new CashTrans();

        if (!SetTransTypeDebitCredit(VRoot, "Cash", ref cashTrans.TransType, ref cashTrans.Debit, ref cashTrans.Credit, Total))
        {
            return;
        }

        cashTrans.CashId = StrToInt(dr["CashID"].ToString());
        cashTrans.TransDate = StrToDateTime(dr["TransDate"].ToString());
        cashTrans.ActId = StrToInt(dr["ActID"].ToString());

        ArrayList SqlParams = new ArrayList();
        AddParams(SqlParams, "Companyid", Companyid);
        AddParams(SqlParams, "CPeriodid", Cperiodid);
        AddParams(SqlParams, "CashID", cashTrans.CashId);
        AddParams(SqlParams, "TransDate", cashTrans.TransDate);

        dsTemp = GetDataTableForParams("SELECT ISNULL(MAX(ItemNo), 0) AS ItemNo FROM dbo.Cash_Transaction WHERE (Companyid = @Companyid) AND (CPeriodid = @CPeriodid) AND (TransDate = @TransDate) AND (CashID = @CashID)", SqlParams);

        // Uses the same numbering as the bank path, scoped to CashID instead of BankID.
        cashTrans.ItemNo = StrToInt(dsTemp.Rows[0]["ItemNo"].ToString()) + 1;
        cashTrans.Root = VRoot;
        cashTrans.RootId = VRootId;
        cashTrans.RootReceiptNo = dr["BRNo"].ToString();
        cashTrans.RootReceiptItemNo = 1;
        cashTrans.Description = dr["Description"].ToString();
        cashTrans.CurrCode = dr["CurrCode"].ToString();
        cashTrans.CurrCodeTrans = cashTrans.CurrCode;
        cashTrans.CurrDate = StrToDateTime(dr["CurrDate"].ToString());
        cashTrans.CurrExc = StrToFloat(dr["CurrExc"].ToString());
        cashTrans.CurrDebit = cashTrans.Debit;
        cashTrans.CurrCredit = cashTrans.Credit;

        InsertCashTransaction(cashTrans);
    }
    #endregion
}
