// Stand-in for Microsoft SQL Server (written for this project, SQLite underneath):
// SQL Server types over SQLite values: declared types, conversions, dates, CONVERT/DATEADD/DATEDIFF.
using System.Globalization;
using System.Text.RegularExpressions;

namespace SqlServerStandIn;

static class Types
{
    public const string DateFormat = "yyyy-MM-dd HH:mm:ss.fff";
    static readonly CultureInfo Inv = CultureInfo.InvariantCulture;
    static readonly string[] DateFormats =
    {
        "yyyy-MM-dd HH:mm:ss.fff", "yyyy-MM-dd HH:mm:ss.FFFFFFF", "yyyy-MM-dd HH:mm:ss", "yyyy-MM-dd HH:mm", "yyyy-MM-dd",
        "yyyy-MM-ddTHH:mm:ss.FFFFFFF", "yyyy-MM-ddTHH:mm:ss", "yyyyMMdd", "yyyyMMdd HH:mm:ss", "yyyyMMdd HH:mm:ss.fff",
        "dd.MM.yyyy HH:mm:ss", "dd.MM.yyyy HH:mm", "dd.MM.yyyy", "d.M.yyyy HH:mm:ss", "d.M.yyyy",
        "MM/dd/yyyy HH:mm:ss", "MM/dd/yyyy", "M/d/yyyy h:mm:ss tt", "M/d/yyyy", "yyyy/MM/dd HH:mm:ss", "yyyy/MM/dd",
        "yyyy.MM.dd HH:mm:ss", "yyyy.MM.dd"
    };
    static readonly Regex DateLike = new(@"^\d{4}-\d{2}-\d{2}( \d{2}:\d{2}(:\d{2}(\.\d{1,7})?)?)?$", RegexOptions.Compiled);

    public static string BaseType(string decl)
    {
        if (string.IsNullOrWhiteSpace(decl)) return null;
        int p = decl.IndexOf('(');
        return (p < 0 ? decl : decl.Substring(0, p)).Trim().ToLowerInvariant();
    }

    static int[] TypeArgs(string decl)
    {
        if (decl == null) return Array.Empty<int>();
        int p = decl.IndexOf('('), q = decl.LastIndexOf(')');
        if (p < 0 || q < p) return Array.Empty<int>();
        return decl.Substring(p + 1, q - p - 1).Split(',').Select(s => s.Trim().Equals("max", StringComparison.OrdinalIgnoreCase) ? -1 : int.TryParse(s.Trim(), out int n) ? n : 0).ToArray();
    }

    public static bool IsText(string decl) => BaseType(decl) is "char" or "varchar" or "nchar" or "nvarchar" or "text" or "ntext" or "sysname" or "xml";

    public static bool IsDateString(string s) => DateLike.IsMatch(s);

    public static string SqlTypeName(string decl) => BaseType(decl) switch
    {
        null => "sql_variant",
        "integer" => "int",
        "double" or "double precision" => "float",
        var b => b
    };

    public static object CharLength(string decl)
    {
        var a = TypeArgs(decl);
        return BaseType(decl) switch
        {
            "char" or "varchar" or "nchar" or "nvarchar" or "binary" or "varbinary" => a.Length > 0 ? a[0] : 1L,
            "text" or "image" => 2147483647L,
            "ntext" => 1073741823L,
            _ => null
        };
    }

    public static object ByteLength(string decl)
    {
        var a = TypeArgs(decl);
        long n = a.Length > 0 ? a[0] : 1;
        return BaseType(decl) switch
        {
            "int" or "integer" or "real" or "smallmoney" or "smalldatetime" => 4L,
            "bigint" or "float" or "double" or "datetime" or "money" => 8L,
            "smallint" => 2L,
            "tinyint" or "bit" => 1L,
            "date" => 3L,
            "decimal" or "numeric" => (long)((a.Length > 0 ? a[0] : 18) switch { <= 9 => 5, <= 19 => 9, <= 28 => 13, _ => 17 }),
            "nchar" or "nvarchar" => n < 0 ? -1L : n * 2,
            "char" or "varchar" or "binary" or "varbinary" => n,
            "text" or "ntext" or "image" => 16L,
            _ => 16L
        };
    }

    public static object Precision(string decl)
    {
        var a = TypeArgs(decl);
        return BaseType(decl) switch
        {
            "int" or "integer" => 10L, "bigint" => 19L, "smallint" => 5L, "tinyint" => 3L, "float" => 53L, "real" => 24L,
            "money" => 19L, "smallmoney" => 10L,
            "decimal" or "numeric" => a.Length > 0 ? (long)a[0] : 18L,
            _ => null
        };
    }

    public static object Scale(string decl)
    {
        var a = TypeArgs(decl);
        return BaseType(decl) switch
        {
            "int" or "integer" or "bigint" or "smallint" or "tinyint" => 0L,
            "money" or "smallmoney" => 4L,
            "decimal" or "numeric" => a.Length > 1 ? (long)a[1] : 0L,
            _ => null
        };
    }

    /// <summary>Precision and scale of a DECIMAL/NUMERIC/MONEY declared type.</summary>
    public static (byte, byte) DecimalSpec(string decl)
    {
        var a = TypeArgs(decl);
        return BaseType(decl) switch
        {
            "money" => (19, 4),
            "smallmoney" => (10, 4),
            _ => ((byte)Math.Clamp(a.Length > 0 ? a[0] : 18, 1, 38), (byte)Math.Clamp(a.Length > 1 ? a[1] : 0, 0, 38))
        };
    }

    public static string Literal(object v) => v switch
    {
        null or DBNull => "NULL",
        long or int or double => System.Convert.ToString(v, Inv),
        byte[] b => "X'" + System.Convert.ToHexString(b) + "'",
        _ => "'" + System.Convert.ToString(v, Inv).Replace("'", "''") + "'"
    };

    public static string ZeroLiteral(string decl)
    {
        string b = BaseType(decl);
        if (IsText(decl) || b == "uniqueidentifier") return "''";
        if (b != null && Translate.IsDateType(b)) return "'1900-01-01 00:00:00.000'";
        if (b is "varbinary" or "binary" or "image") return "X''";
        return "0";
    }

    public static bool? ToBool(string s)
    {
        s = s.Trim();
        if (s == "1" || s.Equals("true", StringComparison.OrdinalIgnoreCase)) return true;
        if (s == "0" || s == "" || s.Equals("false", StringComparison.OrdinalIgnoreCase)) return false;
        return null;
    }

    public static bool TryParseDate(string s, out DateTime d)
    {
        s = s.Trim();
        if (DateTime.TryParseExact(s, DateFormats, Inv, DateTimeStyles.AllowWhiteSpaces, out d)) return true;
        return DateTime.TryParse(s, Inv, DateTimeStyles.AllowWhiteSpaces, out d);
    }

    public static DateTime? ToDate(object v) => v switch
    {
        string s when TryParseDate(s, out var d) => d,
        DateTime d => d,
        _ => null
    };

    /// <summary>A value for a T-SQL variable of the declared type.</summary>
    public static object ForVariable(string type, object v)
    {
        if (v == null || v is DBNull || type == null) return v;
        string b = BaseType(type);
        try
        {
            switch (b)
            {
                case "int": case "integer": case "bigint": case "smallint": case "tinyint":
                    return v is string s0 ? (long.TryParse(s0.Trim(), NumberStyles.Integer, Inv, out long l) ? l : (object)s0) : System.Convert.ToInt64(v, Inv);
                case "bit": return v is string s1 ? (ToBool(s1) is bool bb ? (bb ? 1L : 0L) : s1) : (System.Convert.ToDouble(v, Inv) != 0 ? 1L : 0L);
                case "float": case "real": case "decimal": case "numeric": case "money": case "smallmoney":
                    return v is string s2 ? (double.TryParse(s2, NumberStyles.Float, Inv, out double d) ? d : (object)s2) : System.Convert.ToDouble(v, Inv);
                case "datetime": case "datetime2": case "smalldatetime": case "date":
                    return ToDate(v) is DateTime dt ? dt.ToString(DateFormat, Inv) : v;
                case "char": case "varchar": case "nchar": case "nvarchar": case "text": case "ntext": case "sysname":
                    return v is byte[] ? v : System.Convert.ToString(v, Inv);
            }
        }
        catch (FormatException) { }
        catch (InvalidCastException) { }
        return v;
    }

    /// <summary>CONVERT(type, value[, style]).</summary>
    public static object ConvertTo(string type, object v, long style)
    {
        if (v == null || v is DBNull) return null;
        string b = BaseType(type);
        var a = TypeArgs(type);
        switch (b)
        {
            case "char": case "varchar": case "nchar": case "nvarchar": case "text": case "ntext": case "sysname":
                {
                    string s;
                    if (style != 0 && v is string ds && TryParseDate(ds, out var d))
                        s = d.ToString(style switch
                        {
                            101 => "MM/dd/yyyy", 103 => "dd/MM/yyyy", 104 => "dd.MM.yyyy", 105 => "dd-MM-yyyy", 108 => "HH:mm:ss",
                            112 => "yyyyMMdd", 120 => "yyyy-MM-dd HH:mm:ss", 121 => DateFormat, 23 => "yyyy-MM-dd", 126 => "yyyy-MM-ddTHH:mm:ss.fff",
                            _ => "MMM d yyyy h:mmtt"
                        }, Inv);
                    else s = v is double db ? db.ToString("0.################", Inv) : v is byte[] bytes ? System.Text.Encoding.UTF8.GetString(bytes) : System.Convert.ToString(v, Inv);
                    if (a.Length > 0 && a[0] > 0 && s.Length > a[0]) s = s.Substring(0, a[0]);
                    return s;
                }
            case "datetime": case "datetime2": case "smalldatetime": case "date":
                {
                    if (v is string s && style is 103 or 104 or 105 && DateTime.TryParseExact(s.Trim(), new[] { "dd/MM/yyyy", "dd.MM.yyyy", "dd-MM-yyyy", "dd/MM/yyyy HH:mm:ss", "dd.MM.yyyy HH:mm:ss" }, Inv, DateTimeStyles.None, out var d1))
                        return (b == "date" ? d1.Date : d1).ToString(DateFormat, Inv);
                    return ToDate(v) is DateTime d ? (b == "date" ? d.Date : d).ToString(DateFormat, Inv) : null;
                }
            case "decimal": case "numeric": case "money": case "smallmoney":
                {
                    var val = ForVariable("float", v);
                    if (val is double dd) return Math.Round(dd, a.Length > 1 ? a[1] : (b == "money" ? 4 : 0));
                    return val;
                }
            default:
                return ForVariable(type, v);
        }
    }

    public static object DateAdd(string part, double n, object d)
    {
        if (ToDate(d) is not DateTime dt) return null;
        int i = (int)n;
        DateTime r = part switch
        {
            "year" or "yy" or "yyyy" => dt.AddYears(i),
            "quarter" or "qq" or "q" => dt.AddMonths(3 * i),
            "month" or "mm" or "m" => dt.AddMonths(i),
            "week" or "wk" or "ww" => dt.AddDays(7 * i),
            "hour" or "hh" => dt.AddHours(i),
            "minute" or "mi" or "n" => dt.AddMinutes(i),
            "second" or "ss" or "s" => dt.AddSeconds(i),
            "millisecond" or "ms" => dt.AddMilliseconds(i),
            _ => dt.AddDays(i)
        };
        return r.ToString(DateFormat, Inv);
    }

    public static object DateDiff(string part, object a, object b)
    {
        if (ToDate(a) is not DateTime x || ToDate(b) is not DateTime y) return null;
        return part switch
        {
            "year" or "yy" or "yyyy" => (long)(y.Year - x.Year),
            "quarter" or "qq" or "q" => (long)((y.Year * 4 + (y.Month - 1) / 3) - (x.Year * 4 + (x.Month - 1) / 3)),
            "month" or "mm" or "m" => (long)(y.Year * 12 + y.Month - x.Year * 12 - x.Month),
            "week" or "wk" or "ww" => (long)Math.Floor((y.Date - x.Date).TotalDays / 7),
            "hour" or "hh" => (long)Math.Floor((Trunc(y, 60) - Trunc(x, 60)).TotalMinutes / 60),
            "minute" or "mi" or "n" => (long)((Trunc(y, 60) - Trunc(x, 60)).TotalMinutes),
            "second" or "ss" or "s" => (long)((Trunc(y, 1) - Trunc(x, 1)).TotalSeconds),
            "millisecond" or "ms" => (long)(y - x).TotalMilliseconds,
            _ => (long)(y.Date - x.Date).TotalDays
        };
    }

    static DateTime Trunc(DateTime d, int seconds) => new(d.Ticks - d.Ticks % (TimeSpan.TicksPerSecond * seconds));

    public static object DatePart(string part, object d)
    {
        if (ToDate(d) is not DateTime dt) return null;
        return part switch
        {
            "year" or "yy" or "yyyy" => (long)dt.Year,
            "quarter" or "qq" or "q" => (long)((dt.Month - 1) / 3 + 1),
            "month" or "mm" or "m" => (long)dt.Month,
            "dayofyear" or "dy" or "y" => (long)dt.DayOfYear,
            "weekday" or "dw" => (long)dt.DayOfWeek + 1,
            "hour" or "hh" => (long)dt.Hour,
            "minute" or "mi" or "n" => (long)dt.Minute,
            "second" or "ss" or "s" => (long)dt.Second,
            "millisecond" or "ms" => (long)dt.Millisecond,
            _ => (long)dt.Day
        };
    }
}
