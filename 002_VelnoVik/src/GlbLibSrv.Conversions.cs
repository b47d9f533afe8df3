/*
 * Conversion and helper routines shared through a partial library class. The parsers turn strings
 * into numbers or booleans and give zero or false instead of throwing. Alongside them are a
 * seconds-to-duration formatter, a rounded double comparison, GIF encoding of images and
 * stack-trace logging. GradeEkle and StokLotEkle query for an existing row first, and only when
 * none matches do they insert one with an id from GetTableMaxValue. StrToInt is built on
 * StrToFloat, and both GetTarihFormatliDk and GradeEkle use StrToInt, so any change to those
 * parsing rules reaches them too.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Diagnostics;
using System.Collections;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Imaging;
using HtmlAgilityPack;
using Newtonsoft.Json;
using System.Runtime.CompilerServices;
using Newtonsoft.Json.Linq;

public partial class GlbLibSrv
{
    /// <summary>
    /// Splits a count of seconds into days, hours and minutes using integer division, and joins the
    /// non-zero parts with localized labels. Leftover seconds are dropped. For example, "90061"
    /// gives 1 day (90061/86400), then 3661 remaining gives 1 hour, then 61 remaining gives 1
    /// minute. Empty input returns "" at once, and text StrToInt cannot parse counts as 0 seconds,
    /// which also yields "".
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public string GetTarihFormatliDk(string VSn)
    {
        string result = "";
        int gun = 0;
        int saat = 0;
        int dakika = 0;
        if (VSn == "")
        {
            return result;
        }

        gun = StrToInt((StrToInt(VSn.ToString()) / 86400).ToString());
        saat = StrToInt(((StrToInt(VSn.ToString()) - gun * 86400) / 3600).ToString());
        dakika = StrToInt(((StrToInt(VSn.ToString()) - gun * 86400 - saat * 3600) / 60).ToString());
        // A part that is zero adds no text, so 3600 seconds produces only the hour segment.
        if (gun > 0)
        {
            result = gun.ToString() + GetLocalizedString(5828);
        }

        if (saat > 0)
        {
            result += GetLocalizedString(5836) + saat.ToString() + GetLocalizedString(5842);
        }

        if (dakika > 0)
        {
            result += GetLocalizedString(5836) + dakika.ToString() + GetLocalizedString(5852);
        }

        return result;
    }

    /// <summary>
    /// Treats the two doubles as equal when they produce identical text under a format chosen by
    /// HaneSayi. Only HaneSayi values 1 to 8 have a format. Any other value returns false, even
    /// when the two numbers are exactly equal.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public bool FloatKarsilastir(double Deger1, double Deger2, int HaneSayi)
    {
        switch (HaneSayi)
        {
            case 1:
                return Deger1.ToString(GetLocalizedString(5872)) == Deger2.ToString(GetLocalizedString(5872));
            case 2:
                return Deger1.ToString(GetLocalizedString(5882)) == Deger2.ToString(GetLocalizedString(5882));
            case 3:
                return Deger1.ToString(GetLocalizedString(5894)) == Deger2.ToString(GetLocalizedString(5894));
            case 4:
                return Deger1.ToString(GetLocalizedString(5908)) == Deger2.ToString(GetLocalizedString(5908));
            case 5:
                return Deger1.ToString(GetLocalizedString(5924)) == Deger2.ToString(GetLocalizedString(5924));
            case 6:
                return Deger1.ToString(GetLocalizedString(5942)) == Deger2.ToString(GetLocalizedString(5942));
            case 7:
                return Deger1.ToString(GetLocalizedString(5962)) == Deger2.ToString(GetLocalizedString(5962));
            case 8:
                return Deger1.ToString(GetLocalizedString(5984)) == Deger2.ToString(GetLocalizedString(5984));
            default:
                return false;
        }
    }

    /// <summary>
    /// Always encodes as GIF, whatever format the source image had, so the returned bytes use the
    /// GIF palette and compression.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public byte[] imageToByteArray(Image imageIn)
    {
        var ms = new MemoryStream();
        imageIn.Save(ms, ImageFormat.Gif);
        return ms.ToArray();
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public double StrToFloatWithDesSep(string str)
    {
        double strret;
        if (str == null)
        {
            str = "";
        }

        try
        {
            if (str == GetLocalizedString(4382) || str == GetLocalizedString(6008))
            {
                str = GetLocalizedString(688);
            }

            str = str.Trim();
            str = str.Replace(GetLocalizedString(4388), DecimalSeperator());
            str = str.Replace(GetLocalizedString(6016), DecimalSeperator());
            if (str == "" | str == GetLocalizedString(6022))
            {
                strret = 0.0;
            }
            else
            {
                strret = Convert.ToDouble(str);
            }
        }
        catch
        {
            strret = 0.0;
        }

        return strret;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public double StrToFloat(string str)
    {
        double strret;
        try
        {
            if (str == "")
            {
                strret = 0.0;
            }
            else
            {
                strret = Convert.ToDouble(str);
            }
        }
        catch
        {
            strret = 0.0;
        }

        return strret;
    }

    /// <summary>
    /// Returns the id of the grade with this name in the current company, creating the grade if it
    /// does not exist. It then makes sure a link row in ItemsGradeCardF ties that grade to the
    /// stock item, inserting one only when the lookup finds none. Either way the grade id is
    /// returned.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public int GradeEkle(int StockId, string GradeName)
    {
        int GradeIdRet;
        DataTable dt;
        ArrayList Params;
        GradeIdRet = 0;
        // Single quotes in the name are doubled so the name fits inside the SQL string literal.
        dt = GetDataTable(string.Concat(new string[] { "SELECT * from Items_Grade where CompanyId=", Companyid.ToString(), " and GradeName='", (GradeName ?? "").Replace("'", "''"), "'" }));
        Params = new ArrayList();
        if (dt.Rows.Count != 0)
        {
            GradeIdRet = StrToInt(dt.Rows[0]["GradeId"].ToString());
        }
        else
        {
            Params.Clear();
            // The new id comes from GetTableMaxValue before the insert, so the insert reuses
            // exactly that value.
            GradeIdRet = GetTableMaxValue("Items_Grade", "GradeId", "");
            AddParams(Params, "CompanyId", Companyid);
            AddParams(Params, "GradeId", GradeIdRet);
            AddParams(Params, "GradeName", GradeName);
            AddParams(Params, GetLocalizedString(6278), -8);
            AddParams(Params, "InsertDate", GetCurrentTime());
            InsertTable("Items_Grade", Params);
        }

        // The looked-up text is placed before the company, stock and grade conditions, so the
        // query text depends on that localized value.
        dt = GetDataTable(string.Concat(new string[] { GetLocalizedString(6306), Companyid.ToString(), " and StockId=", StockId.ToString(), " and GradeId=", GradeIdRet.ToString() }));
        if (dt.Rows.Count != 0)
        {
            GradeIdRet = StrToInt(dt.Rows[0]["GradeId"].ToString());
            return GradeIdRet;
        }

        Params.Clear();
        AddParams(Params, "CompanyId", Companyid);
        AddParams(Params, "StockId", StockId);
        AddParams(Params, "GradeId", GradeIdRet);
        AddParams(Params, GetLocalizedString(6494), 0);
        AddParams(Params, GetLocalizedString(6278), -8);
        AddParams(Params, "InsertDate", GetCurrentTime());
        InsertTable("ItemsGradeCardF", Params);
        return GradeIdRet;
    }

    /// <summary>
    /// Copies every row of dt into the named table over the caller's connection. Because no column
    /// mappings are set, columns are matched by position. Any failure during the write returns
    /// false and its details are discarded. Closing the bulk copy in finally leaves the caller's
    /// connection to the caller.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public bool BulkInsert(DataTable dt, string KaydedilecekTAbloAdı, SqlConnection Connection)
    {
        var bulkCopy = new SqlBulkCopy(Connection);
        try
        {
            bulkCopy.DestinationTableName = KaydedilecekTAbloAdı;
            try
            {
                bulkCopy.WriteToServer(dt);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
        finally
        {
            if (bulkCopy is object)
                bulkCopy.Close();
        }
    }

    /// <summary>
    /// Returns the LotId of the lot matching company, stock, grade and lot number, or inserts a new
    /// lot and returns its freshly taken id. A new lot stores the given descriptive fields, with
    /// zeros or empty text for price, exchange-rate, tax, expiry and production fields. Errors are
    /// rethrown as a plain Exception whose text is a prefix plus the original message. The original
    /// exception is not attached as an inner exception.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public int StokLotEkle(int StockId, int GradeId, string LotNo, string oppLotNo, string BatchNo, DateTime EntryDate, string Desc, int EntryExit)
    {
        try
        {
            DataTable DT;
            DT = GetDataTable(string.Concat(new string[] { "Select * from StockLot where CompanyId=", Companyid.ToString(), " and StockId=", StockId.ToString(), " and GradeId=", GradeId.ToString(), " and LotNo='", (LotNo ?? "").Replace("'", "''"), "'" }));
            if (DT.Rows.Count == 0)
            {
                var Params = new ArrayList();
                int LotIdRet;
                LotIdRet = GetTableMaxValue(GetLocalizedString(6666), "LotId", "");
                AddParams(Params, "CompanyId", Companyid);
                AddParams(Params, "LotId", LotIdRet);
                AddParams(Params, "StockId", StockId);
                AddParams(Params, "LotNo", LotNo);
                AddParams(Params, "GradeId", GradeId);
                AddParams(Params, "oppLotNo", oppLotNo);
                AddParams(Params, "BatchNo", BatchNo);
                AddParams(Params, "ProdNo", "");
                AddParams(Params, "prodDate", "");
                AddParams(Params, "EntryDate", EntryDate);
                AddParams(Params, "ExpireDate", 0);
                AddParams(Params, "ShortDesc", Desc);
                AddParams(Params, "EntryExit", EntryExit);
                AddParams(Params, "LotRetailPrice", 0);
                AddParams(Params, "LotWholeSalePrice", 0);
                AddParams(Params, "LotCost", 0);
                AddParams(Params, "LotMultiExchangeRate", 0);
                AddParams(Params, "LotExchangeRate", 0);
                AddParams(Params, "LotExchangeRate2", 0);
                AddParams(Params, "LotPurchaseTaxRate", 0);
                AddParams(Params, GetLocalizedString(6278), -8);
                AddParams(Params, "InsertDate", GetCurrentTime());
                AddParams(Params, "recStatus", 0);
                InsertTable(GetLocalizedString(6666), Params);
                return LotIdRet;
            }
            else
            {
                // When the lot already exists, the passed oppLotNo, BatchNo, EntryDate, Desc and
                // EntryExit are not written anywhere.
                return StrToInt(DT.Rows[0]["LotId"].ToString());
            }
        }
        catch (SqlException ex)
        {
            throw new Exception("Stoğa Lot Eklenirken SQL Hatası!" + ex.Message);
        }
        catch (Exception ex)
        {
            throw new Exception("Stoğa Lot Kartı Eklenirken Hata - Routine : StokLotEkle" + ex.Message);
        }
    }

    /// <summary>
    /// Parses with the current culture. Empty or unparsable text gives decimal zero.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public decimal StrToDecimal(string str)
    {
        decimal strret;
        try
        {
            if (str == "")
            {
                strret = decimal.Zero;
            }
            else
            {
                strret = Convert.ToDecimal(str);
            }
        }
        catch
        {
            strret = decimal.Zero;
        }

        return strret;
    }

    /// <summary>
    /// Convert.ToDecimal throws for NaN, infinities and magnitudes beyond the decimal range, and
    /// all of these come back as zero here.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public decimal FloatToDecimal(double str)
    {
        try
        {
            return Convert.ToDecimal(str);
        }
        catch
        {
            return decimal.Zero;
        }
    }

    /// <summary>
    /// Writes UserMesaj first, then one log line per stack frame of ex, each repeating ex.Message.
    /// Frame file names and line numbers come from debug symbols, so they show as empty or zero
    /// when symbols are missing.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void ExceptionLog(Exception ex, bool ShowMessage, string UserMesaj)
    {
        string LogMsg;
        int level;
        var stackTrace = new StackTrace(ex, true);
        StackFrame[] frames;
        frames = stackTrace.GetFrames();
        level = 0;
        this.WriteLog(UserMesaj);
        for (int I = 0; I < frames.Length; I++)
        {
            StackFrame frame = frames[I];
            level += 1;
            LogMsg = string.Concat(new string[] { "Ex Level :", level.ToString(), "-->Method Name :", frame.GetFileName(), ", file name :", frame.GetMethod().Name, ", Line No :", frame.GetFileLineNumber().ToString(), ", Column No :", frame.GetFileColumnNumber().ToString() });
            this.WriteLog("Error:" + ex.Message + "-->" + LogMsg);
        }
    }

    /// <summary>
    /// Produces the same per-frame log lines as ExceptionLog but does not write a user message line
    /// first.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void SqlExceptionLog(Exception ex, bool ShowMessage, string UserMesaj)
    {
        string LogMsg;
        int level;
        var stackTrace = new StackTrace(ex, true);
        StackFrame[] frames;
        frames = stackTrace.GetFrames();
        level = 0;
        int I = 0;
        while (I < frames.Length)
        {
            StackFrame frame = frames[I];
            level += 1;
            LogMsg = string.Concat(new string[] { "Ex Level :", level.ToString(), "-->Method Name :", frame.GetFileName(), ", file name :", frame.GetMethod().Name, ", Line No :", frame.GetFileLineNumber().ToString(), ", Column No :", frame.GetFileColumnNumber().ToString() });
            this.WriteLog("Error:" + ex.Message + "-->" + LogMsg);
            I += 1;
        }
    }

    /// <summary>
    /// Only "true" or "false" in any letter case, optionally with surrounding spaces, parse.
    /// Anything else, such as "1", gives false, and so does null.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public bool StrToBool(string str)
    {
        bool strret;
        try
        {
            strret = Convert.ToBoolean(str);
            return strret;
        }
        catch
        {
            strret = false;
            return strret;
        }
    }

    /// <summary>
    /// Parses through StrToFloat and then rounds with the "0" format, which rounds halves away from
    /// zero. For example, "2.5" becomes 3 and "-2.5" becomes -3.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public int StrToInt(string str)
    {
        int strret;
        try
        {
            double Doubleret;
            if (str == "")
            {
                strret = 0;
            }
            else
            {
                Doubleret = StrToFloat(str);
                // A value outside the int range makes Convert.ToInt32 throw, and the catch turns
                // that into 0, as it does for unparsable text.
                strret = Convert.ToInt32(Doubleret.ToString("0"));
            }
        }
        catch
        {
            strret = 0;
        }

        return strret;
    }
}
