/*
 * Turns a source data row into a ledger line in TBLCASHROLL, and also provides file logging and
 * query helpers. The table-based CariHareketOlustur overload loads a row and works out a total,
 * then passes them to the row-based overload. That overload fills an ActTrans with the
 * debit/credit split, the next item number and the origin references, and SaveTransaction inserts
 * it. Both overloads overwrite the shared dsTemp field. The query helpers return the first result
 * table, or null after logging through WriteLog, which uses the isWritingLog flag to keep one log
 * write at a time.
 */
using System;
using System.Collections;
using System.IO;
using System.Data;
using System.Windows.Forms;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

using System.Data.SqlClient;
using System.ComponentModel;
using System.Security.Cryptography;
using Microsoft.Win32;

public partial class GlbLibSrv
{
    public void CariHareketOlustur(DataRow dr, int VRoot, double Total, int VTransType)
    {
        // When the row has this column and its value matches the looked-up text, nothing is
        // posted.
        if (dr.Table.Columns.IndexOf(LookupString(4448)) > -1 && dr[LookupString(4448)].ToString() == LookupString(1060))
            return;

        ActTrans itm = new ActTrans();
        #region Borç - Alacak
        // SetTransTypeDebitCredit fills TransType, Debit and Credit by reference from VRoot and
        // Total; when it returns false the posting is dropped.
        if (!SetTransTypeDebitCredit(VRoot, "Type", ref itm.TransType, ref itm.Debit, ref itm.Credit, Total))
            return;
        #endregion

        // A positive VTransType replaces the type chosen above; zero or a negative value keeps it.
        if (VTransType > 0)
            itm.TransType = VTransType;

        // For root 852 the account id comes from a different column than for other roots.
        if (VRoot == 852)
            itm.ActId = StrToInt(dr[LookupString(10470)].ToString());
        else
            itm.ActId = StrToInt(dr["ActId"].ToString());
        itm.TransDate = FieldToDateTime(dr["TransDate"]);

        ArrayList SqlParams = new ArrayList();
        AddParams(SqlParams, "@CompanyId", Companyid);
        AddParams(SqlParams, "@PeriodId", Cperiodid);
        AddParams(SqlParams, "ActId", itm.ActId);
        AddParams(SqlParams, "TransDate", itm.TransDate);
        // Looks up the current item number for this company, period, account and date. The code
        // needs at least one row back, because Rows[0] throws on an empty table; for example,
        // ItemNo 4 gives 5.
        dsTemp = GetDataTableForParams(LookupString(10486), SqlParams);

        itm.ItemNo = StrToInt(dsTemp.Rows[0]["ItemNo"].ToString()) + 1;

        itm.Description = dr["Description"].ToString();
        itm.EmployeeId = StrToInt(WebSaticiId);
        itm.CurrCode = SystemDoviz;
        itm.CurrDate = GetDate();
        // The amounts are in the system currency with a rate of 1, so the currency amounts below
        // simply copy Debit and Credit.
        itm.CurrExc = 1.0F;
        itm.DepotId = 0;
        if (dr.Table.Columns.IndexOf(LookupString(10776)) > -1)
            itm.DepotId = FieldToInt(dr[LookupString(10776)]);

        itm.CurrDebit = itm.Debit;
        itm.CurrCredit = itm.Credit;

        // Root normally comes from the row's TransType column, and root 852 is stored as itself.
        itm.Root = FieldToInt(dr["TransType"]);
        if (VRoot == 852)
            itm.Root = VRoot;
        itm.RootId = FieldToInt(dr[LookupString(8778)]);
        itm.RootReceiptItemNo = 1;
        // The receipt number is taken from the first of two optional columns that exists, and
        // otherwise from the same column as RootId.
        if (dr.Table.Columns.IndexOf(LookupString(846)) > -1)
            itm.RootReceiptNo = dr[LookupString(846)].ToString();
        else if (dr.Table.Columns.IndexOf(LookupString(10794)) > -1)
            itm.RootReceiptNo = dr[LookupString(10794)].ToString();
        else
            itm.RootReceiptNo = dr[LookupString(8778)].ToString();

        SaveTransaction(itm);
    }

    private void SaveTransaction(ActTrans itm)
    {
        ArrayList SqlParams = new ArrayList();
        AddParams(SqlParams, "@CompanyId", Companyid);
        AddParams(SqlParams, "@PeriodId", Cperiodid);
        AddParams(SqlParams, "ActId", itm.ActId);
        AddParams(SqlParams, "TransDate", itm.TransDate);
        AddParams(SqlParams, "ItemNo", itm.ItemNo);
        AddParams(SqlParams, "TransType", itm.TransType);
        AddParams(SqlParams, "Description", itm.Description);
        AddParams(SqlParams, "@EmployeeId", itm.EmployeeId);
        AddParams(SqlParams, "@Root", itm.Root);
        AddParams(SqlParams, "@RootId", itm.RootId);
        AddParams(SqlParams, "@RootReceiptNo", itm.RootReceiptNo);
        AddParams(SqlParams, "@RootReceiptItemNo", itm.RootReceiptItemNo);
        AddParams(SqlParams, "Debit", itm.Debit);
        AddParams(SqlParams, "Credit", itm.Credit);
        AddParams(SqlParams, "@CurrDebit", itm.CurrDebit);
        AddParams(SqlParams, "@CurrCredit", itm.CurrCredit);
        AddParams(SqlParams, "@CurrCode", itm.CurrCode);
        AddParams(SqlParams, "@CurrExc", itm.CurrExc);
        AddParams(SqlParams, "@CurrDate", itm.CurrDate);
        AddParams(SqlParams, "@InsertDate", GetDateTime());
        // Writes the finished line; the item number computed earlier decides its order within the
        // account and date.
        InsertTable("TBLCASHROLL", SqlParams);

        SqlParams.Clear();
        AddParams(SqlParams, "@CompanyId", Companyid);
        AddParams(SqlParams, "ActId", itm.ActId);
        AddParams(SqlParams, "Debit", itm.Debit);
        AddParams(SqlParams, "Credit", itm.Credit);
    }

    public void CariHareketOlustur(String VTableName, int VRoot, int VRootId)
    {
        // The SQL is built by concatenation. Root 852 filters on Id only, while other roots also
        // have to match RootActType.
        if (VRoot == 852)
            dsTemp = GetDataTable("Select * From " + VTableName + " Where " + CompanyWhere() + " And Id=" + VRootId.ToString());
        else
            dsTemp = GetDataTable("Select * From " + VTableName + " Where " + CompanyWhere() + " And RootActType=" + VRoot.ToString() + " And Id=" + VRootId.ToString());
        // When no row matches, nothing is posted.
        if (KayıtVarmi(dsTemp))
        {
            DataRow dr = dsTemp.Rows[0];
            double CariFat;
            // For 852 the total is Credit plus Debit, so Credit 0 and Debit 150 give 150; other
            // roots use DebitTotal.
            if (VRoot == 852)//mustericari
                CariFat = StrToFloat(dr["Credit"].ToString()) + StrToFloat(dr["Debit"].ToString());
            else
                CariFat = StrToFloat(dr["DebitTotal"].ToString());
            CariHareketOlustur(dr, VRoot, CariFat);
        }
    }

    public void HafizaTemizle()
    {
        // Forces a full collection and waits for finalizers; any exception is ignored.
        try
        {
            GC.Collect(); // GarbageCollection
            GC.WaitForPendingFinalizers(); // Finalize islemlerini bekliyor.
        }
        catch
        {

        }
    }

    public void WriteLog(string msj)
    {
        try
        {
            // The flag guards against re-entry, so a message that arrives while another write is
            // open is dropped rather than queued.
            if (isWritingLog)
                return;
            var inf = new FileInfo(ProgramPath + "Source\\Chatlog");
            if (inf.Exists)
                WriteIniFile = inf.AppendText();
            else
                WriteIniFile = inf.CreateText();
            isWritingLog = true;
            // Uses GetDateTime only while dbGlobal is open, and falls back to the local clock
            // otherwise.
            if (dbGlobal != null && dbGlobal.State == ConnectionState.Open)
                WriteIniFile.WriteLine(GetDateTime().ToString(LookupString(10910)) + ": " + msj);
            else
                WriteIniFile.WriteLine(DateTime.Now.ToString(LookupString(10910)) + ": " + msj);
            WriteIniFile.Flush();
            WriteIniFile.Close();
            isWritingLog = false;
            // Messages containing either looked-up text make the code close dbGlobal and reconnect
            // after the entry is written.
            if (msj.Contains(LookupString(10952)))
            {
                dbGlobal.Close();
                Connectdb();
            }
            if (msj.Contains(LookupString(11048)))
            {
                dbGlobal.Close();
                Connectdb();
            }
        }
        catch
        {
            // Closes the writer and clears the flag so a failed write does not block every later
            // log call.
            if (WriteIniFile != null)
                WriteIniFile.Close();
            if (isWritingLog) isWritingLog = false;
        }
    }

    public void WriteLogSayac(string msj)
    {
        try
        {
            // The relative path resolves against the current directory, unlike WriteLog, which
            // prefixes ProgramPath; all errors are ignored.
            var inf = new FileInfo("Source\\ChatlogSayac");
            if (inf.Exists)
                WriteIniSay = inf.AppendText();
            else
                WriteIniSay = inf.CreateText();
            WriteIniSay.WriteLine(DateTime.Now.ToString() + ": " + msj);
            WriteIniSay.Flush();
            WriteIniSay.Close();
        }
        catch
        {
        }
    }

    public DataTable GetDataTableForCT(string sqlCommand, CommandType commandType)
    {
        // Returns only the first result table. On any caught error it logs the message with the
        // command text and returns null, so callers must check for null.
        DataSet DataSetMs = (new DataSet());
        SqlCommand SqlCmd = BuildCommand(sqlCommand, commandType, null);
        try
        {
            SqlDataAdapter SqlDtpAdp = new SqlDataAdapter();
            SqlDtpAdp.SelectCommand = SqlCmd;
            SqlDtpAdp.Fill(DataSetMs);
            return DataSetMs.Tables[0];
        }
        catch (SqlException ex)
        {
            WriteLog("SQL Exception: " + ex.Message + ", SqlCommand: " + sqlCommand);
            return null;
        }
        catch (StackOverflowException ex)
        {
            WriteLog("SQLStack Exception: " + ex.Message + ", SqlCommand: " + sqlCommand);
            return null;
        }
        catch (Exception ex)
        {
            WriteLog("Exception: " + ex.Message + ", SqlCommand: " + sqlCommand);
            return null;
        }
    }
    public void ComboDoldur(ComboBox cb, int TipId)
    {
        ArrayList SqlParams;
        DataTable ds;

        SqlParams = new ArrayList();
        AddParams(SqlParams, "@StockATypeId", TipId);
        ds = GetDataTableForParams("SelectOnlyStockATypeIdDesc", SqlParams);
        // The combo is bound only when records exist; otherwise its current data source is left
        // unchanged.
        if (KayıtVarmi(ds))
        {
            cb.DataSource = ds;
            cb.DisplayMember = LookupString(11646);
            cb.ValueMember = LookupString(11654);
        }
    }

    public DataTable GetDataTableForCTParam(string sqlCommand, CommandType commandType, ArrayList SqlParams)
    {
        // Works like GetDataTableForCT, except that SqlParams is passed to BuildCommand.
        DataSet DataSetMs = (new DataSet());
        SqlCommand SqlCmd = BuildCommand(sqlCommand, commandType, SqlParams);
        try
        {
            SqlDataAdapter SqlDtpAdp = new SqlDataAdapter();
            SqlDtpAdp.SelectCommand = SqlCmd;
            SqlDtpAdp.Fill(DataSetMs);
            return DataSetMs.Tables[0];
        }
        catch (SqlException ex)
        {
            WriteLog("SQL Exception: " + ex.Message + ", SqlCommand: " + sqlCommand);
            return null;
        }
        catch (StackOverflowException ex)
        {
            WriteLog("SQLStack Exception: " + ex.Message + ", SqlCommand: " + sqlCommand);
            return null;
        }
        catch (Exception ex)
        {
            WriteLog("Exception: " + ex.Message + ", SqlCommand: " + sqlCommand);
            return null;
        }
    }
}
