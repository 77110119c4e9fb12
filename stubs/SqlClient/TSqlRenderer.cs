/*
 * Stand-in for SQL Server (stubs/): writes one parsed T-SQL statement or expression as SQLite
 * SQL. The statement's own tokens are copied, but for the forms SQLite lacks, each rewritten from
 * its parsed node: TOP, +, CONVERT/CAST, date functions, LEFT/RIGHT, ISNULL, LEN, CHARINDEX,
 * @@IDENTITY, N'' literals, comparisons of text with dates, money and decimal columns, dbo.,
 * INSERT without INTO, DELETE without FROM, identity columns, SELECT @v = x (as select x) and
 * UPDATE alias SET ... FROM a join. A name that CREATE SYNONYM gave is written as the name it
 * stands for, wherever it appears.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Microsoft.SqlServer.TransactSql.ScriptDom;

namespace System.Data.SqlClient
{
    internal class TSqlRenderer : TSqlFragmentVisitor
    {
        private const string Now = "strftime('%Y-%m-%d %H:%M:%f','now','localtime')";
        private readonly Dictionary<int, List<TSqlFragment>> _starts = new Dictionary<int, List<TSqlFragment>>();
        private readonly HashSet<string> _variables = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        private IList<TSqlParserToken> _tokens;
        private IDictionary<string, string> _synonyms;

        /// <summary>The SQLite text of a fragment, with the variables it uses.</summary>
        internal static string Render(IDictionary<string, string> synonyms, TSqlFragment fragment, out IEnumerable<string> variables)
        {
            var r = new TSqlRenderer { _tokens = fragment.ScriptTokenStream, _synonyms = synonyms };
            fragment.Accept(r);
            string text = r.Range(fragment.FirstTokenIndex, fragment.LastTokenIndex, null);
            variables = r._variables;
            return text;
        }

        public override void Visit(TSqlFragment node)
        {
            if (!Rewritten(node)) return;
            if (!_starts.TryGetValue(node.FirstTokenIndex, out var list)) _starts[node.FirstTokenIndex] = list = new List<TSqlFragment>();
            list.Add(node);
        }

        private bool Rewritten(TSqlFragment node)
        {
            switch (node)
            {
                case BinaryExpression b: return b.BinaryExpressionType == BinaryExpressionType.Add;
                case FunctionCall f:
                    switch (f.FunctionName.Value.ToLowerInvariant())
                    {
                        case "getdate": case "sysdatetime": case "isnull": case "len": case "dateadd": case "datediff":
                        case "datepart": case "day": case "month": case "year": case "charindex": case "substring":
                        case "scope_identity":
                            return true;
                    }
                    return false;
                case LeftFunctionCall _: case RightFunctionCall _: case ConvertCall _: case CastCall _: case TryConvertCall _:
                case GlobalVariableExpression _: case SelectSetVariable _:
                    return true;
                case BooleanComparisonExpression c: return Loose(c.FirstExpression) || Loose(c.SecondExpression);
                case BooleanTernaryExpression t: return Loose(t.SecondExpression) || Loose(t.ThirdExpression);
                case QuerySpecification q: return q.TopRowFilter != null;
                case ColumnDefinition c: return c.IdentityOptions != null || Exact(c.DataType);
                case UpdateSpecification u: return u.FromClause != null;
                case AssignmentSetClause a: return a.Column != null && a.Column.MultiPartIdentifier.Count > 1;
                default: return false;
            }
        }

        /// <summary>
        /// Money and decimal columns, which SQLite would store as whole numbers where it can: declared
        /// "money float" they keep fractions, so that sums, divisions and their text come out as in
        /// T-SQL.
        /// </summary>
        private static bool Exact(DataTypeReference type)
        {
            switch ((type as SqlDataTypeReference)?.SqlDataTypeOption)
            {
                case SqlDataTypeOption.Money: case SqlDataTypeOption.SmallMoney: case SqlDataTypeOption.Decimal: case SqlDataTypeOption.Numeric:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>A value whose type the statement does not show: a text, a variable or a subquery.</summary>
        private static bool Loose(ScalarExpression e)
        {
            return e is StringLiteral || e is VariableReference || e is ScalarSubquery;
        }

        /// <summary>
        /// A value compared with a loose one, or a loose value, read as the type of the value it is
        /// compared with; a column as it is, which keeps its own type.
        /// </summary>
        private string Loose(ScalarExpression e, ScalarExpression other)
        {
            return e is ColumnReferenceExpression ? Of(e) : "tsql_as(" + Of(other) + ", " + Of(e) + ")";
        }

        private string Of(TSqlFragment f)
        {
            return f == null ? "null" : Range(f.FirstTokenIndex, f.LastTokenIndex, null);
        }

        /// <summary>Copies tokens first..last, putting the rewrite of a node in place of its tokens.</summary>
        private string Range(int first, int last, TSqlFragment except)
        {
            var sb = new StringBuilder();
            for (int i = first; i <= last; i++)
            {
                TSqlFragment node = null;
                if (_starts.TryGetValue(i, out var list))
                    node = list.Where(n => n != except && n.LastTokenIndex <= last).OrderByDescending(n => n.LastTokenIndex).FirstOrDefault();
                if (node != null)
                {
                    sb.Append(' ').Append(Rewrite(node)).Append(' ');
                    i = node.LastTokenIndex;
                    continue;
                }
                var t = _tokens[i];
                switch (t.TokenType)
                {
                    case TSqlTokenType.UnicodeStringLiteral:
                        sb.Append(t.Text.Substring(1));
                        break;
                    case TSqlTokenType.Variable:
                        _variables.Add(t.Text);
                        sb.Append(t.Text);
                        break;
                    case TSqlTokenType.Identifier when t.Text.Equals("dbo", StringComparison.OrdinalIgnoreCase) && Next(i, last) is int dot && _tokens[dot].TokenType == TSqlTokenType.Dot:
                        i = dot;
                        break;
                    case TSqlTokenType.Identifier or TSqlTokenType.QuotedIdentifier when _synonyms.TryGetValue(t.Text.Trim('[', ']', '"'), out string real):
                        sb.Append(real);
                        break;
                    case TSqlTokenType.Insert when Next(i, last) is int n && _tokens[n].TokenType != TSqlTokenType.Into:
                        sb.Append("insert into");
                        break;
                    case TSqlTokenType.Delete when Next(i, last) is int n && _tokens[n].TokenType != TSqlTokenType.From:
                        sb.Append("delete from");
                        break;
                    default:
                        sb.Append(t.Text);
                        break;
                }
            }
            return sb.ToString();
        }

        private int? Next(int i, int last)
        {
            for (int j = i + 1; j <= last; j++)
                if (_tokens[j].TokenType != TSqlTokenType.WhiteSpace && _tokens[j].TokenType != TSqlTokenType.SingleLineComment && _tokens[j].TokenType != TSqlTokenType.MultilineComment)
                    return j;
            return null;
        }

        private static string Quote(string s)
        {
            return "'" + s.Replace("'", "''") + "'";
        }

        private string Rewrite(TSqlFragment node)
        {
            switch (node)
            {
                case BinaryExpression b:
                    return "tsql_add(" + Of(b.FirstExpression) + ", " + Of(b.SecondExpression) + ")";
                case FunctionCall f:
                    var a = f.Parameters;
                    switch (f.FunctionName.Value.ToLowerInvariant())
                    {
                        case "getdate": case "sysdatetime": return Now;
                        case "isnull": return "ifnull(" + Of(a[0]) + ", " + Of(a[1]) + ")";
                        case "len": return "length(rtrim(" + Of(a[0]) + "))";
                        case "dateadd": return "tsql_dateadd(" + Quote(Of(a[0]).Trim()) + ", " + Of(a[1]) + ", " + Of(a[2]) + ")";
                        case "datediff": return "tsql_datediff(" + Quote(Of(a[0]).Trim()) + ", " + Of(a[1]) + ", " + Of(a[2]) + ")";
                        case "datepart": return "tsql_datepart(" + Quote(Of(a[0]).Trim()) + ", " + Of(a[1]) + ")";
                        // CHARINDEX's optional third argument, the start position, is dropped
                        // here, so the search always begins at the first character; SQL Server
                        // begins at the given position.
                        case "charindex": return "instr(" + Of(a[1]) + ", " + Of(a[0]) + ")";
                        case "substring": return "substr(" + Of(a[0]) + ", " + Of(a[1]) + ", " + Of(a[2]) + ")";
                        case "scope_identity": return "last_insert_rowid()";
                        default: return "tsql_datepart(" + Quote(f.FunctionName.Value) + ", " + Of(a[0]) + ")";
                    }
                case LeftFunctionCall l:
                    return "substr(" + Of(l.Parameters[0]) + ", 1, " + Of(l.Parameters[1]) + ")";
                case RightFunctionCall r:
                    return "substr(" + Of(r.Parameters[0]) + ", -(" + Of(r.Parameters[1]) + "))";
                case ConvertCall c:
                    return "tsql_convert(" + Quote(Type(c.DataType)) + ", " + Of(c.Parameter) + ", " + Of(c.Style) + ")";
                case TryConvertCall tc:
                    return "tsql_convert(" + Quote(Type(tc.DataType)) + ", " + Of(tc.Parameter) + ", " + Of(tc.Style) + ")";
                case CastCall cc:
                    return "tsql_convert(" + Quote(Type(cc.DataType)) + ", " + Of(cc.Parameter) + ", null)";
                case GlobalVariableExpression g:
                    switch (g.Name.ToLowerInvariant())
                    {
                        case "@@identity": return "last_insert_rowid()";
                        // @@ROWCOUNT becomes SQLite's changes(), which counts only rows changed by
                        // the last INSERT, UPDATE or DELETE; in SQL Server it also counts the rows
                        // a SELECT returned.
                        case "@@rowcount": return "changes()";
                        default: _variables.Add(g.Name); return "$" + g.Name.Substring(2); // a parameter named @@name
                    }
                case SelectSetVariable s:
                    return Of(s.Expression);
                case BooleanComparisonExpression c:
                    return Loose(c.FirstExpression, c.SecondExpression) + " " + Range(c.FirstExpression.LastTokenIndex + 1, c.SecondExpression.FirstTokenIndex - 1, c)
                        + " " + Loose(c.SecondExpression, c.FirstExpression);
                case BooleanTernaryExpression t:
                    return Range(t.FirstTokenIndex, t.SecondExpression.FirstTokenIndex - 1, t) + " " + Loose(t.SecondExpression, t.FirstExpression)
                        + " " + Range(t.SecondExpression.LastTokenIndex + 1, t.ThirdExpression.FirstTokenIndex - 1, t) + " " + Loose(t.ThirdExpression, t.FirstExpression);
                // Only the TOP count is kept: TOP n PERCENT gives n rows here and WITH TIES is
                // dropped, whereas SQL Server returns that share of the rows or adds the tied
                // rows.
                case QuerySpecification q:
                    return Range(q.FirstTokenIndex, q.TopRowFilter.FirstTokenIndex - 1, q)
                        + " " + Range(q.TopRowFilter.LastTokenIndex + 1, q.LastTokenIndex, q) + " limit " + Of(q.TopRowFilter.Expression);
                // The IDENTITY seed and increment are dropped, along with the column's written
                // type and other options. Numbering follows SQLite's AUTOINCREMENT, stepping by 1,
                // where SQL Server starts at the seed and steps by the increment.
                case ColumnDefinition col when col.IdentityOptions != null:
                    return col.ColumnIdentifier.Value + " INTEGER PRIMARY KEY AUTOINCREMENT";
                // Money and decimal columns are declared float here, a binary floating type, so
                // stored values are not exact; SQL Server keeps money and decimal values exactly
                // to a fixed number of decimal places.
                case ColumnDefinition col:
                    var name = ((SqlDataTypeReference)col.DataType).Name;
                    return Range(col.FirstTokenIndex, name.LastTokenIndex, col) + " float" + Range(name.LastTokenIndex + 1, col.LastTokenIndex, col);
                case AssignmentSetClause set:
                    return set.Column.MultiPartIdentifier.Identifiers.Last().Value + " " + Range(set.Column.LastTokenIndex + 1, set.LastTokenIndex, set);
                case UpdateSpecification u:
                    return UpdateFrom(u);
            }
            throw new NotSupportedException(node.GetType().Name);
        }

        private string Type(DataTypeReference type)
        {
            return Of(type).Trim();
        }

        /// <summary>
        /// UPDATE a SET ... FROM t a JOIN x ON c WHERE w becomes UPDATE t AS a SET ... FROM x WHERE
        /// (c) AND (w), the form SQLite takes.
        /// </summary>
        private string UpdateFrom(UpdateSpecification u)
        {
            string target = ((NamedTableReference)u.Target).SchemaObject.BaseIdentifier.Value;
            // Single throws when the FROM clause lists several tables separated by commas, a form
            // SQL Server accepts in UPDATE ... FROM.
            var from = u.FromClause.TableReferences.Single();
            var conditions = new List<string>();
            string rest = null;
            NamedTableReference table;
            if (from is QualifiedJoin j)
            {
                table = (NamedTableReference)j.FirstTableReference;
                rest = Of(j.SecondTableReference);
                conditions.Add("(" + Of(j.SearchCondition) + ")");
            }
            else table = (NamedTableReference)from;
            string alias = table.Alias?.Value ?? target;
            if (u.WhereClause != null) conditions.Add("(" + Of(u.WhereClause.SearchCondition) + ")");
            return "update " + table.SchemaObject.BaseIdentifier.Value + " as " + alias + " set "
                + string.Join(", ", u.SetClauses.Select(Of))
                + (rest == null ? "" : " from " + rest)
                + (conditions.Count == 0 ? "" : " where " + string.Join(" and ", conditions));
        }
    }
}
