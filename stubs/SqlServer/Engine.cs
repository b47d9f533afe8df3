// Stand-in for Microsoft SQL Server (written for this project, SQLite underneath):
// one SQLite connection per client session; runs parsed T-SQL statements and hands results to the TDS reply.
using System.Globalization;
using System.Text;
using Microsoft.Data.Sqlite;
using SQLitePCL;

namespace SqlServerStandIn;

sealed class SqlError : Exception
{
    public int Number;
    public SqlError(string message, int number = 50000) : base(message) { Number = number; }
}

sealed class ResultSet
{
    public List<string> Names = new();
    public List<string> Decls = new();
    public List<object[]> Rows = new();
}

sealed partial class Engine : IDisposable
{
    public static string DataDir = ".";
    static long lastDescriptor;
    static readonly object fileLock = new();

    readonly SqliteConnection conn;
    readonly sqlite3 db;
    readonly HashSet<string> attached = new(StringComparer.OrdinalIgnoreCase);
    public readonly string DbName;
    public bool NoCount;
    public int TranCount;
    public long Descriptor;
    Dictionary<string, object> vars = new(StringComparer.OrdinalIgnoreCase);

    public const ushort CmdSelect = 0xC1, CmdInsert = 0xC3, CmdDelete = 0xC4, CmdUpdate = 0xC5;

    public Engine(string dbName)
    {
        DbName = string.IsNullOrWhiteSpace(dbName) ? "master" : dbName;
        Directory.CreateDirectory(DataDir);
        conn = new SqliteConnection(new SqliteConnectionStringBuilder { DataSource = FilePath(DbName), Pooling = false }.ToString());
        conn.Open();
        db = conn.Handle;
        raw.sqlite3_busy_timeout(db, 60000);
        Exec("PRAGMA journal_mode=WAL");
        RegisterFunctions();
        RefreshViews();
    }

    public void Dispose()
    {
        try { if (raw.sqlite3_get_autocommit(db) == 0) Exec("ROLLBACK"); } catch { }
        conn.Dispose();
    }

    /// <summary>&lt;dir&gt;/&lt;database&gt;.db; a schema other than dbo is &lt;dir&gt;/&lt;database&gt;.&lt;schema&gt;.db, attached under its name.</summary>
    string FilePath(string database, string schema = null)
    {
        static string Safe(string name) => string.Concat(name.Select(c => char.IsLetterOrDigit(c) || c == '_' || c == '-' ? c : '_'));
        return Path.Combine(DataDir, Safe(database) + (schema == null ? "" : "." + Safe(schema)) + ".db");
    }

    void Exec(string sql)
    {
        if (raw.sqlite3_exec(db, sql, out string err) != 0) throw new SqlError(err ?? raw.sqlite3_errmsg(db).utf8_to_string());
    }

    // ---- schemas (attached databases) and the catalog views ----

    /// <summary>Attaches the schema file if "name." names a schema; returns whether it does.</summary>
    bool EnsureSchema(string name, bool create)
    {
        if (attached.Contains(name) || name.Equals("main", StringComparison.OrdinalIgnoreCase) || name.Equals("temp", StringComparison.OrdinalIgnoreCase)) return true;
        if (name.Equals(DbName, StringComparison.OrdinalIgnoreCase) || name.Length == 0) return false;
        string path = FilePath(DbName, name);
        lock (fileLock)
        {
            if (!File.Exists(path) && !create) return false;
            Exec("ATTACH DATABASE '" + path.Replace("'", "''") + "' AS \"" + name + "\"");
        }
        attached.Add(name);
        try { Exec("PRAGMA \"" + name + "\".journal_mode=WAL"); } catch (SqlError) { }
        RefreshViews();
        return true;
    }

    void RefreshViews()
    {
        var schemas = new List<string> { "main" };
        schemas.AddRange(attached);
        string Union(Func<string, string, string> part) => string.Join(" UNION ALL ", schemas.Select(s => part(s, s == "main" ? "dbo" : s)));
        const string userTables = " WHERE m.type IN ('table','view') AND m.name NOT LIKE 'sqlite~_%' ESCAPE '~' AND m.name NOT LIKE '~_~_%' ESCAPE '~'";
        string Key(string schema) => schema == "dbo" ? "objkey(m.name)" : "objkey('" + schema + ".' || m.name)";
        var sql = new StringBuilder();
        foreach (var v in new[] { "INFORMATION_SCHEMA_TABLES", "INFORMATION_SCHEMA_COLUMNS", "sysobjects", "syscolumns" })
            sql.Append("DROP VIEW IF EXISTS temp.\"" + v + "\";");
        sql.Append("CREATE TEMP VIEW INFORMATION_SCHEMA_TABLES AS " + Union((s, sch) =>
            $"SELECT '{sch}' AS TABLE_SCHEMA, m.name COLLATE NOCASE AS TABLE_NAME FROM \"{s}\".sqlite_master m{userTables}") + ";");
        sql.Append("CREATE TEMP VIEW INFORMATION_SCHEMA_COLUMNS AS " + Union((s, sch) =>
            "SELECT m.name COLLATE NOCASE AS TABLE_NAME, p.name COLLATE NOCASE AS COLUMN_NAME " +
            $"FROM \"{s}\".sqlite_master m JOIN pragma_table_info(m.name, '{s}') p{userTables}") + ";");
        sql.Append("CREATE TEMP VIEW sysobjects AS " + Union((s, sch) =>
            $"SELECT {Key(sch)} AS id FROM \"{s}\".sqlite_master m{userTables}") + ";");
        sql.Append("CREATE TEMP VIEW syscolumns AS " + Union((s, sch) =>
            $"SELECT {Key(sch)} AS id, p.name COLLATE NOCASE AS name, collength(p.type) AS length " +
            $"FROM \"{s}\".sqlite_master m JOIN pragma_table_info(m.name, '{s}') p{userTables}") + ";");
        Exec(sql.ToString());
    }

    // ---- SQL functions that T-SQL has and SQLite lacks ----

    static string Str(object o) => o is null or DBNull ? null : o is byte[] b ? Encoding.UTF8.GetString(b) : Convert.ToString(o, CultureInfo.InvariantCulture);

    /// <summary>Case folding for comparisons: SQL Server compares case-insensitively, also for Turkish letters.</summary>
    static string Fold(string s) => s.ToUpperInvariant().Replace('\u0130', 'I');

    void RegisterFunctions()
    {
        conn.CreateCollation("NOCASE", (a, b) => string.CompareOrdinal(Fold(a), Fold(b)));
        conn.CreateFunction("getdate", () => DateTime.Now.ToString(Types.DateFormat, CultureInfo.InvariantCulture), false);
        conn.CreateFunction("objkey", (object o) => ObjKey(Str(o)));
        conn.CreateFunction("collength", (object o) => Types.ByteLength(Str(o)));
        conn.CreateFunction("normdate", (object o) => (o is string s ? s : o is long l && l >= 17530101 && l <= 99991231 ? l.ToString(CultureInfo.InvariantCulture) : null) is string text
            && Types.TryParseDate(text, out var d) ? d.ToString(Types.DateFormat, CultureInfo.InvariantCulture) : o);
        conn.CreateFunction("normbit", (object o) => o is string s ? (object)(Types.ToBool(s) is bool b ? (b ? 1L : 0L) : s) : o is double dd ? (dd != 0 ? 1L : 0L) : o is long l ? (l != 0 ? 1L : 0L) : o);
    }

    /// <summary>The key that OBJECT_ID and sysobjects.id share: schema-qualified unless dbo, lower case.</summary>
    static string ObjKey(string name)
    {
        if (name == null) return null;
        var parts = name.Split('.').Select(p => p.Trim().Trim('[', ']', '"')).ToList();
        string last = parts[^1];
        string schema = parts.Count >= 2 ? parts[^2] : "";
        if (schema.Length == 0 || schema.Equals("dbo", StringComparison.OrdinalIgnoreCase)) return last.ToLowerInvariant();
        return (schema + "." + last).ToLowerInvariant();
    }

    // ---- running SQLite statements ----

    void Bind(sqlite3_stmt stmt)
    {
        int n = raw.sqlite3_bind_parameter_count(stmt);
        for (int i = 1; i <= n; i++)
        {
            string name = raw.sqlite3_bind_parameter_name(stmt, i).utf8_to_string();
            if (name == null || !vars.TryGetValue(name, out object v))
                throw new SqlError($"Must declare the scalar variable \"{name}\".", 137);
            switch (v)
            {
                case null: case DBNull: raw.sqlite3_bind_null(stmt, i); break;
                case long l: raw.sqlite3_bind_int64(stmt, i, l); break;
                case double d: raw.sqlite3_bind_double(stmt, i, d); break;
                case byte[] bytes: raw.sqlite3_bind_blob(stmt, i, bytes); break;
                default: raw.sqlite3_bind_text(stmt, i, Convert.ToString(v, CultureInfo.InvariantCulture)); break;
            }
        }
    }

    /// <summary>Runs one SQLite statement; returns its rows if it has columns, else null with the changed-row count.</summary>
    ResultSet Query(string sql, out int changes)
    {
        changes = 0;
        if (raw.sqlite3_prepare_v2(db, sql, out sqlite3_stmt stmt) != 0)
            throw Error(raw.sqlite3_errmsg(db).utf8_to_string());
        using (stmt)
        {
            if (stmt == null || stmt.IsInvalid) return null;
            Bind(stmt);
            int n = raw.sqlite3_column_count(stmt);
            ResultSet rs = null;
            if (n > 0)
            {
                rs = new ResultSet();
                for (int i = 0; i < n; i++)
                {
                    rs.Names.Add(raw.sqlite3_column_name(stmt, i).utf8_to_string() ?? "");
                    rs.Decls.Add(raw.sqlite3_column_decltype(stmt, i).utf8_to_string());
                }
            }
            while (true)
            {
                int rc = raw.sqlite3_step(stmt);
                if (rc == raw.SQLITE_DONE) break;
                if (rc != raw.SQLITE_ROW) throw Error(raw.sqlite3_errmsg(db).utf8_to_string());
                if (rs == null) continue;
                var row = new object[n];
                for (int i = 0; i < n; i++)
                {
                    row[i] = raw.sqlite3_column_type(stmt, i) switch
                    {
                        raw.SQLITE_INTEGER => raw.sqlite3_column_int64(stmt, i),
                        raw.SQLITE_FLOAT => raw.sqlite3_column_double(stmt, i),
                        raw.SQLITE_TEXT => raw.sqlite3_column_text(stmt, i).utf8_to_string(),
                        raw.SQLITE_BLOB => raw.sqlite3_column_blob(stmt, i).ToArray(),
                        _ => null
                    };
                }
                rs.Rows.Add(row);
            }
            changes = raw.sqlite3_changes(db);
            return rs;
        }
    }

    static SqlError Error(string msg)
    {
        int number = msg switch
        {
            _ when msg.StartsWith("no such table") => 208,
            _ when msg.StartsWith("no such column") || msg.Contains("has no column named") => 207,
            _ when msg.StartsWith("UNIQUE constraint") => 2627,
            _ when msg.Contains("syntax error") => 102,
            _ when msg.StartsWith("table") && msg.Contains("already exists") => 2714,
            _ when msg.StartsWith("duplicate column") => 2705,
            _ when msg.StartsWith("NOT NULL constraint") => 515,
            _ => 50000
        };
        return new SqlError(msg, number);
    }

    object Scalar(List<Tok> expr)
    {
        var rs = Query("SELECT " + Translate.Join(Rewrite(expr)), out _);
        return rs != null && rs.Rows.Count > 0 ? rs.Rows[0][0] : null;
    }

    bool CondValue(List<Tok> cond)
    {
        var rs = Query("SELECT CASE WHEN " + Translate.Join(Rewrite(cond)) + " THEN 1 ELSE 0 END", out _);
        return rs != null && rs.Rows.Count > 0 && rs.Rows[0][0] is long l && l == 1;
    }

    List<Tok> Rewrite(List<Tok> t) => Translate.Rewrite(t, s => EnsureSchema(s, false));

    // ---- transactions ----

    public long BeginTran(Reply reply)
    {
        if (TranCount == 0)
        {
            Exec("BEGIN IMMEDIATE");
            Descriptor = Interlocked.Increment(ref lastDescriptor);
            reply.EnvChange(8, Descriptor, 0);
        }
        TranCount++;
        return Descriptor;
    }

    public void CommitTran(Reply reply)
    {
        if (TranCount == 0) throw new SqlError("The COMMIT TRANSACTION request has no corresponding BEGIN TRANSACTION.", 3902);
        if (--TranCount > 0) return;
        try { Exec("COMMIT"); }
        finally { if (raw.sqlite3_get_autocommit(db) != 0) { reply.EnvChange(9, 0, Descriptor); Descriptor = 0; } else TranCount = 1; }
    }

    public void RollbackTran(Reply reply)
    {
        if (TranCount == 0 && raw.sqlite3_get_autocommit(db) != 0)
            throw new SqlError("The ROLLBACK TRANSACTION request has no corresponding BEGIN TRANSACTION.", 3903);
        if (raw.sqlite3_get_autocommit(db) == 0) Exec("ROLLBACK");
        TranCount = 0;
        reply.EnvChange(10, 0, Descriptor);
        Descriptor = 0;
    }

    public void Interrupt() => raw.sqlite3_interrupt(db);

    /// <summary>After a request: SQLite may have ended a transaction on its own (an interrupt, an error); tell the client.</summary>
    public void SyncTransaction(Reply reply)
    {
        if (TranCount > 0 && raw.sqlite3_get_autocommit(db) != 0)
        {
            TranCount = 0;
            reply.EnvChange(10, 0, Descriptor);
            Descriptor = 0;
        }
    }

    /// <summary>sp_reset_connection: what a pooled connection gets before it is reused.</summary>
    public void Reset()
    {
        if (raw.sqlite3_get_autocommit(db) == 0) { try { Exec("ROLLBACK"); } catch (SqlError) { } }
        TranCount = 0; Descriptor = 0; NoCount = false;
    }

    // ---- batches ----

    public void ExecuteBatch(string sql, Dictionary<string, object> parameters, Reply reply)
    {
        vars = new Dictionary<string, object>(parameters ?? new(), StringComparer.OrdinalIgnoreCase);
        try
        {
            foreach (var s in Parser.Parse(Lexer.Lex(sql))) Exec(s, reply);
        }
        catch (SqlError e)
        {
            reply.Error(e.Number, e.Message);
        }
    }

    void Exec(Stmt s, Reply reply)
    {
        switch (s)
        {
            case BlockStmt b: foreach (var x in b.Body) Exec(x, reply); break;
            case IfStmt i:
                if (CondValue(i.Cond)) { if (i.Then != null) Exec(i.Then, reply); }
                break;
            case SimpleStmt simple: ExecSimple(simple.Toks, reply); break;
        }
    }

    static string Up(List<Tok> t, int k) => k < t.Count && t[k].Kind == TK.Word ? t[k].Text.ToUpperInvariant() : "";

    void ExecSimple(List<Tok> t, Reply reply)
    {
        if (t.Count == 0) return;
        string w0 = Up(t, 0), w1 = Up(t, 1);
        switch (w0)
        {
            case "SET":
                if (w1 == "NOCOUNT") NoCount = Up(t, 2) == "ON";
                return; // other SET options do not apply to SQLite
            case "DECLARE": Declare(t); return;
            case "GO": return;
            case "EXEC": ExecProcedure(t, reply); return;
            case "CREATE":
                switch (w1)
                {
                    case "SCHEMA": EnsureSchema(t[2].Text, true); reply.Done(0, 0, false); return;
                    case "TABLE": CreateTable(t, reply); return;
                }
                break;
            case "ALTER":
                switch (w1)
                {
                    case "TABLE": AlterTable(t, reply); return;
                }
                break;
        }
        Run(t, reply);
    }

    /// <summary>The general path: rewrite, run on SQLite, reply with rows or a count.</summary>
    void Run(List<Tok> t, Reply reply)
    {
        string w0 = Up(t, 0);
        ushort cmd = w0 switch { "SELECT" => CmdSelect, "INSERT" => CmdInsert, "DELETE" => CmdDelete, "UPDATE" => CmdUpdate, _ => (ushort)0 };
        RunSql(Translate.Join(Rewrite(t)), cmd, reply);
    }

    void RunSql(string sql, ushort cmd, Reply reply)
    {
        var rs = Query(sql, out int changes);
        if (rs != null) { reply.Rows(rs); reply.Done(CmdSelect, rs.Rows.Count, !NoCount); }
        else reply.Done(cmd, changes, !NoCount && cmd is CmdInsert or CmdUpdate or CmdDelete);
    }

    // ---- variables ----

    /// <summary>DECLARE @name type = expr: the variable gets the value of expr.</summary>
    void Declare(List<Tok> t)
    {
        vars[t[1].Text] = Scalar(t.GetRange(4, t.Count - 4));
    }
}
