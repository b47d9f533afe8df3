/*
 * Groups lenient conversion, formatting and data-entry helpers of GlbLibSrv. The string-to-number
 * and string-to-bool converters return 0 or false instead of throwing, and StrToInt is built on
 * StrToFloat, which the seconds formatter and both get-or-create routines use to read ids back
 * from query results. GradeEkle and StokLotEkle first look a row up with GetDataTable and insert
 * one only when none is found. Each insert builds a column/value list with AddParams, takes the
 * new id from GetTableMaxValue and passes the list to InsertTable. The logging helpers write one
 * WriteLog line per stack frame, and CreateDataAdaptor wires generated insert, update and delete
 * commands onto an adapter.
 */
using System;
using System.Collections;
using System.Data.SqlClient;
using System.Data;
using System.Runtime.CompilerServices;
using System.Drawing;
using System.IO;
using System.Diagnostics;
using System.Reflection;

public partial class GlbLibSrv
{
    #region Tarih Fonskiyonları
    /// <summary>
    /// Splits a seconds count in VSn into whole days, hours and minutes and drops any leftover
    /// seconds. Empty input returns "", and non-numeric input parses to 0 and so also returns "".
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public string GetTarihFormatliDk(string VSn) {
       string GetTarihFormatli = "";
       int D =0;
       int S = 0;
       int Dk = 0;


        if(System.String.Compare(VSn,"")==0) {
            return GetTarihFormatli;
        }

        // Example for "90061": D = 90061 / 86400 = 1, S = (90061 - 86400) / 3600 = 1, and Dk =
        // (3661 - 3600) / 60 = 1. The last second is lost.
        D = StrToInt((StrToInt(VSn.ToString()) / 86400 ).ToString());
        S = StrToInt(((StrToInt(VSn.ToString()) - D * 86400 ) / 3600).ToString());
        Dk = StrToInt((((StrToInt(VSn.ToString()) - D * 86400  - (S * 3600 ))  / 60)).ToString());

        if (D > 0){
         GetTarihFormatli = D.ToString() + " Gün ";
        }

        // LookupString(496) is written before the hours and minutes parts even when nothing came
        // before them, so the text can start with it. Negative input leaves no part above zero and
        // returns "".
        if (S > 0){
            GetTarihFormatli = GetTarihFormatli + LookupString(496) + S.ToString() + " Saat ";
        }

        if (Dk > 0){
            GetTarihFormatli = GetTarihFormatli + LookupString(496) + Dk.ToString() + " Dk ";
        }

        return GetTarihFormatli;

    }

    /// <summary>
    /// Rounds both values to HaneSayi decimals with a fixed format string and compares the texts.
    /// For example, 1.234 and 1.2349 become "1.234" and "1.235" at 3 places and are unequal, but at
    /// 2 places both give "1.23" and are equal.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public bool FloatKarsilastir(double Deger1 , double Deger2 , int HaneSayi)
    {

        switch(HaneSayi){
            case 1:
                return System.String.Compare(Deger1.ToString("0.0"), Deger2.ToString("0.0"))==0;

            case 2:
                return System.String.Compare(Deger1.ToString("0.00"), Deger2.ToString("0.00"))==0;
                
            case 3:
                return System.String.Compare(Deger1.ToString("0.000"), Deger2.ToString("0.000"))==0;

            case 4:
                return System.String.Compare(Deger1.ToString("0.0000"), Deger2.ToString("0.0000"))==0;
                
            case 5:
                return System.String.Compare(Deger1.ToString("0.00000"), Deger2.ToString("0.00000"))==0;

            case 6:
                return System.String.Compare(Deger1.ToString("0.000000"), Deger2.ToString("0.000000"))==0;

            case 7:
                return System.String.Compare(Deger1.ToString("0.0000000"), Deger2.ToString("0.0000000"))==0;

            case 8:
                return System.String.Compare(Deger1.ToString("0.00000000"), Deger2.ToString("0.00000000"))==0;

            // A HaneSayi outside 1..8 returns false even when the two values are identical.
            default:
                return false;
        }  
    }


    /// <summary>
    /// The image is always written as GIF bytes, whatever format it was loaded from. A null image
    /// throws.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public byte[] imageToByteArray(System.Drawing.Image imageIn) {
        MemoryStream ms;
        
        ms = new MemoryStream();
        imageIn.Save(ms, System.Drawing.Imaging.ImageFormat.Gif);
        return ms.ToArray();
    }


    #endregion

    #region StrToFloatWithDesSep

    [MethodImpl(MethodImplOptions.NoInlining)]
    public double StrToFloatWithDesSep(string str)
    {
        double result;
        if (str == null)
        {
            str = "";
        }
        try
        {
            // This test runs before Trim, so only an exact "." or the LookupString(6350) text is
            // forced to "0.0".
            if (string.Compare(str, ".") == 0 || string.Compare(str, LookupString(6350)) == 0)
            {
                str = "0.0";
            }
            str = str.Trim();
            // Both '.' and ',' are mapped to DecimalSeperator(), so either typed separator is
            // parsed under the current setting. Null, empty and failed parses all come out as 0.
            str = str.Replace(".", this.DecimalSeperator());
            str = str.Replace(",", this.DecimalSeperator());

            if (string.Compare(str, "") == 0 || string.Compare(str, ",") == 0)
            {
                result = 0;
            }
            else
            {
                result = Convert.ToDouble(str);
            }
        }
        catch {
            result = 0;
        }
        return result;
    }
    #endregion
    //
    // Summary:
    //     Convert Form String to Float for Server
    [MethodImpl(MethodImplOptions.NoInlining)]
    public double StrToFloat(string str)
    {
        double result;
        try
        {
            if (string.Compare(str, "") == 0)
            {
                result = 0;
                return result;
            }
            
            result = Convert.ToDouble(str);
        }
        catch 
        {
            result = 0;
            return result;
        }
        return result;
    }

    #region Grade Fonskiyonları

    /// <summary>
    /// Get-or-create: resolves the grade id for GradeName in the current company, then makes sure a
    /// GRGRADE row links that grade to StockId. The id is returned in either case.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public int GradeEkle(int StockId, string GradeName)
    {
        int result;
        System.Data.DataTable dtGrt;

        ArrayList _arrData;

        result = 0;

        // Apostrophes in the name are doubled so the name can sit inside the quoted SQL literal.
        dtGrt = this.GetDataTable("SELECT GRADEID FROM GRADE WHERE COMPANYID = "+Companyid+" and GRADENAME = '"+(GradeName ?? "").Replace("'", "''")+"'");

        _arrData = new ArrayList();

        if (dtGrt.Rows.Count == 0)
        {
            _arrData.Clear();

            // The new grade row takes the id that GetTableMaxValue returns, stored with the name,
            // a -8 value and the current time.
            result = this.GetTableMaxValue("GRADE", "GRADEID", "");

            AddParams(_arrData, "COMPANYID", Companyid);

            AddParams(_arrData, "GRADEID", result);

            AddParams(_arrData, LookupString(6598), GradeName);

            AddParams(_arrData, LookupString(6620), -8);

            AddParams(_arrData, LookupString(4464), DateTime.Now);

            this.InsertTable("GRADE", _arrData);
        }
        else
        {
            result = StrToInt(dtGrt.Rows[0]["GRADEID"].ToString());
        }

        // This must run after result is known, because the link lookup filters on that grade id.
        dtGrt = this.GetDataTable(LookupString(6648) + Companyid.ToString() + " AND STOCKID = " + StockId.ToString() + " AND GRADEID = " + result.ToString());

        if (dtGrt.Rows.Count == 0)
        {
            // The same parameter list is reused, so it is cleared first to drop the GRADE columns.
            _arrData.Clear();

            AddParams(_arrData, "COMPANYID", Companyid);

            AddParams(_arrData, "STOCKID", StockId);

            AddParams(_arrData, "GRADEID", result);

            AddParams(_arrData, LookupString(6836), 0);

            AddParams(_arrData, LookupString(6620), -8);

            AddParams(_arrData, LookupString(4464), DateTime.Now);

            this.InsertTable("GRGRADE", _arrData);
        }
        else
        {
            // The link query filters on GRADEID = result, so this read returns the same id as the
            // insert branch.
            result = StrToInt(dtGrt.Rows[0]["GRADEID"].ToString());
        }

        return result;
    }


    #endregion


    /// <summary>
    /// Returns the LOTID of an existing lot matching company, stock, grade and LotNo. Otherwise it
    /// inserts a new lot and returns the id taken from GetTableMaxValue.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public int StokLotEkle(int StockId ,int GradeId, string LotNo , string oppLotNo , string BatchNo , DateTime EntryDate , string Desc , int EntryExit)
    {
        try
        {
            System.Data.DataTable dtLotid;
            System.Collections.ArrayList _arrData;
            int result;
            // The lookup reads VYSTOKLOT, but the insert writes STOKLOT.
            dtLotid = this.GetDataTable("SELECT LOTID FROM VYSTOKLOT WHERE COMPANYID = "+Companyid+" AND STOCKID = "+StockId+" AND GRADEID = "+GradeId+" AND LOTNO = '"+(LotNo ?? "").Replace("'", "''")+"'");

            if (dtLotid.Rows.Count == 0)
            {
                _arrData = new ArrayList();

                result = this.GetTableMaxValue("STOKLOT", "LOTID", "");

                this.AddParams(_arrData, "COMPANYID", Companyid);

                this.AddParams(_arrData, "LOTID", result);

                this.AddParams(_arrData, "STOCKID", StockId);

                AddParams(_arrData, "LOTNO", LotNo);

                this.AddParams(_arrData, "GRADEID", GradeId);

                this.AddParams(_arrData, "OPPLOTNO", oppLotNo);

                AddParams(_arrData, "BATCHNO", BatchNo);

                // A new lot starts with empty main-stock fields and all quantity, amount and price
                // columns at 0.
                AddParams(_arrData, "MAINSTOCKID", "");

                AddParams(_arrData, LookupString(7136), "");

                this.AddParams(_arrData, "ENTRYDATE", EntryDate);

                this.AddParams(_arrData, "LASTENTRYDATE", 0);

                this.AddParams(_arrData, "DESCRIPTION", Desc);

                this.AddParams(_arrData, "ENTRYEXIT", EntryExit);

                this.AddParams(_arrData, "STOCKQUANTITY", 0);

                this.AddParams(_arrData, "STOCKAMOUNT", 0);

                this.AddParams(_arrData, "STOCKPRICE", 0);

                this.AddParams(_arrData, "OLDQUANTITY", 0);

                this.AddParams(_arrData, "NEWQUANTITY", 0);

                this.AddParams(_arrData, "OLDAMOUNT", 0);

                this.AddParams(_arrData, "NEWAMOUNT", 0);

                this.AddParams(_arrData, LookupString(6620), -8);

                this.AddParams(_arrData, LookupString(4464), DateTime.Now);

                this.AddParams(_arrData, "AFFECTSTOCK", 0);

                this.InsertTable("STOKLOT", _arrData);

                return result;
            }

            return StrToInt(dtLotid.Rows[0]["LOTID"].ToString());
        }
        catch (SqlException ex)
        {
            // Both handlers throw a plain Exception that keeps only the original message, with a
            // [1-1] tag for SQL errors and [1-2] for any other error.
            throw (new Exception("Hareket sırasında hata oluştu [1-1]. MSG : " + ex.Message));
        }
        catch (Exception ex)
        {
            throw (new Exception("Hareket girilirken hata oluştu [1-2]. MSG :" + ex.Message));
        }
    }
    #region String Conversion Functions
    //
    // Summary:
    //     Convert Form String to Decimal For Server
    [MethodImpl(MethodImplOptions.NoInlining)]
    public decimal StrToDecimal(string str)
    {
        decimal result;
        try
        {
            // Same contract as StrToFloat, but parses to decimal: empty, null and unparsable input
            // give 0.
            if (string.Compare(str, "") == 0)
            {
                result = 0;
                return result;
            }
           
            result = Convert.ToDecimal(str);
     
        }
        catch
        {
            result = 0;
            return result;
        }
        return result;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public decimal FloatToDecimal(double str)
    {
        decimal result;
        try
        {
            // NaN, infinity or a value beyond the decimal range makes Convert.ToDecimal throw, and
            // the catch turns that into 0.
            result = Convert.ToDecimal(str);
           
        }
        catch 
        {
            result = 0;
            return result;
        }
        return result;
    }
    #endregion
    #region LibErrorHandling

    //
    // Summary:
    //     Logs Exceptions into the log file
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void ExceptionLog(Exception ex, bool ShowMessage, string UserMesaj)
    {
        string text = null;
        int num = 0;
        StackTrace stackTrace = new StackTrace(ex, true);
        StackFrame[] frames = stackTrace.GetFrames();
        // The caller's message is logged once, then one line per stack frame, numbered from 1,
        // with file, method, line and column.
        this.WriteLog(UserMesaj);
        for (int i = 0; i < frames.Length; i++)
        {
            StackFrame stackFrame = frames[i];
            num++;
            text = string.Concat(new string[] { "Line ", num.ToString(), " - Previous Calling Class : ", stackFrame.GetFileName(), " - Method Name : ", stackFrame.GetMethod().Name, " - LineNumber : ", stackFrame.GetFileLineNumber().ToString(), LookupString(7600), stackFrame.GetFileColumnNumber().ToString() });
            this.WriteLog("Error: " + ex.Message + " - " + text);
        }
    }
    //
    // Summary:
    //     Logs SQL Exceptions into the log file
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void SqlExceptionLog(Exception ex, bool ShowMessage, string UserMesaj)
    {
        // Produces the same per-frame lines as ExceptionLog but never writes UserMesaj.
        string text = null;
        int num = 0;
        StackTrace stackTrace = new StackTrace(ex, true);
        StackFrame[] frames = stackTrace.GetFrames();
        for (int i = 0; i < frames.Length; i++)
        {
            StackFrame stackFrame = frames[i];
            num++;
            text = string.Concat(new string[] { "Line ", num.ToString(), " - Previous Calling Class : ", stackFrame.GetFileName(), " - Method Name : ", stackFrame.GetMethod().Name, " - LineNumber : ", stackFrame.GetFileLineNumber().ToString(), LookupString(7600), stackFrame.GetFileColumnNumber().ToString() });
            this.WriteLog("Error: " + ex.Message + " - " + text);
        }
    }
    #endregion
    #region System bool, Int Conversion Functions
    //
    // Summary:
    //     Convert Form String to Boolean for Server
    [MethodImpl(MethodImplOptions.NoInlining)]
    public bool StrToBool(string str)
    {
        bool result;

        try
        {
            
            // Accepts only "true" or "false" in any letter case, and null gives false. Any other
            // text, such as "1", throws and is caught as false.
            result = Convert.ToBoolean(str);
        }
        catch
        {
            result = false;
            return result;
        }
        return result;
    }
    //
    // Summary:
    //     Convert Form String to Integer for Server
    [MethodImpl(MethodImplOptions.NoInlining)]
    public int StrToInt(string str)
    {
        int result;
        double num;
        try
        {
            // Parses through StrToFloat, then formats with "0" to round to a whole number, so
            // "12.7" gives 13. Text that fails to parse, or a value beyond the int range, gives 0.
            if (string.Compare(str, "") == 0)
            {
                result = 0;
            }
            else
            {
                num = StrToFloat(str);
                result = Convert.ToInt32(num.ToString("0"));
            }
        }
        catch
        {
            result = 0;
            return result;
        }
        return result;
    }

    #endregion
    //
    // Summary:
    //     Wrapper for Passing Prepared Statements in Functions Instead of Regular Command
    [MethodImpl(MethodImplOptions.NoInlining)]
    public SqlDataAdapter CreateDataAdaptor(SqlDataAdapter daSource, string Selsql)
    {
        SqlCommand selectCommand;
        SqlCommandBuilder sqlCommandBuilder;

        // The select command must be set first, because SqlCommandBuilder derives the other three
        // commands from it. Update and delete generation fails unless the select returns a key
        // column.
        selectCommand = CreateCommand(Selsql, null);

        daSource.SelectCommand = selectCommand;

        sqlCommandBuilder = new SqlCommandBuilder(daSource);

        daSource.InsertCommand = sqlCommandBuilder.GetInsertCommand();

        daSource.DeleteCommand = sqlCommandBuilder.GetDeleteCommand();

        daSource.UpdateCommand = sqlCommandBuilder.GetUpdateCommand();

        // The adapter passed in is changed in place and returned.
        return daSource;
    }
}
