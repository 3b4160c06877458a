// Part of the SQL Server stand-in (stubs/SqlServer): the TDS 7.4 wire format, as far as Mono's SqlClient uses it.
using System.Buffers.Binary;
using System.Globalization;
using System.Numerics;
using System.Text;
using System.Text.RegularExpressions;

namespace SqlServer;

// A request message: its payload read from the front.
class TdsIn
{
    public readonly byte[] Data;
    public int Pos;
    public TdsIn(byte[] data) { Data = data; }
    public bool More => Pos < Data.Length;
    public int U8() => Data[Pos++];
    public int U16() { Pos += 2; return BinaryPrimitives.ReadUInt16LittleEndian(Data.AsSpan(Pos - 2)); }
    public int I32() { Pos += 4; return BinaryPrimitives.ReadInt32LittleEndian(Data.AsSpan(Pos - 4)); }
    public long I64() { Pos += 8; return BinaryPrimitives.ReadInt64LittleEndian(Data.AsSpan(Pos - 8)); }
    public byte[] Bytes(int n) { Pos += n; return Data.AsSpan(Pos - n, n).ToArray(); }
    public string Chars(int n) => Encoding.Unicode.GetString(Bytes(n * 2));
    public long Uint(int n) { long v = 0; for (int i = 0; i < n; i++) v |= (long)U8() << (8 * i); return v; }

    // PLP: total length (-1 = NULL), then chunks of (length, data) up to a zero length.
    public byte[] Plp()
    {
        if (I64() == -1) return null;
        var ms = new MemoryStream();
        for (int n; (n = I32()) != 0;) ms.Write(Bytes(n));
        return ms.ToArray();
    }

    public static (int Type, int Status, byte[] Data) Read(Stream s)
    {
        var ms = new MemoryStream();
        var h = new byte[8];
        int type = -1, status = 0;
        do
        {
            s.ReadExactly(h);
            if (type < 0) { type = h[0]; status = h[1]; }
            var body = new byte[(h[2] << 8 | h[3]) - 8];
            s.ReadExactly(body);
            ms.Write(body);
        } while ((h[1] & 1) == 0);
        return (type, status, ms.ToArray());
    }
}

// A reply message, built whole and then sent in packets.
class TdsOut
{
    public static readonly byte[] Collation = { 0x09, 0x04, 0xD0, 0x00, 0x34 };
    readonly MemoryStream ms = new();
    int lastDone = -1;

    public bool Empty => ms.Length == 0;
    public void U8(int v) => ms.WriteByte((byte)v);
    public void U16(int v) { Span<byte> b = stackalloc byte[2]; BinaryPrimitives.WriteUInt16LittleEndian(b, (ushort)v); ms.Write(b); }
    public void I32(int v) { Span<byte> b = stackalloc byte[4]; BinaryPrimitives.WriteInt32LittleEndian(b, v); ms.Write(b); }
    public void I64(long v) { Span<byte> b = stackalloc byte[8]; BinaryPrimitives.WriteInt64LittleEndian(b, v); ms.Write(b); }
    public void Bytes(byte[] b) => ms.Write(b);
    public void BVarChar(string s) { U8(s.Length); Bytes(Encoding.Unicode.GetBytes(s)); }
    static byte[] B(string s) => [(byte)s.Length, .. Encoding.Unicode.GetBytes(s)];

    public void Send(Stream s, int packetSize)
    {
        var data = ms.ToArray();
        int max = packetSize - 8, id = 1, off = 0;
        do
        {
            int n = Math.Min(max, data.Length - off);
            bool last = off + n == data.Length;
            s.Write([4, (byte)(last ? 1 : 0), (byte)((n + 8) >> 8), (byte)(n + 8), 0, 0, (byte)id++, 0]);
            s.Write(data, off, n);
            off += n;
        } while (off < data.Length);
    }

    /// <summary>
    /// The PRELOGIN answer is the same fixed byte sequence every time and takes nothing from the
    /// client's own prelogin request, whereas SQL Server builds its answer from its settings and
    /// the options the client sent.
    /// </summary>
    public void Prelogin() => Bytes([0, 0, 11, 0, 6, 1, 0, 17, 0, 1, 0xFF, 15, 0, 7, 0xD0, 0, 0, 2]);

    public void EnvChange(int type, byte[] values) { U8(0xE3); U16(values.Length + 1); U8(type); Bytes(values); }

    public void Login(string database)
    {
        EnvChange(1, [.. B(database), .. B("master")]);
        EnvChange(7, [5, .. Collation, 0]);
        var name = Encoding.Unicode.GetBytes("Microsoft SQL Server");
        U8(0xAD); U16(10 + name.Length); U8(1); Bytes([0x74, 0, 0, 4]); U8(name.Length / 2); Bytes(name); Bytes([15, 0, 7, 0xD0]);
        // The packet size change announced here is fixed whatever packet size the client's login
        // asked for, unlike SQL Server, whose announced value follows the size requested in the
        // login.
        EnvChange(4, [.. B("8000"), .. B("4096")]);
        Done(0xFD, 0, 0, 0);
    }

    // DONE / DONEINPROC / DONEPROC; an earlier one in this message gets DONE_MORE.
    public void Done(int token, int status, int curCmd, long count)
    {
        if (lastDone >= 0) ms.GetBuffer()[lastDone] |= 1;
        U8(token); lastDone = (int)ms.Position; U16(status); U16(curCmd); I64(count);
    }

    public void Error(string msg)
    {
        // Every error goes out with the same number, state, class and line number and with empty
        // server and procedure names, whatever the failure was, while SQL Server sends the number,
        // severity and line that belong to the actual error.
        U8(0xAA); U16(4 + 1 + 1 + 2 + msg.Length * 2 + 1 + 1 + 4);
        I32(50000); U8(1); U8(16); U16(msg.Length); Bytes(Encoding.Unicode.GetBytes(msg)); U8(0); U8(0); I32(1);
    }

    public void Columns(List<Col> cols)
    {
        U8(0x81); U16(cols.Count);
        foreach (var c in cols)
        {
            // Each column is sent with the same user type and flags, whatever nullability or other
            // attributes the table declares, where SQL Server reports each column's own.
            I32(0); U16(1); U8(c.Type);
            if (c.Type is 0xE7 or 0xA5) U16(c.Size < 0 ? 0xFFFF : c.Size); else U8(c.Size);
            if (c.Type == 0x6A) { U8(c.Prec); U8(c.Scale); }
            if (c.Type == 0xE7) Bytes(Collation);
            BVarChar(c.Name.Length > 128 ? c.Name[..128] : c.Name);
        }
    }

    public void Row(List<Col> cols, object[] row)
    {
        U8(0xD1);
        for (int i = 0; i < cols.Count; i++)
        {
            var c = cols[i];
            object v = row[i];
            if (c.Type is 0xE7 or 0xA5)
            {
                var b = v == null ? null : v as byte[] ?? Encoding.Unicode.GetBytes((string)v);
                if (c.Size >= 0) { U16(b == null ? 0xFFFF : b.Length); if (b != null) Bytes(b); }
                else if (b == null) I64(-1);
                else { I64(b.Length); if (b.Length > 0) { I32(b.Length); Bytes(b); } I32(0); }
            }
            else if (v == null) U8(0);
            else
            {
                U8(c.Size);
                switch (v)
                {
                    case long l: for (int k = 0; k < c.Size; k++) U8((int)(l >> (8 * k))); break;
                    case bool f: U8(f ? 1 : 0); break;
                    case double d: if (c.Size == 4) I32(BitConverter.SingleToInt32Bits((float)d)); else I64(BitConverter.DoubleToInt64Bits(d)); break;
                    case Guid g: Bytes(g.ToByteArray()); break;
                    case DateTime t:
                        int days = (t.Date - new DateTime(1900, 1, 1)).Days;
                        long ticks = (long)Math.Round(t.TimeOfDay.Ticks * 300.0 / TimeSpan.TicksPerSecond);
                        if (ticks == 300L * 86400) { days++; ticks = 0; }
                        I32(days); I32((int)ticks); break;
                    case decimal m:
                        U8(m >= 0 ? 1 : 0);
                        var mag = new byte[c.Size - 1];
                        BigInteger.Abs(new BigInteger(m * Pow10(c.Scale))).TryWriteBytes(mag, out _, isUnsigned: true);
                        Bytes(mag); break;
                }
            }
        }
    }

    public static decimal Pow10(int n) { decimal p = 1; while (n-- > 0) p *= 10; return p; }
}

// A result column as SQL Server would type it. Size: value length, or maximum byte length (-1 = max, sent as PLP).
class Col
{
    public string Name;
    public byte Type, Prec, Scale;
    public int Size;
    static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

    // From a declared type such as "int", "decimal(18,2)", "nvarchar(50)", "varbinary"; null if unknown.
    public static Col FromDecl(string name, string decl)
    {
        var m = Regex.Match(decl.ToLowerInvariant(), @"^\s*([a-z_0-9]+)[a-z_0-9 ]*(?:\(\s*(-?\d+)\s*(?:,\s*(\d+)\s*)?\))?");
        string t = m.Groups[1].Value;
        int n = m.Groups[2].Success ? int.Parse(m.Groups[2].Value) : -1;
        int s = m.Groups[3].Success ? int.Parse(m.Groups[3].Value) : 0;
        Col C(int type, int size, int prec = 0, int scale = 0) => new() { Name = name, Type = (byte)type, Size = size, Prec = (byte)prec, Scale = (byte)scale };
        Col Dec(int p, int sc) => C(0x6A, p <= 9 ? 5 : p <= 19 ? 9 : p <= 28 ? 13 : 17, p, sc);
        // date, datetime2 and smalldatetime all get datetime's type and size here, and money and
        // smallmoney become decimals, so a client sees other column types than SQL Server would
        // send for the same declarations.
        return t switch
        {
            "bigint" => C(0x26, 8),
            "smallint" => C(0x26, 2),
            "tinyint" => C(0x26, 1),
            "bit" => C(0x68, 1),
            "decimal" or "numeric" => Dec(n > 0 ? n : 18, s),
            "money" => Dec(19, 4),
            "smallmoney" => Dec(10, 4),
            "date" or "datetime" or "datetime2" or "smalldatetime" => C(0x6F, 8),
            "float" => C(0x6D, 8),
            "real" => C(0x6D, 4),
            "uniqueidentifier" => C(0x24, 16),
            _ when t.Contains("int") => C(0x26, 4),
            _ when t.Contains("char") || t.Contains("text") || t == "xml" => C(0xE7, n > 0 && n <= 4000 && !t.Contains("text") ? n * 2 : -1),
            _ when t.Contains("binary") || t == "image" || t == "blob" => C(0xA5, n > 0 && n <= 8000 ? n : -1),
            _ => null
        };
    }

    // The type of an expression column, from the values of the whole result.
    public static string Infer(List<object[]> rows, int i)
    {
        var vals = rows.Select(r => r[i]).Where(v => v != null).ToList();
        if (vals.Any(v => v is string)) return "nvarchar(4000)";
        if (vals.Any(v => v is byte[])) return "varbinary(8000)";
        if (vals.Any(v => v is double)) return "decimal(38,4)";
        return vals.All(v => (long)v is >= int.MinValue and <= int.MaxValue) ? "int" : "bigint";
    }

    // A stored SQLite value (long, double, string, byte[]) as the .NET value Row() writes.
    public object Convert(object v)
    {
        if (v == null) return null;
        try
        {
            return Type switch
            {
                0x26 => v is double d ? (long)d : System.Convert.ToInt64(v, Inv),
                0x68 => System.Convert.ToDouble(v, Inv) != 0,
                0x6A => Math.Round(System.Convert.ToDecimal(v, Inv), Scale, MidpointRounding.AwayFromZero),
                0x6F => DateTime.Parse((string)v, Inv),
                0x6D => System.Convert.ToDouble(v, Inv),
                0x24 => Guid.Parse((string)v),
                0xE7 => v is byte[] b ? Encoding.UTF8.GetString(b) : System.Convert.ToString(v, Inv),
                _ => v as byte[] ?? Encoding.UTF8.GetBytes(System.Convert.ToString(v, Inv)),
            };
        }
        catch (Exception e) when (e is FormatException or InvalidCastException or OverflowException)
        {
            throw new Exception($"Conversion failed when converting the value '{v}' of column '{Name}'.");
        }
    }
}

static class Param
{
    static readonly CultureInfo Inv = CultureInfo.InvariantCulture;
    static readonly Regex DateLike = new(@"^\d{1,4}[-/.]\d{1,2}[-/.]\d{1,4}( \d{1,2}:\d{2}(:\d{2}(\.\d{1,7})?)?( ?[AP]M)?)?$", RegexOptions.IgnoreCase);

    // How dates are stored in SQLite, so that text comparison and ORDER BY work.
    public static string DateText(DateTime d) => d.ToString("yyyy-MM-dd HH:mm:ss.fff", Inv);

    // Strings that look like dates are stored as dates: SQL Server converts them when they meet a datetime column.
    static string Text(string s) => DateLike.IsMatch(s) && DateTime.TryParse(s, Inv, DateTimeStyles.None, out var d) ? DateText(d) : s;

    static DateTime Date3(TdsIn r) => new DateTime(1, 1, 1).AddDays(r.Uint(3));

    // One RPC parameter: name, value as stored in SQLite (long, double, string, byte[] or null), whether it is a string type.
    public static (string Name, object Value, bool Text) Read(TdsIn r)
    {
        string name = r.Chars(r.U8());
        r.U8();
        int type = r.U8();
        switch (type)
        {
            case 0x26 or 0x68 or 0x6D or 0x6F or 0x24:
                {
                    r.U8();
                    int n = r.U8();
                    if (n == 0) return (name, null, false);
                    var b = r.Bytes(n);
                    object v = type switch
                    {
                        0x26 or 0x68 => n switch { 1 => (long)b[0], 2 => (long)BitConverter.ToInt16(b), 4 => (long)BitConverter.ToInt32(b), _ => BitConverter.ToInt64(b) },
                        0x6D => n == 4 ? BitConverter.ToSingle(b) : BitConverter.ToDouble(b),
                        0x6F => DateText(new DateTime(1900, 1, 1).AddDays(BitConverter.ToInt32(b)).AddTicks((long)Math.Round(BitConverter.ToUInt32(b, 4) * (TimeSpan.TicksPerSecond / 300.0)))),
                        _ => new Guid(b).ToString().ToUpperInvariant(),
                    };
                    return (name, v, false);
                }
            case 0x6A or 0x6C:
                {
                    r.U8(); r.U8();
                    int scale = r.U8(), n = r.U8();
                    if (n == 0) return (name, null, false);
                    int sign = r.U8();
                    decimal d = (decimal)new BigInteger(r.Bytes(n - 1), isUnsigned: true) / TdsOut.Pow10(scale);
                    return (name, (double)(sign == 1 ? d : -d), false);
                }
            case 0x28:
                return (name, r.U8() == 0 ? null : DateText(Date3(r)), false);
            case 0x2A:
                {
                    int scale = r.U8(), n = r.U8();
                    if (n == 0) return (name, null, false);
                    long time = r.Uint(n - 3);
                    for (int k = scale; k < 7; k++) time *= 10;
                    return (name, DateText(Date3(r).AddTicks(time)), false);
                }
            case 0xE7 or 0xA7 or 0xEF or 0xAF or 0xA5 or 0xAD:
                {
                    int max = r.U16();
                    bool text = type is not (0xA5 or 0xAD);
                    if (text) r.Bytes(5);
                    byte[] b = max == 0xFFFF ? r.Plp() : r.U16() is var n && n == 0xFFFF ? null : r.Bytes(n);
                    return (name, Value(b, type, text), text);
                }
            case 0x63 or 0x23 or 0x22:
                {
                    r.I32();
                    bool text = type != 0x22;
                    if (text) r.Bytes(5);
                    int n = r.I32();
                    return (name, Value(n == -1 ? null : r.Bytes(n), type, text), text);
                }
            default:
                throw new Exception($"Parameter type 0x{type:X2} of {name} is not supported.");
        }
    }

    static object Value(byte[] b, int type, bool text) =>
        b == null || !text ? b : Text((type is 0xA7 or 0xAF or 0x23 ? Encoding.Latin1 : Encoding.Unicode).GetString(b));
}
