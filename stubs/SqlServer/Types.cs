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
        return decl.Substring(p + 1, q - p - 1).Split(',').Select(s => int.TryParse(s.Trim(), out int n) ? n : 0).ToArray();
    }

    public static bool IsText(string decl) => BaseType(decl) is "nvarchar";

    public static bool IsDateString(string s) => DateLike.IsMatch(s);

    public static object ByteLength(string decl)
    {
        var a = TypeArgs(decl);
        long n = a.Length > 0 ? a[0] : 1;
        return BaseType(decl) switch
        {
            "int" or "integer" => 4L,
            "bigint" or "float" or "datetime" => 8L,
            "bit" => 1L,
            "decimal" => (long)((a.Length > 0 ? a[0] : 18) switch { <= 9 => 5, <= 19 => 9, <= 28 => 13, _ => 17 }),
            "nvarchar" => n < 0 ? -1L : n * 2,
            "varbinary" => n,
            _ => 16L
        };
    }

    /// <summary>Precision and scale of a DECIMAL declared type.</summary>
    public static (byte, byte) DecimalSpec(string decl)
    {
        var a = TypeArgs(decl);
        return ((byte)Math.Clamp(a.Length > 0 ? a[0] : 18, 1, 38), (byte)Math.Clamp(a.Length > 1 ? a[1] : 0, 0, 38));
    }

    public static string ZeroLiteral(string decl)
    {
        string b = BaseType(decl);
        if (IsText(decl)) return "''";
        if (b != null && Translate.IsDateType(b)) return "'1900-01-01 00:00:00.000'";
        if (b is "varbinary") return "X''";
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
}
