/*
 * Provides numeric helpers for rounding, percentages and tolerant comparison, plus loaders that
 * fill the class's connection and company settings, and lookups that turn a code or name into a
 * database id. RoundMoney goes through RoundByFormat, which combines Frac, ParseDouble and the
 * current culture's decimal separator; ChainDiscount and RoundHalfUp build on the same primitives.
 * SetServerPeriodID reads Companyid, so GetSystemIni or GetSystemIni1 has to run before it. The
 * lookups build query text from looked-up fragments and pass user values through EscapeSqlText.
 * When no row matches, they return 0 or an empty string.
 */
using System;
using System.Data;
using System.Globalization;
using System.Runtime.CompilerServices;

public partial class GlbLibSrv
{
    [MethodImpl(MethodImplOptions.NoInlining)]
    public double Frac(double value)
    {
        // The cast to long truncates toward zero, so the fraction keeps the input's sign: 3.75
        // gives 0.75 and -3.75 gives -0.75.
        return value - (long)value;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public double Bolme(double pay, double payda)
    {
        // A zero divisor returns 0 instead of infinity or NaN, so 7 / 0 yields 0; a zero numerator
        // takes the same shortcut.
        if (pay == 0.0 || payda == 0.0)
        {
            return 0.0;
        }
        return pay / payda;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public double Power(double value1, double value2)
    {
        return Math.Pow(value1, value2);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public double RoundTo(double value, int digit)
    {
        return Math.Round(value, digit);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal double RoundMoney(double value)
    {
        // Passes the same looked-up string that RoundByFormat compares the format against, so the
        // scale-by-100 branch is always taken.
        return RoundByFormat(value, LookupString(2124));
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal double RoundByFormat(double value, string format)
    {
        double num = value;
        string text;
        try
        {
            // Round-trips the value through text in the current culture; if that throws, num keeps
            // the input and text falls back to another looked-up string.
            num = ParseDouble(num.ToString());
            text = num.ToString();
        }
        catch (Exception)
        {
            text = LookupString(1036);
        }
        if (format == LookupString(2124))
        {
            // Works in hundredths: 12.345 becomes 1234.5, its fraction 0.5 is at least 0.49999, so
            // it becomes 1235 and then 12.35. A negative value has a negative fraction, so it
            // always goes to the ToInt branch.
            num *= 100.0;
            if (Frac(num) >= 0.49999)
            {
                num = num - Frac(num) + 1.0;
            }
            else
            {
                num = ToInt(num);
            }
            num /= 100.0;
            text = num.ToString();
        }
        // If the text holds the culture's separator, num is returned as is; otherwise the text is
        // parsed again, which is the path a whole number such as 12 takes.
        if (text.IndexOf(DecimalSeperator()) > -1)
        {
            return num;
        }
        return ParseDouble(text);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void SetServerPeriodID()
    {
        // Both queries reuse the shared dsTemp field. Cperiodid and SystemDoviz keep their old
        // values when a query returns no rows.
        dsTemp = GetDataTable(LookupString(2132) + Companyid);
        if (KayıtVarmi(dsTemp))
        {
            Cperiodid = FieldToInt(dsTemp.Rows[0][LookupString(2230)]);
        }
        dsTemp = GetDataTable(LookupString(2252) + Companyid);
        if (KayıtVarmi(dsTemp))
        {
            SystemDoviz = dsTemp.Rows[0][LookupString(1282)].ToString();
        }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public bool GetSystemIni()
    {
        // The first seven settings come through ReadSetting on a new XmlSettingsStore, and the
        // last three through XmlDegerAl with StrToInt. The method always returns true.
        Configuration.XmlSettingsStore store = new Configuration.XmlSettingsStore();
        ServerName = (string)ReadSetting(store, LookupString(2350), LookupString(2374));
        DatabaseName = (string)ReadSetting(store, LookupString(2350), LookupString(2398));
        Sqluser = (string)ReadSetting(store, LookupString(2350), LookupString(2418));
        Sqlpass = (string)ReadSetting(store, LookupString(2350), LookupString(2444));
        ApiKey = (string)ReadSetting(store, LookupString(2350), LookupString(2470));
        xlspath = (string)ReadSetting(store, LookupString(2350), LookupString(2486));
        tema = (string)ReadSetting(store, LookupString(2350), LookupString(2498));
        VCashID = StrToInt(XmlDegerAl(LookupString(2350), LookupString(2510)));
        VDepotID = StrToInt(XmlDegerAl(LookupString(2350), LookupString(2528)));
        Companyid = StrToInt(XmlDegerAl(LookupString(2350), LookupString(2230)));
        return true;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public bool GetSystemIni1()
    {
        // Reads every setting through XmlDegerAl, including five receipt type numbers that
        // GetSystemIni does not load.
        ServerName = XmlDegerAl(LookupString(2350), LookupString(2374));
        DatabaseName = XmlDegerAl(LookupString(2350), LookupString(2398));
        Sqluser = XmlDegerAl(LookupString(2350), LookupString(2418));
        Sqlpass = XmlDegerAl(LookupString(2350), LookupString(2444));
        ApiKey = XmlDegerAl(LookupString(2350), LookupString(2470));
        xlspath = XmlDegerAl(LookupString(2350), LookupString(2486));
        tema = XmlDegerAl(LookupString(2350), LookupString(2498));
        VCashID = StrToInt(XmlDegerAl(LookupString(2350), LookupString(2510)));
        VDepotID = StrToInt(XmlDegerAl(LookupString(2350), LookupString(2528)));
        Companyid = StrToInt(XmlDegerAl(LookupString(2350), LookupString(2230)));
        RECEIPTYPETUBORG = StrToInt(XmlDegerAl(LookupString(2350), LookupString(2548)));
        RECEIPTYPEULUDAG = StrToInt(XmlDegerAl(LookupString(2350), LookupString(2584)));
        RECEIPTYPENESTLE = StrToInt(XmlDegerAl(LookupString(2350), LookupString(2620)));
        RECEIPTYPETAHSILAT = StrToInt(XmlDegerAl(LookupString(2350), LookupString(2656)));
        RECEIPTYPEIADE = StrToInt(XmlDegerAl(LookupString(2350), LookupString(2696)));
        // A matching setting selects rootList.SatisSiparis_103 for VRoot; any other value sets it
        // to 101.
        if (XmlDegerAl(LookupString(2350), LookupString(2728)) == LookupString(2742))
        {
            VRoot = rootList.SatisSiparis_103;
        }
        else
        {
            VRoot = 101;
        }
        return true;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public string DecimalSeperator()
    {
        return CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal double RoundHalfUp(double value, int digits)
    {
        // Rounding the fraction to 4 digits absorbs binary error: 2.345 with digits 2 scales to
        // about 234.5, the fraction snaps to 0.5, and the result is 235, then 2.35. For -2.345 the
        // fraction is -0.5, which is below 0.5, so the result is -2.34.
        double num = value * Power(10.0, digits);
        if (RoundTo(Frac(num), 4) < 0.5)
        {
            num -= Frac(num);
        }
        else
        {
            num = num - Frac(num) + 1.0;
        }
        num /= Power(10.0, digits);
        return num;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal double ChainDiscount(double amount, double[] rates)
    {
        double discount = 0.0;
        for (int i = 0; i < rates.Length; i++)
        {
            // Each rate applies to what is left after the earlier discounts. With amount 100 and
            // rates 10 and 5, the discount is 10 and then 10 + 90 * 5 / 100 = 14.5. An empty rates
            // array gives 0.
            discount += (amount - discount) * rates[i] / 100.0;
        }
        return RoundMoney(discount);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal bool IsNearlyEqual(double first, double second)
    {
        bool result;
        try
        {
            // Compares by the ratio with a relative tolerance of 1E-07, so 1.0 and 1.00000005
            // count as equal. When second is zero and first is not, second / first is 0, so the
            // difference of 1 makes the result false.
            if (second != 0.0)
            {
                if (first == second)
                {
                    result = true;
                }
                else
                {
                    result = Math.Abs(1.0 - first / second) <= 1E-07;
                }
            }
            else if (first == second)
            {
                result = true;
            }
            else
            {
                result = Math.Abs(1.0 - second / first) <= 1E-07;
            }
        }
        catch (Exception)
        {
            result = false;
        }
        return result;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal double RemovePercent(double amount, double rate)
    {
        double result;
        if (rate > 0.0)
        {
            // Takes out a rate already included in the amount: 118 with rate 18 gives 118 / 1.18 =
            // 100. A zero or negative rate leaves the amount unchanged.
            result = amount / ((100.0 + rate) / 100.0);
        }
        else
        {
            result = amount;
        }
        return result;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal double PercentOf(double amount, double rate)
    {
        // Computes 200 with rate 18 as 36. A zero or negative amount or rate gives 0.
        if (amount > 0.0 && rate > 0.0)
        {
            return amount * rate / 100.0;
        }
        return 0.0;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal double PercentOfValue(object amount, double rate)
    {
        // Converts any object through its text form with StrToFloat before applying the rate.
        return PercentOf(StrToFloat(amount.ToString()), rate);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public int GetActId(string VActNo)
    {
        // The user value is quote-escaped and closed by a looked-up suffix. The first row's id
        // column gives the result, 0 when no row matches, and the table is disposed on every path.
        DataTable dataTable = GetDataTable(LookupString(2760) + CompanyWhere() + LookupString(2842) + EscapeSqlText(VActNo) + LookupString(68));
        try
        {
            int result = 0;
            if (KayıtVarmi(dataTable))
            {
                result = FieldToInt(dataTable.Rows[0][LookupString(2872)].ToString());
            }
            return result;
        }
        finally
        {
            if (dataTable != null)
            {
                dataTable.Dispose();
            }
        }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public int GetBankId(string VBankName)
    {
        // Follows the same query, first-row and dispose pattern as GetActId, keyed by bank name.
        DataTable dataTable = GetDataTable(LookupString(2886) + CompanyWhere() + LookupString(2950) + EscapeSqlText(VBankName) + LookupString(68));
        try
        {
            int result = 0;
            if (KayıtVarmi(dataTable))
            {
                result = FieldToInt(dataTable.Rows[0][LookupString(2988)].ToString());
            }
            return result;
        }
        finally
        {
            if (dataTable != null)
            {
                dataTable.Dispose();
            }
        }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public string GetEmployeeNO(string VEmployeName)
    {
        // Returns the first row's number column as text, or an empty string when no row matches.
        DataTable dataTable = GetDataTable(LookupString(3004) + CompanyWhere() + LookupString(3084) + EscapeSqlText(VEmployeName) + LookupString(68));
        try
        {
            string result = "";
            if (KayıtVarmi(dataTable))
            {
                result = dataTable.Rows[0][LookupString(3130)].ToString();
            }
            return result;
        }
        finally
        {
            if (dataTable != null)
            {
                dataTable.Dispose();
            }
        }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public int GetStockId(string VStokNo)
    {
        // Follows the same pattern as GetActId, keyed by stock number, and returns 0 when no row
        // matches.
        DataTable dataTable = GetDataTable(LookupString(3154) + CompanyWhere() + LookupString(3222) + EscapeSqlText(VStokNo) + LookupString(68));
        try
        {
            int result = 0;
            if (KayıtVarmi(dataTable))
            {
                result = FieldToInt(dataTable.Rows[0][LookupString(3258)].ToString());
            }
            return result;
        }
        finally
        {
            if (dataTable != null)
            {
                dataTable.Dispose();
            }
        }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private string LookupCompanyValue(string key)
    {
        // Filters by Companyid and the escaped key. When no row matches, it returns another
        // looked-up string instead of the column value.
        DataTable dataTable = GetDataTable(LookupString(3276) + Companyid + LookupString(3526) + EscapeSqlText(key));
        if (KayıtVarmi(dataTable))
        {
            return dataTable.Rows[0][LookupString(3564)].ToString();
        }
        return LookupString(3584);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public int GetUnitId(int StockID)
    {
        // Checks Rows.Count directly instead of calling KayıtVarmi, and reads the first column of
        // the first row.
        DataTable dataTable = GetDataTable(LookupString(3592) + StockID + LookupString(3690) + CompanyWhere());
        if (dataTable.Rows.Count > 0)
        {
            return FieldToInt(dataTable.Rows[0][0]);
        }
        return 0;
    }

    private static string EscapeSqlText(string value)
    {
        // Doubles each single quote so the value can sit inside a quoted SQL literal, for example
        // a'b becomes a''b. A null value stays null.
        return value == null ? null : value.Replace("'", "''");
    }
}
