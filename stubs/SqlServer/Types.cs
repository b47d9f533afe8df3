// Stand-in for Microsoft SQL Server (written for this project, SQLite underneath):
// SQL Server types over SQLite values: declared types, conversions, dates.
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
}
