// Stand-in for Microsoft SQL Server (written for this project, SQLite underneath):
// the TDS side: packets, the token stream of a reply (COLMETADATA, ROW, DONE, ERROR, ENVCHANGE), typed RPC parameters.
using System.Globalization;
using System.Numerics;
using System.Text;

namespace SqlServerStandIn;

static class Tds
{
    // Turkish_CI_AS: LCID 0x041F, ignore case/kana/width, code page 1254
    public static readonly byte[] Collation = { 0x1F, 0x04, 0xD0, 0x00, 0x00 };
    public const int DefaultPacketSize = 4096;

    public static (byte Type, byte Status, byte[] Data)? ReadMessage(Stream s)
    {
        var data = new MemoryStream();
        var header = new byte[8];
        byte type = 0, status = 0, first = 0;
        bool any = false;
        while (true)
        {
            if (!ReadExactly(s, header, 8)) return null;
            type = header[0]; status = header[1];
            if (!any) { first = status; any = true; }
            int len = (header[2] << 8) | header[3];
            if (len < 8) return null;
            var body = new byte[len - 8];
            if (!ReadExactly(s, body, body.Length)) return null;
            data.Write(body);
            if ((status & 0x01) != 0) break;
        }
        return (type, first, data.ToArray());
    }

    static bool ReadExactly(Stream s, byte[] buf, int n)
    {
        int got = 0;
        while (got < n)
        {
            int r;
            try { r = s.Read(buf, got, n - got); } catch (IOException) { return false; }
            if (r <= 0) return false;
            got += r;
        }
        return true;
    }

    public static void WriteMessage(Stream s, byte type, byte[] data, int packetSize, int spid)
    {
        int chunk = packetSize - 8, offset = 0;
        byte packetId = 1;
        var buf = new MemoryStream();
        do
        {
            int n = Math.Min(chunk, data.Length - offset);
            bool last = offset + n >= data.Length;
            buf.WriteByte(type);
            buf.WriteByte((byte)(last ? 0x01 : 0x00));
            buf.WriteByte((byte)((n + 8) >> 8)); buf.WriteByte((byte)(n + 8));
            buf.WriteByte((byte)(spid >> 8)); buf.WriteByte((byte)spid);
            buf.WriteByte(packetId++); buf.WriteByte(0);
            buf.Write(data, offset, n);
            offset += n;
        } while (offset < data.Length);
        s.Write(buf.GetBuffer(), 0, (int)buf.Length);
        s.Flush();
    }
}

/// <summary>Reads the little-endian fields of a client message.</summary>
sealed class TdsReader
{
    readonly byte[] b;
    public int Pos;
    public TdsReader(byte[] data, int pos = 0) { b = data; Pos = pos; }
    public bool More => Pos < b.Length;
    public byte Byte() => b[Pos++];
    public ushort UInt16() { var v = BitConverter.ToUInt16(b, Pos); Pos += 2; return v; }
    public int Int32() { var v = BitConverter.ToInt32(b, Pos); Pos += 4; return v; }
    public uint UInt32() { var v = BitConverter.ToUInt32(b, Pos); Pos += 4; return v; }
    public long Int64() { var v = BitConverter.ToInt64(b, Pos); Pos += 8; return v; }
    public ulong UInt64() { var v = BitConverter.ToUInt64(b, Pos); Pos += 8; return v; }
    public byte[] Bytes(int n) { var v = b.AsSpan(Pos, n).ToArray(); Pos += n; return v; }
    public string Ucs2(int chars) { var v = Encoding.Unicode.GetString(b, Pos, chars * 2); Pos += chars * 2; return v; }
    public string BVarchar() => Ucs2(Byte());
    public void SkipAllHeaders() { uint total = BitConverter.ToUInt32(b, Pos); Pos += (int)total; }

    byte[] Plp()
    {
        ulong total = UInt64();
        if (total == ulong.MaxValue) return null;
        var ms = new MemoryStream();
        while (true)
        {
            uint n = UInt32();
            if (n == 0) break;
            ms.Write(b, Pos, (int)n); Pos += (int)n;
        }
        return ms.ToArray();
    }

    static readonly DateTime Base1900 = new(1900, 1, 1);

    /// <summary>One RPC parameter value (TYPE_INFO then the value), as a value SQLite can bind.</summary>
    public object TypedValue()
    {
        byte type = Byte();
        switch (type)
        {
            case 0x26: case 0x68: case 0x6D: case 0x6F:
                {
                    Byte(); // max length
                    int len = Byte();
                    if (len == 0) return null;
                    switch (type)
                    {
                        case 0x26: return len switch { 1 => (long)Byte(), 2 => (long)(short)UInt16(), 4 => (long)Int32(), _ => Int64() };
                        case 0x68: return Byte() != 0 ? 1L : 0L;
                        case 0x6D: return len == 4 ? BitConverter.ToSingle(Bytes(4)) : BitConverter.ToDouble(Bytes(8));
                        default: return DateTimeValue(len);
                    }
                }
            case 0x6C:
                {
                    Byte(); Byte(); byte scale = Byte();
                    int len = Byte();
                    if (len == 0) return null;
                    bool positive = Byte() == 1;
                    var mag = new BigInteger(Bytes(len - 1), isUnsigned: true);
                    decimal d = (decimal)mag / (decimal)Math.Pow(10, scale);
                    return (double)(positive ? d : -d);
                }
            case 0xE7: case 0xA5:
                {
                    ushort max = UInt16();
                    bool text = type is 0xE7;
                    if (text) Bytes(5); // collation
                    byte[] data;
                    if (max == 0xFFFF) data = Plp();
                    else { ushort len = UInt16(); data = len == 0xFFFF ? null : Bytes(len); }
                    if (data == null) return null;
                    if (!text) return data;
                    return Encoding.Unicode.GetString(data);
                }
            default:
                throw new SqlError($"Parameter type 0x{type:X2} is not supported by the SQL Server stand-in.");
        }
    }

    string DateTimeValue(int len)
    {
        DateTime d;
        if (len == 4) { int days = UInt16(); int mins = UInt16(); d = Base1900.AddDays(days).AddMinutes(mins); }
        else { int days = Int32(); uint ticks = UInt32(); d = Base1900.AddDays(days).AddTicks((long)Math.Round(ticks * (TimeSpan.TicksPerSecond / 300.0))); }
        return d.ToString(Types.DateFormat, CultureInfo.InvariantCulture);
    }
}

/// <summary>The token stream of one reply. DONE tokens are held back one step so that the last one goes out without DONE_MORE.</summary>
sealed class Reply
{
    readonly MemoryStream ms = new();
    readonly BinaryWriter w;
    public bool Rpc;
    public bool HadError;
    (ushort Status, ushort Cmd, long Count)? pending;

    public Reply() { w = new BinaryWriter(ms, Encoding.Unicode); }

    void Flush()
    {
        if (pending is not { } p) return;
        WriteDone(Rpc ? (byte)0xFF : (byte)0xFD, (ushort)(p.Status | 0x01), p.Cmd, p.Count);
        pending = null;
    }

    void WriteDone(byte token, ushort status, ushort cmd, long count)
    {
        w.Write(token); w.Write(status); w.Write(cmd); w.Write(count);
    }

    public void Done(ushort cmd, long count, bool hasCount)
    {
        Flush();
        pending = ((ushort)(hasCount ? 0x10 : 0), cmd, count);
    }

    public void Error(int number, string message, byte cls = 16)
    {
        Flush();
        HadError = true;
        var body = new MemoryStream();
        var bw = new BinaryWriter(body, Encoding.Unicode);
        bw.Write(number); bw.Write((byte)1); bw.Write(cls);
        if (message.Length > 4000) message = message.Substring(0, 4000);
        bw.Write((ushort)message.Length); bw.Write(message.ToCharArray());
        BVarchar(bw, "localhost"); BVarchar(bw, ""); bw.Write(1);
        w.Write((byte)0xAA); w.Write((ushort)body.Length); w.Write(body.ToArray());
        pending = (0x02, 0, 0);
    }

    /// <summary>Transaction ENVCHANGE: 8 begin, 9 commit, 10 rollback.</summary>
    public void EnvChange(byte type, long newDescriptor, long oldDescriptor)
    {
        Flush();
        var body = new MemoryStream();
        var bw = new BinaryWriter(body);
        bw.Write(type);
        if (newDescriptor != 0) { bw.Write((byte)8); bw.Write(newDescriptor); } else bw.Write((byte)0);
        if (oldDescriptor != 0) { bw.Write((byte)8); bw.Write(oldDescriptor); } else bw.Write((byte)0);
        w.Write((byte)0xE3); w.Write((ushort)body.Length); w.Write(body.ToArray());
    }

    public void EnvChange(byte type, string newValue, string oldValue)
    {
        Flush();
        var body = new MemoryStream();
        var bw = new BinaryWriter(body, Encoding.Unicode);
        bw.Write(type); BVarchar(bw, newValue); BVarchar(bw, oldValue);
        w.Write((byte)0xE3); w.Write((ushort)body.Length); w.Write(body.ToArray());
    }

    public void CollationChange()
    {
        w.Write((byte)0xE3); w.Write((ushort)(1 + 1 + 5 + 1)); w.Write((byte)7);
        w.Write((byte)5); w.Write(Tds.Collation); w.Write((byte)0);
    }

    public void LoginAck()
    {
        const string prog = "Microsoft SQL Server";
        w.Write((byte)0xAD); w.Write((ushort)(1 + 4 + 1 + prog.Length * 2 + 4));
        w.Write((byte)1);
        w.Write(new byte[] { 0x74, 0x00, 0x00, 0x04 }); // TDS 7.4
        w.Write((byte)prog.Length); w.Write(prog.ToCharArray());
        w.Write(new byte[] { 15, 0, 0x07, 0xD0 }); // 15.0.2000
    }

    static void BVarchar(BinaryWriter bw, string s)
    {
        if (s.Length > 255) s = s.Substring(0, 255);
        bw.Write((byte)s.Length); bw.Write(s.ToCharArray());
    }

    public byte[] Finish()
    {
        if (Rpc)
        {
            Flush();
            w.Write((byte)0x79); w.Write(HadError ? -6 : 0);
            WriteDone(0xFE, (ushort)(HadError ? 0x02 : 0), 0, 0);
        }
        else if (pending is { } p) WriteDone(0xFD, p.Status, p.Cmd, p.Count);
        else WriteDone(0xFD, 0, 0, 0);
        pending = null;
        return ms.ToArray();
    }

    // ---- result sets ----

    enum Kind { Int4, Int8, Bit, Float, Decimal, DateTime, NVarChar, NVarCharMax, VarBinary, VarBinaryMax }

    sealed class Col { public Kind Kind; public byte Precision, Scale; public string Name; }

    static readonly DateTime Base1900 = new(1900, 1, 1);

    public void Rows(ResultSet rs)
    {
        Flush();
        int n = rs.Names.Count;
        var cols = new Col[n];
        var values = new object[rs.Rows.Count, n];
        for (int c = 0; c < n; c++)
        {
            var col = cols[c] = Describe(rs.Decls[c], rs.Rows.Select(r => r[c]).ToList());
            col.Name = rs.Names[c];
            if (rs.Decls[c] == null && !IsPlainName(col.Name)) col.Name = ""; // an unnamed expression, as SQL Server sends it
            for (int r = 0; r < rs.Rows.Count; r++) values[r, c] = Convert(col, rs.Rows[r][c]);
            // a declared INT that holds bigger numbers, or text longer than NVARCHAR(4000)
            for (int r = 0; r < rs.Rows.Count; r++)
            {
                var v = values[r, c];
                if (v is long l)
                {
                    if (col.Kind == Kind.Int4 && (l < int.MinValue || l > int.MaxValue)) col.Kind = Kind.Int8;
                }
                if (v is string s && s.Length > 4000 && col.Kind == Kind.NVarChar) col.Kind = Kind.NVarCharMax;
                if (v is byte[] b && b.Length > 8000 && col.Kind == Kind.VarBinary) col.Kind = Kind.VarBinaryMax;
            }
        }
        w.Write((byte)0x81); w.Write((ushort)n);
        foreach (var col in cols)
        {
            w.Write(0u); w.Write((ushort)0x0009);
            switch (col.Kind)
            {
                case Kind.Int4: w.Write((byte)0x26); w.Write((byte)4); break;
                case Kind.Int8: w.Write((byte)0x26); w.Write((byte)8); break;
                case Kind.Bit: w.Write((byte)0x68); w.Write((byte)1); break;
                case Kind.Float: w.Write((byte)0x6D); w.Write((byte)8); break;
                case Kind.Decimal: w.Write((byte)0x6A); w.Write((byte)17); w.Write(col.Precision); w.Write(col.Scale); break;
                case Kind.DateTime: w.Write((byte)0x6F); w.Write((byte)8); break;
                case Kind.NVarChar: w.Write((byte)0xE7); w.Write((ushort)8000); w.Write(Tds.Collation); break;
                case Kind.NVarCharMax: w.Write((byte)0xE7); w.Write((ushort)0xFFFF); w.Write(Tds.Collation); break;
                case Kind.VarBinary: w.Write((byte)0xA5); w.Write((ushort)8000); break;
                case Kind.VarBinaryMax: w.Write((byte)0xA5); w.Write((ushort)0xFFFF); break;
            }
            BVarchar(w, col.Name);
        }
        for (int r = 0; r < rs.Rows.Count; r++)
        {
            w.Write((byte)0xD1);
            for (int c = 0; c < n; c++) WriteValue(cols[c], values[r, c]);
        }
    }

    static bool IsPlainName(string s) => s.Length > 0 && !char.IsDigit(s[0]) && s.All(ch => char.IsLetterOrDigit(ch) || ch == '_' || ch == '$' || ch == '#' || ch == '@');

    static Col Describe(string decl, List<object> values)
    {
        string b = Types.BaseType(decl);
        switch (b)
        {
            case "int": case "integer": return new Col { Kind = Kind.Int4 };
            case "bigint": return new Col { Kind = Kind.Int8 };
            case "bit": return new Col { Kind = Kind.Bit };
            case "float": return new Col { Kind = Kind.Float };
            case "decimal":
                { var (p, s) = Types.DecimalSpec(decl); return new Col { Kind = Kind.Decimal, Precision = p, Scale = s }; }
            case "datetime": return new Col { Kind = Kind.DateTime };
            case "varbinary": return new Col { Kind = Kind.VarBinary };
            case "nvarchar":
                return new Col { Kind = Kind.NVarChar };
        }
        // an expression (or an undeclared column): the values decide
        var present = values.Where(v => v != null).ToList();
        if (present.Count == 0) return new Col { Kind = Kind.Int4 };
        if (present.All(v => v is long)) return new Col { Kind = Kind.Int4 };
        if (present.All(v => v is long or double)) return new Col { Kind = Kind.Float };
        if (present.All(v => v is string s && Types.IsDateString(s))) return new Col { Kind = Kind.DateTime };
        if (present.All(v => v is byte[])) return new Col { Kind = Kind.VarBinary };
        return new Col { Kind = Kind.NVarChar };
    }

    static object Convert(Col col, object v)
    {
        if (v == null) return null;
        var inv = CultureInfo.InvariantCulture;
        switch (col.Kind)
        {
            case Kind.Int4: case Kind.Int8:
                if (v is long) return v;
                if (v is double d0) return (long)Math.Truncate(d0);
                if (v is string s0)
                {
                    var s = s0.Trim();
                    if (s.Length == 0) return 0L;
                    if (long.TryParse(s, NumberStyles.Integer, inv, out long l)) return l;
                    if (double.TryParse(s, NumberStyles.Float, inv, out double dd)) return (long)Math.Truncate(dd);
                    if (Types.ToBool(s) is bool bb) return bb ? 1L : 0L;
                }
                return null;
            case Kind.Bit:
                return v switch { long l1 => l1 != 0, double d1 => d1 != 0, string s1 => Types.ToBool(s1), _ => null };
            case Kind.Float:
                return v switch
                {
                    double => v, long l2 => (double)l2,
                    string s2 when double.TryParse(s2.Trim().Replace(',', '.'), NumberStyles.Float, inv, out double d2) => d2,
                    string s2 when s2.Trim().Length == 0 => 0.0,
                    _ => null
                };
            case Kind.Decimal:
                {
                    decimal? m = v switch
                    {
                        long l3 => l3, double d3 when Math.Abs(d3) < 7.9e27 => (decimal)d3,
                        string s3 when decimal.TryParse(s3.Trim().Replace(',', '.'), NumberStyles.Float, inv, out decimal x) => x,
                        string s3 when s3.Trim().Length == 0 => 0m,
                        _ => null
                    };
                    return m is decimal mm ? Math.Round(mm, Math.Min((int)col.Scale, 28), MidpointRounding.AwayFromZero) : null;
                }
            case Kind.DateTime:
                return v is string ds && Types.TryParseDate(ds, out var dt) ? dt : null;
            case Kind.NVarChar: case Kind.NVarCharMax:
                return v switch { string => v, double d4 => d4.ToString(inv), byte[] b4 => Encoding.UTF8.GetString(b4), _ => System.Convert.ToString(v, inv) };
            default:
                return v switch { byte[] => v, string s5 => Encoding.UTF8.GetBytes(s5), _ => null };
        }
    }

    void WriteValue(Col col, object v)
    {
        switch (col.Kind)
        {
            case Kind.Int4: if (v == null) w.Write((byte)0); else { w.Write((byte)4); w.Write((int)(long)v); } break;
            case Kind.Int8: if (v == null) w.Write((byte)0); else { w.Write((byte)8); w.Write((long)v); } break;
            case Kind.Bit: if (v == null) w.Write((byte)0); else { w.Write((byte)1); w.Write((byte)((bool)v ? 1 : 0)); } break;
            case Kind.Float: if (v == null) w.Write((byte)0); else { w.Write((byte)8); w.Write((double)v); } break;
            case Kind.Decimal:
                if (v == null) { w.Write((byte)0); break; }
                {
                    decimal m = (decimal)v;
                    decimal scaled = decimal.Truncate(Math.Abs(m) * (decimal)Math.Pow(10, Math.Min((int)col.Scale, 28)));
                    int[] bits = decimal.GetBits(scaled);
                    w.Write((byte)17); w.Write((byte)(m >= 0 ? 1 : 0));
                    w.Write(bits[0]); w.Write(bits[1]); w.Write(bits[2]); w.Write(0);
                }
                break;
            case Kind.DateTime:
                if (v == null) { w.Write((byte)0); break; }
                {
                    var d = (DateTime)v;
                    int days = (d.Date - Base1900).Days;
                    long ticks = (long)Math.Round(d.TimeOfDay.Ticks * 300.0 / TimeSpan.TicksPerSecond);
                    if (ticks >= 300L * 86400) { days++; ticks = 0; }
                    w.Write((byte)8); w.Write(days); w.Write((uint)ticks);
                }
                break;
            case Kind.NVarChar:
            case Kind.VarBinary:
                {
                    byte[] data = v == null ? null : v as byte[] ?? Encoding.Unicode.GetBytes((string)v);
                    if (data == null) w.Write((ushort)0xFFFF); else { w.Write((ushort)data.Length); w.Write(data); }
                }
                break;
            default: // PLP
                {
                    byte[] data = v == null ? null : v as byte[] ?? Encoding.Unicode.GetBytes((string)v);
                    if (data == null) { w.Write(ulong.MaxValue); break; }
                    w.Write((ulong)data.Length);
                    if (data.Length > 0) { w.Write((uint)data.Length); w.Write(data); }
                    w.Write(0u);
                }
                break;
        }
    }
}
