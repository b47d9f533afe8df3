// Stand-in for Microsoft SQL Server (written for this project, SQLite underneath):
// T-SQL tokens, statement splitting (IF / BEGIN...END / GO / no semicolons) and the rewrite of T-SQL into SQLite SQL.
using System.Text;

namespace SqlServerStandIn;

enum TK { Word, Quoted, Str, Num, Var, Op }

sealed class Tok
{
    public TK Kind;
    public string Text;
    public Tok(TK kind, string text) { Kind = kind; Text = text; }
    public bool Is(string word) => (Kind == TK.Word && string.Equals(Text, word, StringComparison.OrdinalIgnoreCase)) || (Kind == TK.Op && Text == word);
    public bool IsName => Kind == TK.Word || Kind == TK.Quoted;
    public override string ToString() => Kind switch
    {
        TK.Quoted => "\"" + Text.Replace("\"", "\"\"") + "\"",
        TK.Str => "'" + Text.Replace("'", "''") + "'",
        _ => Text
    };
}

static class Lexer
{
    public static List<Tok> Lex(string s)
    {
        var list = new List<Tok>();
        int i = 0, n = s.Length;
        while (i < n)
        {
            char c = s[i];
            if (char.IsWhiteSpace(c)) { i++; continue; }
            if (c == '-' && i + 1 < n && s[i + 1] == '-') { while (i < n && s[i] != '\n') i++; continue; }
            if ((c == 'N' || c == 'n') && i + 1 < n && s[i + 1] == '\'') { i++; c = '\''; }
            if (c == '\'' || c == '[')
            {
                char close = c == '[' ? ']' : c;
                var sb = new StringBuilder();
                i++;
                while (i < n)
                {
                    if (s[i] == close)
                    {
                        if (i + 1 < n && s[i + 1] == close) { sb.Append(close); i += 2; continue; }
                        i++; break;
                    }
                    sb.Append(s[i++]);
                }
                list.Add(new Tok(c == '\'' ? TK.Str : TK.Quoted, sb.ToString()));
                continue;
            }
            if (c == '0' && i + 1 < n && (s[i + 1] == 'x' || s[i + 1] == 'X'))
            {
                int st = i + 2; i = st;
                while (i < n && Uri.IsHexDigit(s[i])) i++;
                string hex = s.Substring(st, i - st);
                list.Add(new Tok(TK.Num, "X'" + hex + "'"));
                continue;
            }
            if (char.IsDigit(c) || (c == '.' && i + 1 < n && char.IsDigit(s[i + 1])))
            {
                int st = i;
                while (i < n && char.IsDigit(s[i])) i++;
                if (i < n && s[i] == '.') { i++; while (i < n && char.IsDigit(s[i])) i++; }
                if (i < n && (s[i] == 'e' || s[i] == 'E') && i + 1 < n && (char.IsDigit(s[i + 1]) || ((s[i + 1] == '+' || s[i + 1] == '-') && i + 2 < n && char.IsDigit(s[i + 2]))))
                {
                    i += 2; while (i < n && char.IsDigit(s[i])) i++;
                }
                list.Add(new Tok(TK.Num, s.Substring(st, i - st)));
                continue;
            }
            if (c == '@')
            {
                int st = i; i++;
                while (i < n && IsWordChar(s[i])) i++;
                list.Add(new Tok(TK.Var, s.Substring(st, i - st)));
                continue;
            }
            if (char.IsLetter(c) || c == '_')
            {
                int st = i; i++;
                while (i < n && IsWordChar(s[i])) i++;
                string w = s.Substring(st, i - st);
                list.Add(new Tok(TK.Word, w));
                continue;
            }
            string two = i + 1 < n ? s.Substring(i, 2) : "";
            if (two is "<>" or "<=" or ">=")
            {
                list.Add(new Tok(TK.Op, two)); i += 2; continue;
            }
            list.Add(new Tok(TK.Op, c.ToString())); i++;
        }
        return list;
    }

    static bool IsWordChar(char c) => char.IsLetterOrDigit(c) || c == '_' || c == '$' || c == '@';
}

abstract class Stmt { }
sealed class SimpleStmt : Stmt { public List<Tok> Toks; public SimpleStmt(List<Tok> t) { Toks = t; } }
sealed class IfStmt : Stmt { public List<Tok> Cond; public Stmt Then; }
sealed class BlockStmt : Stmt { public List<Stmt> Body = new(); }

/// <summary>Splits a T-SQL batch into statements: T-SQL needs no semicolons, so a keyword that starts a statement ends the previous one.</summary>
sealed class Parser
{
    static readonly HashSet<string> Starters = new(StringComparer.OrdinalIgnoreCase)
    {
        "SELECT","INSERT","UPDATE","DELETE","CREATE","ALTER","DECLARE","SET","EXEC",
        "IF","BEGIN","END","GO"
    };
    readonly List<Tok> t;
    int i;
    Parser(List<Tok> toks) { t = toks; }

    public static List<Stmt> Parse(List<Tok> toks)
    {
        var p = new Parser(toks);
        var list = new List<Stmt>();
        while (p.i < toks.Count)
        {
            if (p.Peek(";") || p.Peek("GO") || p.Peek("END")) { p.SkipGo(); continue; }
            var s = p.Statement();
            if (s != null) list.Add(s);
        }
        return list;
    }

    bool Peek(string w, int k = 0) => i + k < t.Count && t[i + k].Is(w);

    void SkipGo()
    {
        i++;
    }

    Stmt Statement()
    {
        while (Peek(";")) i++;
        if (i >= t.Count) return null;
        if (Peek("IF"))
        {
            i++;
            var cond = new List<Tok>();
            int depth = 0;
            while (i < t.Count)
            {
                var tk = t[i];
                if (depth == 0 && tk.Kind == TK.Word && Starters.Contains(tk.Text) && !tk.Is("END") && cond.Count > 0) break;
                if (tk.Is("(")) depth++;
                if (tk.Is(")")) depth--;
                cond.Add(tk); i++;
            }
            return new IfStmt { Cond = cond, Then = Statement() };
        }
        if (Peek("BEGIN"))
        {
            i++;
            var b = new BlockStmt();
            while (i < t.Count && !Peek("END"))
            {
                if (Peek(";") || Peek("GO")) { SkipGo(); continue; }
                var s = Statement();
                if (s != null) b.Body.Add(s);
            }
            if (Peek("END")) i++;
            return b;
        }
        return Simple();
    }

    SimpleStmt Simple()
    {
        var toks = new List<Tok>();
        int depth = 0;
        string first = t[i].Kind == TK.Word ? t[i].Text.ToUpperInvariant() : "";
        bool setSeen = false;
        while (i < t.Count)
        {
            var tk = t[i];
            if (depth == 0 && toks.Count > 0)
            {
                if (tk.Is(";")) break;
                if (tk.Kind == TK.Word && Starters.Contains(tk.Text) && SplitsHere(tk, toks, first, ref setSeen)) break;
            }
            if (tk.Is("(")) depth++;
            if (tk.Is(")")) depth--;
            toks.Add(tk); i++;
        }
        return new SimpleStmt(toks);
    }

    static bool HasDepth0(List<Tok> toks, string word)
    {
        int depth = 0;
        foreach (var x in toks)
        {
            if (x.Is("(")) depth++;
            else if (x.Is(")")) depth--;
            else if (depth == 0 && x.Is(word)) return true;
        }
        return false;
    }

    bool SplitsHere(Tok tk, List<Tok> toks, string first, ref bool setSeen)
    {
        string w = tk.Text.ToUpperInvariant();
        Tok prev = toks[^1];
        switch (w)
        {
            case "SELECT":
                if (prev.Is("UNION") || prev.Is("ALL")) return false;
                if (first == "CREATE") return !HasDepth0(toks, "AS");
                return true;
            case "SET":
                if (first == "UPDATE" && !setSeen) { setSeen = true; return false; }
                return true;
            case "BEGIN":
            case "END":
                return true;
            default:
                return true;
        }
    }
}

/// <summary>Rewrites one T-SQL statement (as tokens) into SQLite SQL.</summary>
static class Translate
{
    static readonly HashSet<string> LockHints = new(StringComparer.OrdinalIgnoreCase)
    {
        "NOLOCK","UPDLOCK","ROWLOCK","XLOCK","HOLDLOCK"
    };

    static readonly HashSet<string> DateTypes = new(StringComparer.OrdinalIgnoreCase) { "DATETIME" };

    public static string Join(IEnumerable<Tok> toks)
    {
        var sb = new StringBuilder();
        foreach (var tk in toks)
        {
            if (sb.Length > 0) sb.Append(' ');
            sb.Append(tk.ToString());
        }
        return sb.ToString();
    }

    /// <summary>Index of the ')' matching the '(' at <paramref name="open"/>.</summary>
    public static int Close(List<Tok> t, int open)
    {
        int depth = 0;
        for (int k = open; k < t.Count; k++)
        {
            if (t[k].Is("(")) depth++;
            else if (t[k].Is(")") && --depth == 0) return k;
        }
        return t.Count - 1;
    }

    /// <summary>Arguments (token ranges) of the call whose '(' is at <paramref name="open"/>.</summary>
    public static List<List<Tok>> Args(List<Tok> t, int open, out int close)
    {
        close = Close(t, open);
        var args = new List<List<Tok>>();
        var cur = new List<Tok>();
        int depth = 0;
        for (int k = open + 1; k < close; k++)
        {
            if (t[k].Is("(")) depth++;
            if (t[k].Is(")")) depth--;
            if (depth == 0 && t[k].Is(",")) { args.Add(cur); cur = new List<Tok>(); continue; }
            cur.Add(t[k]);
        }
        if (cur.Count > 0 || args.Count > 0) args.Add(cur);
        return args;
    }

    static Tok W(string s) => new(TK.Word, s);
    static Tok O(string s) => new(TK.Op, s);
    static Tok S(string s) => new(TK.Str, s);

    /// <summary>The general rewrite; <paramref name="isSchema"/> is told about each "schema.table" prefix (it attaches the schema).</summary>
    public static List<Tok> Rewrite(List<Tok> src, Func<string, bool> isSchema)
    {
        var t = new List<Tok>(src);
        // names: dbo. prefixes, INFORMATION_SCHEMA.X
        for (int k = 0; k < t.Count; k++)
        {
            if (k + 2 < t.Count && t[k].IsName && t[k + 1].Is(".") && t[k + 2].IsName)
            {
                string a = t[k].Text, b = t[k + 2].Text;
                if (a.Equals("dbo", StringComparison.OrdinalIgnoreCase) && (k == 0 || !t[k - 1].Is(".")))
                {
                    t.RemoveRange(k, 2); k--; continue;
                }
                if (a.Equals("INFORMATION_SCHEMA", StringComparison.OrdinalIgnoreCase))
                {
                    t[k] = W("INFORMATION_SCHEMA_" + b.ToUpperInvariant());
                    t.RemoveRange(k + 1, 2); continue;
                }
                if (k == 0 || !t[k - 1].Is(".")) isSchema(a);
            }
        }
        // lock hints: WITH (NOLOCK, ...) or (NOLOCK)
        for (int k = 0; k < t.Count; k++)
        {
            if (!t[k].Is("(")) continue;
            int close = Close(t, k);
            bool allHints = close > k + 1;
            for (int m = k + 1; m < close && allHints; m++)
                allHints = t[m].Is(",") || (t[m].Kind == TK.Word && LockHints.Contains(t[m].Text));
            if (!allHints) continue;
            int from = k > 0 && t[k - 1].Is("WITH") ? k - 1 : k;
            t.RemoveRange(from, close - from + 1);
            k = from - 1;
        }
        // TOP n -> LIMIT n
        for (int k = 0; k < t.Count; k++)
        {
            if (!t[k].Is("TOP") || k == 0 || !t[k - 1].Is("SELECT")) continue;
            var count = new List<Tok> { t[k + 1] };
            t.RemoveRange(k, 2);
            // find the end of this SELECT: the ')' that closes its level, or the end
            int depth = 0, pos = t.Count;
            for (int m = k; m < t.Count; m++)
            {
                if (t[m].Is("(")) depth++;
                else if (t[m].Is(")")) { if (depth == 0) { pos = m; break; } depth--; }
                else if (depth == 0 && t[m].Is("UNION")) { pos = m; break; }
            }
            var lim = new List<Tok> { W("LIMIT") };
            lim.AddRange(count);
            t.InsertRange(pos, lim);
            k--;
        }
        // functions
        for (int k = 0; k < t.Count; k++)
        {
            var tk = t[k];
            if (tk.Kind != TK.Word || k + 1 >= t.Count || !t[k + 1].Is("(")) continue;
            string name = tk.Text.ToUpperInvariant();
            switch (name)
            {
                case "ISNULL": t[k] = W("IFNULL"); break;
                case "OBJECT_ID":
                    {
                        var args = Args(t, k + 1, out int c);
                        var rep = new List<Tok> { O("("), W("SELECT"), W("id"), W("FROM"), W("sysobjects"), W("WHERE"), W("id"), O("="), W("objkey"), O("(") };
                        rep.AddRange(args.Count > 0 ? args[0] : new List<Tok> { S("") });
                        rep.Add(O(")")); rep.Add(O(")"));
                        t.RemoveRange(k, c - k + 1); t.InsertRange(k, rep);
                        break;
                    }
                case "COL_LENGTH":
                    {
                        var args = Args(t, k + 1, out int c);
                        if (args.Count < 2) break;
                        var rep = new List<Tok> { O("("), W("SELECT"), W("length"), W("FROM"), W("syscolumns"), W("WHERE"), W("id"), O("="), W("objkey"), O("(") };
                        rep.AddRange(args[0]);
                        rep.AddRange(new[] { O(")"), W("AND"), W("name"), O("=") });
                        rep.AddRange(args[1]);
                        rep.Add(O(")"));
                        t.RemoveRange(k, c - k + 1); t.InsertRange(k, rep);
                        break;
                    }
            }
        }
        return t;
    }

    public static bool IsDateType(string baseType) => DateTypes.Contains(baseType);
}
