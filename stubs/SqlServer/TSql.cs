// Part of the SQL Server stand-in (stubs/SqlServer): splits T-SQL batches into statements and rewrites the T-SQL
// that SQLite does not take, only what this program's callers send, never inside string literals.
using System.Text;
using System.Text.RegularExpressions;

namespace SqlServer;

static class TSql
{
    // Declared type of each column name, if every table having it agrees ("nvarchar" if they are all text but of other sizes).
    public static Dictionary<string, string> Columns = new(StringComparer.OrdinalIgnoreCase);

    class Tok
    {
        public char Kind; // ' ' space or comment, 'w' word ([name], @param, keyword), 's' string literal, 'n' number, 'p' punctuation
        public string Text, After = "";
        public string Name => Text.Trim('[', ']', '"');
        public string Up => Kind == 'w' ? Name.ToUpperInvariant() : Text;
    }

    static List<Tok> Tokenize(string s)
    {
        var list = new List<Tok>();
        for (int i = 0, j; i < s.Length; i = j)
        {
            char c = s[i], d = i + 1 < s.Length ? s[i + 1] : '\0', kind = 'p';
            j = i + 1;
            if (char.IsWhiteSpace(c)) { kind = ' '; while (j < s.Length && char.IsWhiteSpace(s[j])) j++; }
            else if (c == '-' && d == '-') { kind = ' '; j = s.IndexOf('\n', i); if (j < 0) j = s.Length; }
            else if (c == '/' && d == '*') { kind = ' '; j = s.IndexOf("*/", i + 2); j = j < 0 ? s.Length : j + 2; }
            else if (c == '\'' || (c is 'N' or 'n' && d == '\''))
            {
                kind = 's';
                if (c != '\'') j = ++i + 1; // N'..' becomes '..'
                while (j < s.Length)
                    if (s[j++] == '\'') { if (j < s.Length && s[j] == '\'') j++; else break; }
            }
            else if (c is '[' or '"') { kind = 'w'; j = s.IndexOf(c == '[' ? ']' : '"', i + 1) + 1; if (j == 0) j = s.Length; }
            else if (char.IsLetter(c) || c is '_' or '@' or '#')
            {
                kind = 'w';
                while (j < s.Length && (char.IsLetterOrDigit(s[j]) || s[j] is '_' or '@' or '#' or '$')) j++;
            }
            else if (char.IsDigit(c)) { kind = 'n'; while (j < s.Length && (char.IsDigit(s[j]) || s[j] == '.')) j++; }
            else if (c is '<' or '>' or '!' or '|' && d is '=' or '>' or '|') j++;
            list.Add(new Tok { Kind = kind, Text = s[i..j] });
        }
        return list;
    }

    static int Next(List<Tok> t, int i) { do i++; while (i < t.Count && t[i].Kind == ' '); return i; }
    static int Prev(List<Tok> t, int i) { do i--; while (i >= 0 && t[i].Kind == ' '); return i; }
    static string Up(List<Tok> t, int i) => i >= 0 && i < t.Count ? t[i].Up : "";
    static void Blank(Tok k) { k.Kind = ' '; k.Text = ""; }

    static int Match(List<Tok> t, int open)
    {
        for (int i = open, d = 0; i < t.Count; i++)
            if (t[i].Text == "(") d++;
            else if (t[i].Text == ")" && --d == 0) return i;
        return t.Count - 1;
    }

    static int MatchBack(List<Tok> t, int close)
    {
        for (int i = close, d = 0; i >= 0; i--)
            if (t[i].Text == ")") d++;
            else if (t[i].Text == "(" && --d == 0) return i;
        return 0;
    }

    // Statements of a batch: split at ';' or where a statement keyword starts a new line (EF puts INSERT and its SELECT on two lines).
    public static List<string> Split(string sql)
    {
        var t = Tokenize(sql);
        var res = new List<string>();
        var cur = new StringBuilder();
        int depth = 0;
        string first = null, prev = "";
        bool open = false, newline = false;
        void Flush() { if (first != null) res.Add(cur.ToString()); cur.Clear(); first = null; }
        for (int i = 0; i < t.Count; i++)
        {
            string up = t[i].Up;
            if (t[i].Kind == ' ') { newline |= t[i].Text.Contains('\n'); cur.Append(t[i].Text); continue; }
            if (depth == 0 && up == ";") { Flush(); continue; }
            bool starts = up is "SELECT" or "INSERT" or "UPDATE" or "DELETE" or "DECLARE" or "CREATE"
                || (up == "SET" && Up(t, Next(t, i)) is "NOCOUNT" or "IDENTITY_INSERT");
            if (starts && depth == 0 && first != null && newline && !open && prev is not ("UNION" or "ALL" or "EXCEPT" or "INTERSECT")
                && !(prev == "ON" && up is "DELETE" or "UPDATE"))
                Flush();
            if (up == "(") depth++;
            else if (up == ")") depth--;
            // INSERT .. (cols) and WITH .. AS (..) are open until their VALUES or SELECT.
            if (first == null) { first = up; open = up is "INSERT" or "WITH"; }
            else if (depth == 0 && up is "VALUES" or "SELECT" or "DEFAULT" or "UPDATE" or "DELETE") open = false;
            cur.Append(t[i].Text);
            prev = up;
            newline = false;
        }
        Flush();
        return res;
    }

    public static string Rewrite(string stmt, ICollection<string> textParams)
    {
        var t = Tokenize(stmt);
        for (int i = 0; i < t.Count; i++)
        {
            var k = t[i];
            int n = Next(t, i);
            if (k.Text == "(" && Up(t, n) == "MAX" && Up(t, Next(t, n)) == ")") { Blank(k); Blank(t[n]); Blank(t[Next(t, n)]); continue; }
            if (k.Kind != 'w') continue;
            switch (k.Up)
            {
                case "DBO" when Up(t, n) == ".": Blank(k); Blank(t[n]); break;
                case "INSERT" when Up(t, n) != "INTO": k.Text += " INTO"; break;
                case "DELETE" when Up(t, n) != "FROM" && Up(t, Prev(t, i)) != "ON": k.Text += " FROM"; break;
                // last_insert_rowid() gives the rowid of the latest insert on this connection,
                // from an earlier batch too, and 0 if there was none. SQL Server's
                // SCOPE_IDENTITY() is NULL when the current scope inserted nothing.
                case "SCOPE_IDENTITY": k.Text = "last_insert_rowid"; break;
                case "@@IDENTITY": k.Text = "last_insert_rowid()"; break;
                // changes() counts only the rows of the last INSERT, UPDATE or DELETE, whereas SQL
                // Server's @@ROWCOUNT also counts the rows a SELECT returned.
                case "@@ROWCOUNT": k.Text = "changes()"; break;
                case "ISNULL" when Up(t, n) == "(": k.Text = "IFNULL"; break;
                case "LEN" when Up(t, n) == "(": k.Text = "LENGTH"; break;
                case "GETDATE" when Up(t, n) == "(":
                    // GETDATE() becomes the local time as text with milliseconds, so the value is
                    // a string in SQLite, where SQL Server returns a datetime.
                    k.Text = "strftime('%Y-%m-%d %H:%M:%f','now','localtime')";
                    Blank(t[Next(t, n)]); Blank(t[n]); break;
                case "OFFSET" when Up(t, Next(t, n)) is "ROWS" or "ROW":
                    {
                        // OFFSET n ROWS [FETCH NEXT m ROWS ONLY] -> LIMIT m OFFSET n
                        int rows = Next(t, n), f = Next(t, rows), m = Next(t, Next(t, f));
                        string limit = "-1";
                        if (Up(t, f) == "FETCH")
                        {
                            limit = t[m].Text;
                            foreach (var x in new[] { f, Next(t, f), m, Next(t, m), Next(t, Next(t, m)) }) Blank(t[x]);
                        }
                        k.Text = $"LIMIT {limit} OFFSET";
                        Blank(t[rows]);
                        break;
                    }
                case "SELECT": Top(t, i); break;
                case "ORDER" when Up(t, n) == "BY": OrderBy(t, i); break;
            }
        }
        for (int i = 0; i < t.Count; i++)
        {
            int p = Prev(t, i), q = Next(t, i);
            // A + becomes || only where one side is recognised as text here: a literal, a text
            // parameter, a known text column, or a CAST to a char or text type. Otherwise it stays
            // +, which SQLite evaluates as numeric addition that turns strings into numbers, where
            // SQL Server would join the strings.
            if (t[i].Text == "+" && p >= 0 && q < t.Count && Operand(t[p]) && (IsText(t, p, true, textParams) || IsText(t, q, false, textParams)))
                t[i].Text = "||";
        }
        int c = Next(t, -1);
        if (Up(t, c) == "CREATE" && Up(t, Next(t, c)) == "TABLE") CreateTable(t);
        return string.Concat(t.Select(k => k.Text + k.After));
    }

    // SELECT [DISTINCT] TOP (n) ... -> SELECT [DISTINCT] ... LIMIT n, at the end of that SELECT (its closing parenthesis or the statement's end).
    static void Top(List<Tok> t, int select)
    {
        int j = Next(t, select);
        if (Up(t, j) is "DISTINCT" or "ALL") j = Next(t, j);
        if (Up(t, j) != "TOP") return;
        int a = Next(t, j), b = Up(t, a) == "(" ? Match(t, a) : a;
        string n = string.Concat(t.Skip(a).Take(b - a + 1).Select(k => k.Text)).Trim('(', ')');
        for (int x = j; x <= b; x++) Blank(t[x]);
        int e = b + 1;
        for (int d = 0; e < t.Count; e++)
            if (t[e].Text == "(") d++;
            else if ((t[e].Text == ")" && d-- == 0) || (t[e].Text == ";" && d == 0)) break;
        t[e - 1].After += " LIMIT " + n;
    }

    // ORDER BY name where the select list has X.name unaliased: SQL Server sorts by that column, SQLite finds name ambiguous
    // between the joined tables; name becomes X.name.
    static void OrderBy(List<Tok> t, int order)
    {
        int s = order, d = 0;
        for (; s >= 0 && !(d == 0 && t[s].Up == "SELECT"); s--) d += t[s].Text == ")" ? 1 : t[s].Text == "(" ? -1 : 0;
        var qualified = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        int first = Up(t, Next(t, s)) is "DISTINCT" or "ALL" ? Next(t, Next(t, s)) : Next(t, s);
        for (int i = first, a = i; s >= 0 && i < order; i++)
            if (t[i].Text == "(") d++;
            else if (t[i].Text == ")") d--;
            else if (d == 0 && t[i].Up is "," or "FROM")
            {
                int x = Prev(t, i), dot = Prev(t, x), q = Prev(t, dot);
                if (t[x].Kind == 'w' && t[dot].Text == "." && q >= a && t[q].Kind == 'w' && Prev(t, q) < a) qualified.TryAdd(t[x].Name, t[q].Text + ".");
                if (t[i].Up == "FROM") break;
                a = Next(t, i);
            }
        for (int i = Next(t, Next(t, order)); i < t.Count && t[i].Text != ")"; i = Next(t, i))
            if (t[i].Kind == 'w' && Up(t, Prev(t, i)) is "BY" or "," && Up(t, Next(t, i)) != "." && qualified.TryGetValue(t[i].Name, out var q))
                t[i].Text = q + t[i].Text;
    }

    static bool Operand(Tok k) => k.Kind is 's' or 'n' || k.Text == ")" || (k.Kind == 'w' && k.Up is not
        ("LIKE" or "AND" or "OR" or "NOT" or "WHEN" or "THEN" or "ELSE" or "SELECT" or "WHERE" or "ON" or "IN" or "IS" or "BY" or "AS" or "SET" or "VALUES" or "HAVING" or "RETURN"));

    // Whether the operand left or right of a + is a string: a literal, a string parameter, a text column, CAST(.. AS n/varchar..).
    static bool IsText(List<Tok> t, int i, bool left, ICollection<string> textParams)
    {
        var k = t[i];
        if (k.Kind == 's') return true;
        if (left && k.Text == ")") { int o = MatchBack(t, i); return Up(t, Prev(t, o)) == "CAST" && CastText(t, o, i); }
        if (k.Kind != 'w') return false;
        if (k.Text.StartsWith('@')) return textParams.Contains(k.Text);
        if (!left && k.Up == "CAST") { int o = Next(t, i); return CastText(t, o, Match(t, o)); }
        if (!left) while (Up(t, Next(t, i)) == ".") i = Next(t, Next(t, i));
        return i < t.Count && Columns.TryGetValue(t[i].Name, out var type) && IsTextType(type);
    }

    static bool CastText(List<Tok> t, int open, int close)
    {
        int a = close;
        while (a > open && t[a].Up != "AS") a--;
        return IsTextType(Up(t, Next(t, a)));
    }

    public static bool IsTextType(string type) => type != null && type.Contains("char", StringComparison.OrdinalIgnoreCase) || type.Contains("text", StringComparison.OrdinalIgnoreCase);

    // CREATE TABLE: identity -> INTEGER PRIMARY KEY AUTOINCREMENT, [X] AS (expr) -> generated int column, text columns COLLATE NOCASE.
    static void CreateTable(List<Tok> t)
    {
        int open = t.FindIndex(k => k.Text == "("), close = Match(t, open);
        var parts = new List<(int A, int B)>(); // tokens [A, B) of each column or constraint; B is the comma or closing parenthesis
        for (int i = open + 1, a = i, d = 0; i <= close; i++)
            if (t[i].Text == "(") d++;
            else if (t[i].Text == ")" && d > 0) d--;
            else if (d == 0 && (t[i].Text == "," || i == close)) { parts.Add((a, i)); a = i + 1; }
        List<Tok> Part((int A, int B) p) => t.GetRange(p.A, p.B - p.A);
        string identity = parts.Where(p => Part(p).Any(k => k.Up == "IDENTITY")).Select(p => t[Next(t, p.A - 1)].Up).FirstOrDefault();
        foreach (var p in parts)
        {
            var r = Part(p);
            int f = Next(t, p.A - 1), ty = Next(t, f), last = Prev(t, p.B);
            if (t[f].Up is "CONSTRAINT" or "PRIMARY" or "FOREIGN" or "UNIQUE" or "CHECK")
            {
                r.Where(k => k.Up is "CLUSTERED" or "NONCLUSTERED").ToList().ForEach(Blank);
                var keyCols = r.SkipWhile(k => k.Up != "KEY").Where(k => k.Kind == 'w' && k.Up is not ("KEY" or "ASC" or "DESC")).ToList();
                if (r.Any(k => k.Up == "PRIMARY") && keyCols.Count == 1 && keyCols[0].Up == identity)
                {
                    r.ForEach(Blank);
                    Blank(t[p.B].Text == "," ? t[p.B] : t[p.A - 1]);
                }
            }
            else if (t[ty].Up == "AS") { t[ty].Text = "int GENERATED ALWAYS AS"; t[last].After += " VIRTUAL"; }
            else if (t[f].Up == identity)
            {
                t[ty].Text = "INTEGER";
                for (int x = p.A; x < p.B; x++)
                    if (t[x].Up == "IDENTITY") { int o = Next(t, x), e = Match(t, o); for (int y = o; y <= e; y++) Blank(t[y]); Blank(t[x]); }
                    else if (t[x].Up is "PRIMARY" or "KEY" or "CLUSTERED") Blank(t[x]);
                t[last].After += " PRIMARY KEY AUTOINCREMENT";
            }
            else if (IsTextType(t[ty].Up))
                t[Up(t, Next(t, ty)) == "(" ? Match(t, Next(t, ty)) : ty].After += " COLLATE NOCASE";
        }
    }

    // For the columns of the first top-level SELECT, a type where SQLite has none: that of a leading CAST(.. AS type)
    // (also after THEN in a CASE), or of SUM/MIN/MAX(column) as SQL Server types them; else null.
    public static List<string> Types(string sql)
    {
        var t = Tokenize(sql);
        var res = new List<string>();
        int s = 0;
        for (int d = 0; s < t.Count && !(d == 0 && t[s].Up == "SELECT"); s++)
            d += t[s].Text == "(" ? 1 : t[s].Text == ")" ? -1 : 0;
        int a = Next(t, s);
        if (Up(t, a) is "DISTINCT" or "ALL") a = Next(t, a);
        for (int i = a, d = 0; i <= t.Count; i++)
        {
            if (i < t.Count && t[i].Text == "(") d++;
            else if (i < t.Count && t[i].Text == ")") d--;
            else if (i == t.Count || (d == 0 && t[i].Up is "," or "FROM" or ";"))
            {
                int f = Next(t, a - 1);
                if (Up(t, f) == "CASE") { while (f < i && t[f].Up != "THEN") f++; f = Next(t, f); }
                string type = null;
                if (Up(t, f) == "CAST")
                {
                    int e = Match(t, Next(t, f)), x = e;
                    while (x > f && t[x].Up != "AS") x--;
                    type = string.Concat(t.Skip(x + 1).Take(e - x - 1).Select(k => k.Text));
                }
                else if (Up(t, f) is "SUM" or "MIN" or "MAX" && Up(t, Next(t, f)) == "(")
                {
                    int o = Next(t, f), e = Match(t, o);
                    if (t.GetRange(o + 1, e - o - 1).All(k => k.Kind is 'w' or ' ' || k.Text == ".") && Columns.TryGetValue(t[Prev(t, e)].Name, out type) && type != null && Up(t, f) == "SUM")
                        type = Regex.Replace(type, @"^(decimal|numeric)\(\d+", "decimal(38", RegexOptions.IgnoreCase);
                }
                res.Add(type);
                if (i == t.Count || t[i].Up != ",") break;
                a = i + 1;
            }
        }
        return res;
    }
}
