// Stand-in EF6 provider for PostgreSQL: rewrites the T-SQL that SqlProviderServices makes into PostgreSQL,
// only as far as the services' queries need (see DESIGN.md, "The EF provider stand-in").
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace NpgsqlEntityStandIn
{
    static class SqlRewriter
    {
        static readonly Regex Tokens = new Regex(@"(?<n>\bN)?(?<s>'(?:[^']|'')*')|\[(?<id>[^\]]*)\]|\bAS (?<cast>bit|tinyint|datetime2?|nvarchar\(max\)|uniqueidentifier)\)|\b(?<like>LIKE)\b|\bDATEPART \((?<part>\w+),", RegexOptions.IgnoreCase);
        static readonly Dictionary<string, string> Casts = new Dictionary<string, string> { ["bit"] = "boolean", ["tinyint"] = "smallint", ["datetime"] = "timestamp", ["datetime2"] = "timestamp", ["nvarchar(max)"] = "text", ["uniqueidentifier"] = "uuid" };
        static readonly Regex Identity = new Regex(@"\s*SELECT (?<cols>[^\r\n]*)\s+FROM [^\r\n]*\s+WHERE @@ROWCOUNT > 0 AND .*", RegexOptions.Singleline);
        static readonly Regex Verb = new Regex(@"^(?<v>INSERT|DELETE) (?="")", RegexOptions.Multiline);
        static readonly Regex Top = new Regex(@"\bTOP \((?<n>[^)]*)\) ");
        static readonly Regex Apply = new Regex(@"\b(?<k>OUTER|CROSS) APPLY\s+");
        static readonly Regex Literal = new Regex(@"\bconvert\((?<t>datetime2?|time), (?<s>'[^']*'), 121\)", RegexOptions.IgnoreCase);
        static readonly Regex Alias = new Regex(@"\G\)\s*AS ""[^""]*""");

        public static string Rewrite(string sql)
        {
            sql = Literal.Replace(sql, m => "CAST(" + m.Groups["s"].Value + (m.Groups["t"].Value == "time" ? " AS time)" : " AS timestamp)"));
            sql = Tokens.Replace(sql, m => m.Groups["s"].Success ? m.Groups["s"].Value : m.Groups["id"].Success ? "\"" + m.Groups["id"].Value + "\""
                : m.Groups["cast"].Success ? "AS " + Casts[m.Groups["cast"].Value.ToLowerInvariant()] + ")" : m.Groups["like"].Success ? "ILIKE" : "DATEPART ('" + m.Groups["part"].Value + "',");
            sql = Identity.Replace(sql, " RETURNING ${cols}");
            sql = Verb.Replace(sql, m => m.Value + (m.Groups["v"].Value == "INSERT" ? "INTO " : "FROM "));
            for (Match m; (m = Top.Match(sql)).Success;)
            {
                var end = LevelEnd(sql, m.Index);
                sql = sql.Substring(0, m.Index) + sql.Substring(m.Index + m.Length, end - m.Index - m.Length) + " LIMIT " + m.Groups["n"].Value + sql.Substring(end);
            }
            for (Match m; (m = Apply.Match(sql)).Success;)
            {
                var alias = Alias.Match(sql, LevelEnd(sql, m.Index + m.Length + 1));
                var outer = m.Groups["k"].Value == "OUTER";
                if (outer) sql = sql.Insert(alias.Index + alias.Length, " ON TRUE");
                sql = sql.Substring(0, m.Index) + (outer ? "LEFT JOIN LATERAL " : "CROSS JOIN LATERAL ") + sql.Substring(m.Index + m.Length);
            }
            return sql;
        }

        /// <summary>Index of the ')' closing the parenthesis level that holds start, or the text's end.</summary>
        static int LevelEnd(string sql, int start)
        {
            for (int i = start, depth = 0; i < sql.Length; i++)
                if (sql[i] == '\'') i = sql.IndexOf('\'', i + 1);
                else if (sql[i] == '(') depth++;
                else if (sql[i] == ')' && --depth < 0) return i;
            return sql.Length;
        }
    }
}
