// Stands in for SQL Server: TDS over TCP, each statement run in SQLite.
// Usage: SqlServer <port> <database-file> <schema.sql>. A missing database file is made by running schema.sql (T-SQL, GO between batches).
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using Microsoft.Data.Sqlite;
using SQLitePCL;

namespace SqlServer;

static class Program
{
    static int Main(string[] args)
    {
        int port = int.Parse(args[0]);
        string file = Path.GetFullPath(args[1]);
        if (!File.Exists(file))
        {
            try
            {
                using var s = new Session(file);
                s.Exec("PRAGMA journal_mode=WAL");
                foreach (var batch in Regex.Split(File.ReadAllText(args[2]), @"^\s*GO\s*$", RegexOptions.Multiline | RegexOptions.IgnoreCase))
                    foreach (var stmt in TSql.Split(batch)) s.Statement(stmt, Session.NoParams, new TdsOut(), 0xFD);
            }
            catch (Exception e)
            {
                foreach (var f in new[] { file, file + "-wal", file + "-shm" }) File.Delete(f);
                Console.Error.WriteLine("schema: " + e.Message);
                return 1;
            }
        }
        using (var s = new Session(file)) TSql.Columns = s.Columns();
        var listener = new TcpListener(IPAddress.Loopback, port);
        listener.Start();
        Console.WriteLine($"listening on 127.0.0.1:{port}");
        while (true)
        {
            var client = listener.AcceptTcpClient();
            new Thread(() => new Session(file).Serve(client)) { IsBackground = true }.Start();
        }
    }
}

// One client connection: one SQLite connection, its transaction, its SET NOCOUNT.
class Session : IDisposable
{
    public static readonly Dictionary<string, (object Value, bool Text)> NoParams = new();
    static long lastTran;
    readonly SqliteConnection conn;
    readonly sqlite3 db;
    int packetSize = 4096;
    bool noCount;
    long tran;

    public Session(string file)
    {
        conn = new SqliteConnection($"Data Source={file};Pooling=False");
        conn.Open();
        db = conn.Handle;
        Exec("PRAGMA foreign_keys=ON; PRAGMA busy_timeout=10000");
    }

    public void Dispose() => conn.Dispose();

    static void Log(string s) { s = Regex.Replace(s.Trim(), @"\s+", " "); Console.Error.WriteLine(s.Length > 400 ? s[..400] + " ..." : s); }

    Exception Error() => new(raw.sqlite3_errmsg(db).utf8_to_string());

    public void Exec(string sql) { if (raw.sqlite3_exec(db, sql, out string err) != raw.SQLITE_OK) throw new Exception(err); }

    public Dictionary<string, string> Columns()
    {
        var all = new List<(string Name, string Type)>();
        raw.sqlite3_prepare_v2(db, "SELECT p.name, p.type FROM sqlite_master m JOIN pragma_table_info(m.name) p WHERE m.type = 'table'", out sqlite3_stmt st);
        using (st) while (raw.sqlite3_step(st) == raw.SQLITE_ROW) all.Add((raw.sqlite3_column_text(st, 0).utf8_to_string(), raw.sqlite3_column_text(st, 1).utf8_to_string()));
        return all.GroupBy(c => c.Name, StringComparer.OrdinalIgnoreCase).ToDictionary(g => g.Key, g =>
            g.Select(c => c.Type.ToLowerInvariant()).Distinct().Count() == 1 ? g.First().Type : g.All(c => TSql.IsTextType(c.Type)) ? "nvarchar" : null, StringComparer.OrdinalIgnoreCase);
    }

    public void Serve(TcpClient client)
    {
        using (this)
        using (client)
        {
            var net = client.GetStream();
            try
            {
                while (true)
                {
                    var (type, status, data) = TdsIn.Read(net);
                    var r = new TdsIn(data);
                    var o = new TdsOut();
                    if ((status & 0x08) != 0) { if (tran != 0) EndTran(false); noCount = false; } // RESETCONNECTION of a pooled connection
                    if (type is 0x01 or 0x03 or 0x0E) r.Pos = r.I32(); // ALL_HEADERS
                    try
                    {
                        switch (type)
                        {
                            case 0x12: o.Prelogin(); break;
                            // Any login is accepted. The user name and password in the packet are
                            // never read, only the database name. SQL Server checks the
                            // credentials and refuses a wrong login.
                            case 0x10: r.Pos = 68; int off = r.U16(), len = r.U16(); o.Login(len > 0 ? Encoding.Unicode.GetString(data, off, len * 2) : "master"); break;
                            case 0x01: Batch(r.Chars((data.Length - r.Pos) / 2), NoParams, o, false); break;
                            case 0x03: Rpc(r, o); break;
                            case 0x0E: Tran(r, o); break;
                            case 0x06: o.Done(0xFD, 0x20, 0, 0); break;
                        }
                    }
                    catch (Exception e) when (e is not IOException)
                    {
                        Log("error: " + e.Message);
                        o = new TdsOut();
                        o.Error(e.Message);
                        o.Done(0xFD, 2, 0, 0);
                    }
                    o.Send(net, packetSize);
                    if (type == 0x10) packetSize = 8000;
                }
            }
            catch (Exception e) when (e is IOException or EndOfStreamException or SocketException) { }
            catch (Exception e) { Log("session: " + e); }
        }
    }

    // RPC sp_executesql: statement, declarations, then the parameters.
    void Rpc(TdsIn r, TdsOut o)
    {
        int nameLen = r.U16();
        string proc = nameLen == 0xFFFF ? (r.U16() == 10 ? "sp_executesql" : "?") : r.Chars(nameLen);
        r.U16();
        // Only sp_executesql runs. Every other procedure called by RPC, system ones included, gets
        // the not-found error that SQL Server gives only for a procedure it lacks.
        if (!proc.Equals("sp_executesql", StringComparison.OrdinalIgnoreCase)) throw new Exception($"Could not find stored procedure '{proc}'.");
        string sql = (string)Param.Read(r).Value;
        if (r.More) Param.Read(r);
        var ps = new Dictionary<string, (object, bool)>(StringComparer.OrdinalIgnoreCase);
        while (r.More) { var (name, value, text) = Param.Read(r); ps[name] = (value, text); }
        Batch(sql, ps, o, true);
    }

    void Tran(TdsIn r, TdsOut o)
    {
        int req = r.U16();
        Log(req == 5 ? "BEGIN TRANSACTION" : req == 7 ? "COMMIT" : "ROLLBACK");
        if (req == 5)
        {
            // BEGIN IMMEDIATE takes SQLite's write lock on the whole database file, where SQL
            // Server locks rows or pages. While one session's transaction is open, writes from
            // other sessions wait up to the 10000 ms busy_timeout and then fail. The isolation
            // level sent after the request type is not read.
            Exec("BEGIN IMMEDIATE");
            tran = Interlocked.Increment(ref lastTran);
            o.EnvChange(8, [8, .. BitConverter.GetBytes(tran), 0]);
        }
        else
        {
            long old = tran;
            EndTran(req == 7);
            o.EnvChange(req == 7 ? 9 : 10, [0, 8, .. BitConverter.GetBytes(old)]);
        }
        o.Done(0xFD, 0, 0, 0);
    }

    void EndTran(bool commit)
    {
        if (raw.sqlite3_get_autocommit(db) == 0) Exec(commit ? "COMMIT" : "ROLLBACK");
        tran = 0;
    }

    // A batch or sp_executesql: its statements one by one; the first error ends it.
    void Batch(string sql, Dictionary<string, (object Value, bool Text)> ps, TdsOut o, bool rpc)
    {
        int status = 0;
        try
        {
            foreach (var s in TSql.Split(sql)) Statement(s, ps, o, rpc ? 0xFF : 0xFD);
        }
        catch (Exception e)
        {
            Log("error: " + e.Message);
            o.Error(e.Message);
            status = 2;
            if (!rpc) o.Done(0xFD, 2, 0, 0);
        }
        if (rpc) o.Done(0xFE, status, 0, 0);
        else if (o.Empty) o.Done(0xFD, 0, 0, 0);
    }

    public void Statement(string stmt, Dictionary<string, (object Value, bool Text)> ps, TdsOut o, int doneToken)
    {
        Log(stmt);
        var set = Regex.Match(stmt, @"^\s*SET\s+(NOCOUNT|IDENTITY_INSERT)\b.*\b(ON|OFF)\s*$", RegexOptions.IgnoreCase | RegexOptions.Singleline);
        if (set.Success)
        {
            if (set.Groups[1].Value.Equals("NOCOUNT", StringComparison.OrdinalIgnoreCase)) noCount = set.Groups[2].Value.Equals("ON", StringComparison.OrdinalIgnoreCase);
            // IDENTITY_INSERT is acknowledged but changes nothing, so explicit values for an
            // identity column are taken whether it is ON or OFF. SQL Server refuses them while it
            // is OFF.
            o.Done(doneToken, 0, 0, 0);
            return;
        }
        string sql = TSql.Rewrite(stmt, ps.Where(p => p.Value.Text).Select(p => p.Key).ToHashSet(StringComparer.OrdinalIgnoreCase));
        while (!string.IsNullOrWhiteSpace(sql))
        {
            if (raw.sqlite3_prepare_v2(db, sql, out sqlite3_stmt st, out string tail) != raw.SQLITE_OK) { Log("rewritten: " + sql); throw Error(); }
            using (st) if (!st.IsInvalid) Run(st, sql, ps, o, doneToken);
            sql = tail;
        }
    }

    void Run(sqlite3_stmt st, string sql, Dictionary<string, (object Value, bool Text)> ps, TdsOut o, int doneToken)
    {
        for (int i = 1; i <= raw.sqlite3_bind_parameter_count(st); i++)
        {
            string name = raw.sqlite3_bind_parameter_name(st, i).utf8_to_string();
            if (name == null || !ps.TryGetValue(name, out var p)) throw new Exception($"Must declare the scalar variable \"{name}\".");
            _ = p.Value switch
            {
                long l => raw.sqlite3_bind_int64(st, i, l),
                double d => raw.sqlite3_bind_double(st, i, d),
                string s => raw.sqlite3_bind_text(st, i, s),
                byte[] b => b.Length == 0 ? raw.sqlite3_bind_zeroblob(st, i, 0) : raw.sqlite3_bind_blob(st, i, b),
                _ => raw.sqlite3_bind_null(st, i),
            };
        }
        int n = raw.sqlite3_column_count(st), rc;
        var rows = new List<object[]>();
        while ((rc = raw.sqlite3_step(st)) == raw.SQLITE_ROW)
        {
            var row = new object[n];
            for (int i = 0; i < n; i++)
                row[i] = raw.sqlite3_column_type(st, i) switch
                {
                    raw.SQLITE_INTEGER => raw.sqlite3_column_int64(st, i),
                    raw.SQLITE_FLOAT => raw.sqlite3_column_double(st, i),
                    raw.SQLITE_TEXT => raw.sqlite3_column_text(st, i).utf8_to_string(),
                    raw.SQLITE_BLOB => raw.sqlite3_column_blob(st, i).ToArray(),
                    _ => null,
                };
            rows.Add(row);
        }
        if (rc != raw.SQLITE_DONE) throw Error();
        if (n == 0)
        {
            int cmd = Regex.Match(sql, @"^\s*(\w+)").Groups[1].Value.ToUpperInvariant() switch { "INSERT" => 0xC3, "UPDATE" => 0xC5, "DELETE" => 0xC4, _ => 0 };
            o.Done(doneToken, cmd != 0 && !noCount ? 0x10 : 0, cmd, cmd != 0 ? raw.sqlite3_changes(db) : 0);
            return;
        }
        List<string> hints = null;
        var cols = new List<Col>();
        for (int i = 0; i < n; i++)
        {
            string name = raw.sqlite3_column_name(st, i).utf8_to_string() ?? "";
            string decl = raw.sqlite3_column_decltype(st, i).utf8_to_string();
            if (decl == null) { hints ??= TSql.Types(sql); decl = hints.Count == n ? hints[i] : null; }
            var col = (decl == null ? null : Col.FromDecl(name, decl)) ?? Col.FromDecl(name, Col.Infer(rows, i));
            foreach (var row in rows) row[i] = col.Convert(row[i]);
            // SQLite keeps text longer than its declared size, where SQL Server refuses it. Such a
            // column is then sent with size -1 instead of the declared one, with strings counted
            // at two bytes a character.
            if (col.Size >= 0 && rows.Any(r => (r[i] as string)?.Length * 2 > col.Size || (r[i] as byte[])?.Length > col.Size)) col.Size = -1;
            cols.Add(col);
        }
        o.Columns(cols);
        foreach (var row in rows) o.Row(cols, row);
        o.Done(doneToken, noCount ? 0 : 0x10, 0xC1, rows.Count);
    }
}
