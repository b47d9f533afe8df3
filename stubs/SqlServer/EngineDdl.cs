// Stand-in for Microsoft SQL Server (written for this project, SQLite underneath):
// CREATE/ALTER TABLE turned into what SQLite can keep; EXEC('...') and sp_executesql.
using System.Text;
using SQLitePCL;

namespace SqlServerStandIn;

sealed partial class Engine
{
    sealed class ColumnDef
    {
        public string Name, Type = "";
        public bool Identity, NotNull, Pk;
        public List<Tok> Default;
    }

    static string Q(string name) => "\"" + name.Replace("\"", "\"\"") + "\"";

    static bool IsConstraintStart(List<Tok> e) => e.Count > 0 && e[0].Is("PRIMARY");

    static ColumnDef ParseColumn(List<Tok> e)
    {
        var c = new ColumnDef { Name = e[0].Text };
        int k = 1;
        if (k < e.Count && e[k].IsName && !e[k].Is("NOT") && !e[k].Is("NULL") && !e[k].Is("IDENTITY"))
        {
            c.Type = e[k++].Text;
            if (k < e.Count && e[k].Is("("))
            {
                int close = Translate.Close(e, k);
                var args = string.Concat(e.Skip(k + 1).Take(close - k - 1).Select(x => x.Text));
                c.Type += "(" + (args.Equals("max", StringComparison.OrdinalIgnoreCase) ? "-1" : args) + ")";
                k = close + 1;
            }
        }
        while (k < e.Count)
        {
            var x = e[k];
            if (x.Is("IDENTITY")) { c.Identity = true; k++; if (k < e.Count && e[k].Is("(")) k = Translate.Close(e, k) + 1; }
            else if (x.Is("NOT") && k + 1 < e.Count && e[k + 1].Is("NULL")) { c.NotNull = true; k += 2; }
            else if (x.Is("DEFAULT")) { c.Default = e.GetRange(k + 1, 1); k += 2; }
            else if (x.Is("PRIMARY")) { c.Pk = true; k += 2; }
            else k++; // NULL
        }
        return c;
    }

    string EmitColumn(ColumnDef c, bool autoIncrement, bool forAdd)
    {
        if (autoIncrement) return Q(c.Name) + " INTEGER PRIMARY KEY AUTOINCREMENT";
        var sb = new StringBuilder(Q(c.Name));
        if (c.Type.Length > 0) sb.Append(' ').Append(c.Type);
        if (c.Pk && !forAdd) sb.Append(" PRIMARY KEY");
        if (c.NotNull) sb.Append(" NOT NULL");
        string def = null;
        if (c.Default != null) def = Translate.Join(Rewrite(c.Default));
        else if (forAdd && c.NotNull) def = Types.ZeroLiteral(c.Type);
        if (def != null) sb.Append(" DEFAULT (").Append(def).Append(')');
        if (Types.IsText(c.Type)) sb.Append(" COLLATE NOCASE");
        return sb.ToString();
    }

    /// <summary>Reads "[schema.]name" at k; returns the index after it.</summary>
    int TableName(List<Tok> t, int k, out string schema, out string name, bool create)
    {
        schema = null;
        if (k + 2 < t.Count && t[k + 1].Is(".") && t[k + 2].IsName)
        {
            schema = t[k].Text; name = t[k + 2].Text;
            EnsureSchema(schema, create);
            return k + 3;
        }
        name = k < t.Count ? t[k].Text : "";
        return k + 1;
    }

    static string Qualified(string schema, string name) => (schema != null ? Q(schema) + "." : "") + Q(name);

    void CreateTable(List<Tok> src, Reply reply)
    {
        var t = Rewrite(src);
        int k = Array.FindIndex(t.ToArray(), x => x.Is("TABLE")) + 1;
        k = TableName(t, k, out string schema, out string name, true);
        if (k >= t.Count || !t[k].Is("(")) throw new SqlError("Incorrect syntax near '" + name + "'.", 102);
        var elements = Translate.Args(t, k, out _);
        var cols = new List<ColumnDef>();
        List<string> pk = null;
        foreach (var e in elements)
        {
            if (e.Count == 0) continue;
            if (!IsConstraintStart(e)) { cols.Add(ParseColumn(e)); continue; }
            int open = e.FindIndex(x => x.Is("("));
            if (open < 0) continue;
            pk = Translate.Args(e, open, out _).Select(a => a[0].Text).ToList();
        }
        var identity = cols.FirstOrDefault(c => c.Identity);
        var defs = cols.Select(c => EmitColumn(c, c == identity, false)).ToList();
        if (pk != null) defs.Add("PRIMARY KEY (" + string.Join(", ", pk.Select(Q)) + ")");
        string sql = "CREATE TABLE " + Qualified(schema, name) + " (" + string.Join(", ", defs) + ")";
        RunSql(sql, 0, reply);
        RefreshTriggers(schema, name);
    }

    void AlterTable(List<Tok> src, Reply reply)
    {
        var t = Rewrite(src);
        int k = TableName(t, 2, out string schema, out string name, false);
        string table = Qualified(schema, name);
        string action = Up(t, k);
        var statements = new List<string>();
        if (action == "ADD")
        {
            k++;
            statements.Add("ALTER TABLE " + table + " ADD COLUMN " + EmitColumn(ParseColumn(t.GetRange(k, t.Count - k)), false, true));
        }
        if (statements.Count > 0)
        {
            DropTriggers(schema, name);
            try { foreach (var s in statements) Exec(s); }
            finally { RefreshTriggers(schema, name); }
        }
        reply.Done(0, 0, false);
    }

    // BIT and DATETIME columns: triggers bring values written as text ('True', '05.01.2024', '2024-01-05') to 0/1 and 'yyyy-MM-dd HH:mm:ss.fff'.
    void DropTriggers(string schema, string table)
    {
        string p = schema != null ? Q(schema) + "." : "";
        Exec($"DROP TRIGGER IF EXISTS {p}{Q("__ins_" + table)}; DROP TRIGGER IF EXISTS {p}{Q("__upd_" + table)};");
    }

    void RefreshTriggers(string schema, string table)
    {
        DropTriggers(schema, table);
        var rs = Query($"SELECT name, type FROM pragma_table_info('{table.Replace("'", "''")}', '{(schema ?? "main").Replace("'", "''")}')", out _);
        var sets = new List<string>();
        var names = new List<string>();
        foreach (var row in rs?.Rows ?? new List<object[]>())
        {
            string col = (string)row[0], baseType = Types.BaseType(row[1] as string);
            string fn = baseType == "bit" ? "normbit" : Translate.IsDateType(baseType) ? "normdate" : null;
            if (fn == null) continue;
            sets.Add($"{Q(col)} = {fn}({Q(col)})");
            names.Add(Q(col));
        }
        if (sets.Count == 0) return;
        string p = schema != null ? Q(schema) + "." : "";
        string body = $"BEGIN UPDATE {Q(table)} SET {string.Join(", ", sets)} WHERE rowid = NEW.rowid; END";
        Exec($"CREATE TRIGGER {p}{Q("__ins_" + table)} AFTER INSERT ON {Q(table)} {body}");
        Exec($"CREATE TRIGGER {p}{Q("__upd_" + table)} AFTER UPDATE OF {string.Join(", ", names)} ON {Q(table)} {body}");
    }

    // ---- EXEC('...') and sp_executesql ----

    /// <summary>EXEC('sql') inside a batch.</summary>
    void ExecProcedure(List<Tok> t, Reply reply)
    {
        int k = 1;
        if (k < t.Count && t[k].Is("("))
        {
            var sql = Convert.ToString(Scalar(t.GetRange(k, Translate.Close(t, k) - k + 1)));
            var saved = vars;
            try { ExecuteNested(sql, new(), reply); } finally { vars = saved; }
            return;
        }
        if (k >= t.Count) return;
        string name = t[k].Text;
        throw new SqlError($"Could not find stored procedure '{name}'.", 2812);
    }

    public void CallProcedure(string name, List<(string Name, object Value)> args, Reply reply)
    {
        string lower = name.ToLowerInvariant();
        if (lower == "sp_executesql")
        {
            var sql = Convert.ToString(args.Count > 0 ? args[0].Value : "");
            var p = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
            foreach (var a in args.Skip(2)) if (a.Name != null) p[a.Name] = a.Value;
            ExecuteNested(sql, p, reply);
            return;
        }
        throw new SqlError($"Could not find stored procedure '{name}'.", 2812);
    }

    void ExecuteNested(string sql, Dictionary<string, object> parameters, Reply reply)
    {
        var saved = vars;
        vars = new Dictionary<string, object>(parameters, StringComparer.OrdinalIgnoreCase);
        try { foreach (var s in Parser.Parse(Lexer.Lex(sql))) Exec(s, reply); }
        finally { vars = saved; }
    }
}
