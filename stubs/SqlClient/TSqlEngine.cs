/*
 * Stand-in for SQL Server (stubs/): runs T-SQL batches on SQLite. ScriptDom parses each batch;
 * DECLARE, SET, SELECT @v=, IF/ELSE, BEGIN/END, WHILE and RETURN run here, and every other
 * statement is rewritten by TSqlRenderer and handed to SQLite. Stored procedures are kept as their
 * CREATE PROCEDURE text in the table __procedures and run the same way. Results come back in the
 * .NET types that SQL Server gives for the columns' declared types. CREATE SYNONYM names are kept in
 * the table __synonyms. A date or number column gets triggers that convert text written to it.
 * An UPDATE that sets an identity column is refused, as SQL Server refuses it.
 */
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Microsoft.Data.Sqlite;
using Microsoft.SqlServer.TransactSql.ScriptDom;

namespace System.Data.SqlClient
{
    public class TSqlEngine
    {
        internal class Result
        {
            public List<DataTable> Tables = new List<DataTable>();
            public int RowsAffected = -1;
        }

        private class Variable
        {
            public string Type;
            public object Value = DBNull.Value;
        }

        private class ReturnSignal : Exception { }

        private readonly SqlConnection _connection;
        private readonly Dictionary<string, Variable> _vars = new Dictionary<string, Variable>(StringComparer.OrdinalIgnoreCase);
        private readonly Result _result = new Result();
        private object _returnValue = 0;
        private Dictionary<string, string> _synonyms;

        internal TSqlEngine(SqlConnection connection)
        {
            _connection = connection;
        }

        /// <summary>
        /// Makes a new, empty database for a connection string and runs a T-SQL script in it, in one
        /// transaction, its batches split at lines that say GO.
        /// </summary>
        public static void CreateDatabase(string connectionString, string scriptPath)
        {
            string file = SqlConnection.FileOf(connectionString);
            SqliteConnection.ClearAllPools();
            foreach (string f in new[] { file, file + "-wal", file + "-shm" })
                if (File.Exists(f)) File.Delete(f);
            using (var db = new SqliteConnection("Data Source=" + file))
            {
                db.Open();
                using (var cmd = db.CreateCommand())
                {
                    cmd.CommandText = "PRAGMA journal_mode=WAL; create table __procedures(name text primary key collate nocase, definition text); "
                        + "create table __synonyms(name text primary key collate nocase, target text)";
                    cmd.ExecuteNonQuery();
                }
            }
            using (var con = new SqlConnection(connectionString))
            {
                con.Open();
                var script = con.BeginTransaction();
                foreach (string batch in Regex.Split(File.ReadAllText(scriptPath), @"^\s*GO\s*$", RegexOptions.Multiline | RegexOptions.IgnoreCase))
                    if (batch.Trim().Length > 0)
                        new SqlCommand(batch, con).ExecuteNonQuery();
                script.Commit();
            }
        }

        internal static void Register(SqliteConnection db)
        {
            TSqlFunctions.Register(db);
        }

        internal Result Execute(string text, CommandType type, SqlParameterCollection parameters)
        {
            if (type == CommandType.StoredProcedure)
            {
                var proc = Procedure(text);
                foreach (var p in proc.Parameters)
                {
                    var given = parameters.Items.FirstOrDefault(x => Same(x.ParameterName, p.VariableName.Value) && x.Direction != ParameterDirection.ReturnValue);
                    object value;
                    // An OUTPUT parameter that has no default and gets no value starts as null
                    // here. SQL Server refuses the call, as it does for any other missing
                    // parameter.
                    if (given != null) value = ToDb(given);
                    else if (p.Value != null) value = Eval(p.Value);
                    else if (p.Modifier == ParameterModifier.Output) value = DBNull.Value;
                    else throw new SqlException("Procedure or function '" + text + "' expects parameter '" + p.VariableName.Value + "', which was not supplied.");
                    Declare(p.VariableName.Value, TypeName(p.DataType), value);
                }
                try { Run(proc.StatementList.Statements); }
                catch (ReturnSignal) { }
                foreach (var given in parameters.Items)
                {
                    if (given.Direction == ParameterDirection.ReturnValue)
                        given.Value = _returnValue;
                    else if (given.Direction != ParameterDirection.Input && _vars.TryGetValue(given.ParameterName, out Variable v))
                        given.Value = TSqlFunctions.FromDb(v.Value, v.Type);
                }
            }
            else
            {
                foreach (var p in parameters.Items)
                {
                    if (_vars.ContainsKey(p.ParameterName.StartsWith("@") ? p.ParameterName : "@" + p.ParameterName))
                        throw new SqlException("The variable name '" + p.ParameterName + "' has already been declared. Variable names must be unique within a query batch or stored procedure.");
                    Declare(p.ParameterName, null, ToDb(p));
                }
                try { Run(Parse(text).Batches.SelectMany(b => b.Statements).ToList()); }
                catch (ReturnSignal) { }
            }
            return _result;
        }

        internal List<SqlParameter> ProcedureParameters(string name)
        {
            // Unlike SqlCommandBuilder.DeriveParameters, this list has no @RETURN_VALUE entry and
            // types every parameter as Variant rather than its declared type.
            return Procedure(name).Parameters.Select(p => new SqlParameter(p.VariableName.Value, SqlDbType.Variant)
            {
                Direction = p.Modifier == ParameterModifier.Output ? ParameterDirection.InputOutput : ParameterDirection.Input
            }).ToList();
        }

        /// <summary>The names that CREATE SYNONYM gave to tables, with the tables they stand for.</summary>
        private Dictionary<string, string> Synonyms
        {
            get
            {
                return _synonyms ?? (_synonyms = Query("select name, target from __synonyms", new Dictionary<string, object>()).Rows.Cast<DataRow>()
                    .ToDictionary(r => (string)r[0], r => (string)r[1], StringComparer.OrdinalIgnoreCase));
            }
        }

        private static bool Same(string a, string b)
        {
            return string.Equals(a.TrimStart('@'), b.TrimStart('@'), StringComparison.OrdinalIgnoreCase);
        }

        private static TSqlScript Parse(string text)
        {
            // Quoted identifiers are off, so text in double quotes parses as a string literal.
            // SqlClient sessions start with QUOTED_IDENTIFIER ON, where such text names a column
            // or table.
            var fragment = new TSql160Parser(false).Parse(new StringReader(text), out IList<ParseError> errors);
            if (errors.Count > 0)
                throw new SqlException(string.Join("; ", errors.Select(e => "Line " + e.Line + ": " + e.Message)));
            return (TSqlScript)fragment;
        }

        private ProcedureStatementBody Procedure(string name)
        {
            // Only the last part of the name counts, so dbo.p and other.p find the same procedure.
            // In SQL Server the schema tells them apart.
            name = name.Split('.').Last().Trim('[', ']');
            var found = Query("select definition from __procedures where name=@n", new Dictionary<string, object> { { "@n", name } });
            if (found.Rows.Count == 0) throw new SqlException("Could not find stored procedure '" + name + "'.");
            return Parse((string)found.Rows[0][0]).Batches[0].Statements.OfType<ProcedureStatementBody>().First();
        }

        private void Declare(string name, string type, object value)
        {
            if (!name.StartsWith("@")) name = "@" + name;
            _vars[name] = new Variable { Type = type, Value = type == null ? value : TSqlFunctions.Convert(type, value, null) };
        }

        private void Assign(string name, object value)
        {
            if (!_vars.TryGetValue(name, out Variable v)) throw new SqlException("Must declare the scalar variable \"" + name + "\".");
            v.Value = v.Type == null ? value : TSqlFunctions.Convert(v.Type, value, null);
        }

        private static string TypeName(DataTypeReference type)
        {
            var sql = type as SqlDataTypeReference;
            return sql == null ? "sql_variant" : sql.SqlDataTypeOption.ToString().ToLowerInvariant()
                + (sql.Parameters.Count > 0 ? "(" + string.Join(",", sql.Parameters.Select(p => p.Value)) + ")" : "");
        }

        private void Run(IEnumerable<TSqlStatement> statements)
        {
            foreach (var st in statements) Run(st);
        }

        private void Run(TSqlStatement st)
        {
            switch (st)
            {
                // SET options such as NOCOUNT or ANSI_NULLS are accepted and have no effect. In
                // SQL Server they change later statements; with NOCOUNT ON, for instance,
                // ExecuteNonQuery returns -1.
                case PredicateSetStatement _:
                case SetOnOffStatement _:
                    return;
                case DeclareVariableStatement d:
                    foreach (var e in d.Declarations)
                        Declare(e.VariableName.Value, TypeName(e.DataType), e.Value == null ? DBNull.Value : Eval(e.Value));
                    return;
                case SetVariableStatement s:
                    Assign(s.Variable.Name, Eval(s.Expression));
                    return;
                case IfStatement i:
                    if (Test(i.Predicate)) Run(i.ThenStatement);
                    else if (i.ElseStatement != null) Run(i.ElseStatement);
                    return;
                case BeginEndBlockStatement b:
                    Run(b.StatementList.Statements);
                    return;
                case WhileStatement w:
                    while (Test(w.Predicate)) Run(w.Statement);
                    return;
                case ReturnStatement r:
                    if (r.Expression != null) _returnValue = TSqlFunctions.FromDb(Eval(r.Expression), "int");
                    throw new ReturnSignal();
                case ProcedureStatementBody p:
                    string name = p.ProcedureReference.Name.BaseIdentifier.Value;
                    string text = st.ScriptTokenStream.Skip(st.FirstTokenIndex).Take(st.LastTokenIndex - st.FirstTokenIndex + 1).Aggregate("", (a, t) => a + t.Text);
                    // Because of insert or replace, a second CREATE PROCEDURE with the same name
                    // overwrites the first. SQL Server fails because the object already exists.
                    Query("insert or replace into __procedures(name, definition) values(@n, @d)", new Dictionary<string, object> { { "@n", name }, { "@d", text } });
                    return;
                case CreateSynonymStatement syn:
                    Query("insert into __synonyms(name, target) values(@n, @t)", new Dictionary<string, object> { { "@n", syn.Name.BaseIdentifier.Value }, { "@t", syn.ForName.BaseIdentifier.Value } });
                    _synonyms = null;
                    return;
                case SelectStatement sel when sel.QueryExpression is QuerySpecification q && q.SelectElements.All(e => e is SelectSetVariable):
                    var rows = Query(TSqlRenderer.Render(Synonyms, st, out var used), Bind(used));
                    if (rows.Rows.Count > 0)
                        for (int c = 0; c < q.SelectElements.Count; c++)
                            Assign(((SelectSetVariable)q.SelectElements[c]).Variable.Name, rows.Rows[rows.Rows.Count - 1][c]);
                    return;
                default:
                    string sql = TSqlRenderer.Render(Synonyms, st, out var names);
                    if (st is InsertStatement ins && ins.InsertSpecification.Columns.Count == 0 && ins.InsertSpecification.Target is NamedTableReference target)
                        sql = new Regex(@"\bvalues\b", RegexOptions.IgnoreCase).Replace(sql, "(" + string.Join(",", Columns(Table(target.SchemaObject.BaseIdentifier.Value))) + ") values", 1);
                    if (st is UpdateStatement upd && upd.UpdateSpecification.Target is NamedTableReference ut)
                    {
                        string identity = Identity(Table(ut.SchemaObject.BaseIdentifier.Value));
                        foreach (var set in upd.UpdateSpecification.SetClauses.OfType<AssignmentSetClause>().Where(a => a.Column != null))
                        {
                            string c = set.Column.MultiPartIdentifier.Identifiers.Last().Value;
                            if (string.Equals(c, identity, StringComparison.OrdinalIgnoreCase))
                                throw new SqlException("Cannot update identity column '" + c + "'.");
                        }
                    }
                    var table = Query(sql, Bind(names), out int changed);
                    if (st is CreateTableStatement create)
                        TypedColumns(create);
                    if (st is InsertStatement || st is UpdateStatement || st is DeleteStatement)
                        _result.RowsAffected = Math.Max(_result.RowsAffected, 0) + changed;
                    else if (table.Columns.Count > 0)
                        _result.Tables.Add(Typed(table));
                    return;
            }
        }

        /// <summary>
        /// Makes text written to a date, int, money or decimal column a value of that type, as T-SQL
        /// converts it on insert and update: a trigger for each such column, which leaves text
        /// already in the stored date form.
        /// </summary>
        private void TypedColumns(CreateTableStatement create)
        {
            string t = create.SchemaObjectName.BaseIdentifier.Value;
            foreach (var col in create.Definition.ColumnDefinitions)
            {
                string type = TypeName(col.DataType), c = col.ColumnIdentifier.Value;
                // Only types that map to DateTime, int or decimal get converting triggers. Columns
                // of bigint, float, real or bit get none.
                if (!new[] { typeof(DateTime), typeof(int), typeof(decimal) }.Contains(TSqlFunctions.ClrType(type))) continue;
                foreach (string on in new[] { "insert", "update of [" + c + "]" })
                    Query("create trigger [__" + t + "_" + c + "_" + on.Split(' ')[0] + "] after " + on + " on [" + t + "] when typeof(new.[" + c + "]) = 'text' and new.[" + c + "] not glob '[0-9][0-9][0-9][0-9]-[0-9][0-9]-[0-9][0-9] [0-9][0-9]:[0-9][0-9]:[0-9][0-9].[0-9][0-9][0-9]' "
                        + "begin update [" + t + "] set [" + c + "] = tsql_convert('" + type + "', new.[" + c + "], null) where rowid = new.rowid; end", new Dictionary<string, object>());
            }
        }

        /// <summary>The table a name stands for: the target of a synonym, or the name itself.</summary>
        private string Table(string name)
        {
            return Synonyms.TryGetValue(name, out string real) ? real : name;
        }

        /// <summary>The table's identity column, the INTEGER primary key it was made as, or null.</summary>
        private string Identity(string table)
        {
            var info = Query("select name from pragma_table_info(@t) where pk = 1 and type = 'INTEGER'", new Dictionary<string, object> { { "@t", table } });
            return info.Rows.Count > 0 ? (string)info.Rows[0][0] : null;
        }

        /// <summary>A table's columns but its identity, which a T-SQL insert without a column list skips.</summary>
        private IEnumerable<string> Columns(string table)
        {
            string identity = Identity(table);
            var info = Query("select name from pragma_table_info(@t)", new Dictionary<string, object> { { "@t", table } });
            return info.Rows.Cast<DataRow>().Select(r => (string)r[0]).Where(n => n != identity).Select(n => "[" + n + "]");
        }

        private Dictionary<string, object> Bind(IEnumerable<string> names)
        {
            var bound = new Dictionary<string, object>();
            foreach (string n in names)
            {
                if (!_vars.TryGetValue(n, out Variable v)) throw new SqlException("Must declare the scalar variable \"" + n + "\".");
                bound[n.StartsWith("@@") ? "$" + n.Substring(2) : n] = v.Value;
            }
            return bound;
        }

        private object Eval(ScalarExpression e)
        {
            string sql = "select " + TSqlRenderer.Render(Synonyms, e, out var names);
            var t = Query(sql, Bind(names));
            return t.Rows.Count == 0 ? DBNull.Value : t.Rows[0][0];
        }

        private bool Test(BooleanExpression e)
        {
            string sql = "select case when " + TSqlRenderer.Render(Synonyms, e, out var names) + " then 1 else 0 end";
            return Convert.ToInt64(Query(sql, Bind(names)).Rows[0][0]) == 1;
        }

        private DataTable Query(string sql, Dictionary<string, object> parameters)
        {
            return Query(sql, parameters, out _);
        }

        /// <summary>Runs one SQLite statement; the table holds raw SQLite values and, in each
        /// column's Caption, the column's declared type.</summary>
        private DataTable Query(string sql, Dictionary<string, object> parameters, out int changed)
        {
            using (var cmd = _connection.Inner.CreateCommand())
            {
                cmd.CommandText = sql;
                cmd.Transaction = _connection.CurrentTransaction?.Inner;
                foreach (var p in parameters) cmd.Parameters.AddWithValue(p.Key, p.Value ?? DBNull.Value);
                var table = new DataTable();
                try
                {
                    using (var reader = cmd.ExecuteReader())
                    {
                        for (int i = 0; i < reader.FieldCount; i++)
                        {
                            // SQL Server returns duplicate column names unchanged. Here a second x
                            // becomes x1 and a third becomes x11.
                            string name = reader.GetName(i);
                            while (table.Columns.Contains(name)) name += "1";
                            table.Columns.Add(name, typeof(object));
                        }
                        var declared = new string[reader.FieldCount];
                        while (reader.Read())
                        {
                            var values = new object[reader.FieldCount];
                            for (int i = 0; i < values.Length; i++)
                            {
                                values[i] = reader.GetValue(i);
                                if (declared[i] == null && !reader.IsDBNull(i)) declared[i] = reader.GetDataTypeName(i);
                            }
                            table.Rows.Add(values);
                        }
                        for (int i = 0; i < declared.Length; i++) table.Columns[i].Caption = declared[i] ?? "";
                        changed = reader.RecordsAffected;
                    }
                }
                catch (SqliteException ex)
                {
                    // Errors carry SQLite's message with the failing SQL appended, not SQL
                    // Server's message or error number.
                    throw new SqlException(ex.Message + " [" + sql + "]", ex);
                }
                return table;
            }
        }

        /// <summary>Gives each column the .NET type of its declared type, as SQL Server would.</summary>
        private static DataTable Typed(DataTable raw)
        {
            var table = new DataTable();
            foreach (DataColumn c in raw.Columns)
            {
                var values = raw.Rows.Cast<DataRow>().Select(r => r[c]).Where(v => v != DBNull.Value).ToList();
                string type = c.Caption;
                // A column with no declared type is typed from its values, not from its expression
                // as in SQL Server. For example, 5 and 3000000000 give bigint, 5 and 2.5 give
                // decimal, and a column that is all null gives nvarchar.
                if (type == "INTEGER" || type == "REAL" || type == "TEXT" || type == "BLOB" || type == "")
                    type = values.Count == 0 ? "nvarchar"
                        : values.All(v => v is long) ? (values.All(v => (long)v >= int.MinValue && (long)v <= int.MaxValue) ? "int" : "bigint")
                        : values.All(v => v is long || v is double) ? "decimal"
                        : values.All(v => v is byte[]) ? "varbinary" : "nvarchar";
                table.Columns.Add(c.ColumnName, TSqlFunctions.ClrType(type)).Caption = type;
            }
            foreach (DataRow r in raw.Rows)
                table.Rows.Add(raw.Columns.Cast<DataColumn>().Select(c => TSqlFunctions.FromDb(r[c], table.Columns[c.Ordinal].Caption)).ToArray());
            return table;
        }

        /// <summary>A parameter's value as SQLite stores it, converted to the parameter's type as the
        /// client converts it; text longer than a char parameter's Size is cut to that size.</summary>
        private static object ToDb(SqlParameter p)
        {
            object value = p.Value;
            SqlDbType type = p.SqlDbType;
            if (value is string s && type != SqlDbType.Variant)
            {
                switch (type)
                {
                    case SqlDbType.VarChar: case SqlDbType.NVarChar: case SqlDbType.Char: case SqlDbType.NChar:
                        return p.Size > 0 && s.Length > p.Size ? s.Substring(0, p.Size) : s;
                    case SqlDbType.Int: case SqlDbType.BigInt: case SqlDbType.SmallInt: case SqlDbType.TinyInt:
                    case SqlDbType.Decimal: case SqlDbType.Money: case SqlDbType.Float: case SqlDbType.Real:
                    case SqlDbType.Bit: case SqlDbType.DateTime: case SqlDbType.Date: case SqlDbType.SmallDateTime:
                        return TSqlFunctions.Convert(type.ToString().ToLowerInvariant(), s, null);
                }
            }
            return TSqlFunctions.ToDb(value);
        }
    }
}
