/*
 * Stand-in for SQL Server (stubs/): System.Data.SqlClient's command, parameters, reader, adapter
 * and command builder, kept to the members the project calls. Every command's text is run by
 * TSqlEngine on the connection's SQLite database.
 */
using System.Collections;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;

namespace System.Data.SqlClient
{
    public class SqlCommand : DbCommand
    {
        private SqlConnection _connection;
        private readonly SqlParameterCollection _parameters = new SqlParameterCollection();

        public SqlCommand() { }

        public SqlCommand(string cmdText)
        {
            CommandText = cmdText;
        }

        public SqlCommand(string cmdText, SqlConnection connection)
        {
            CommandText = cmdText;
            _connection = connection;
        }

        public override string CommandText { get; set; }
        public override int CommandTimeout { get; set; } = 30;
        public override CommandType CommandType { get; set; } = CommandType.Text;
        public override bool DesignTimeVisible { get; set; }
        public override UpdateRowSource UpdatedRowSource { get; set; }

        public new SqlConnection Connection
        {
            get { return _connection; }
            set { _connection = value; }
        }

        protected override DbConnection DbConnection
        {
            get { return _connection; }
            set { _connection = (SqlConnection)value; }
        }

        public new SqlTransaction Transaction { get; set; }

        protected override DbTransaction DbTransaction
        {
            get { return Transaction; }
            set { Transaction = (SqlTransaction)value; }
        }

        public new SqlParameterCollection Parameters { get { return _parameters; } }
        protected override DbParameterCollection DbParameterCollection { get { return _parameters; } }

        private TSqlEngine.Result Run()
        {
            if (_connection == null || _connection.State != ConnectionState.Open)
                throw new InvalidOperationException("ExecuteReader requires an open and available Connection.");
            if (_connection.Reader != null && !_connection.Reader.IsClosed)
                throw new InvalidOperationException("There is already an open DataReader associated with this Connection which must be closed first.");
            return new TSqlEngine(_connection).Execute(CommandText, CommandType, _parameters);
        }

        public override int ExecuteNonQuery()
        {
            return Run().RowsAffected;
        }

        public override object ExecuteScalar()
        {
            var tables = Run().Tables;
            if (tables.Count == 0 || tables[0].Rows.Count == 0) return null;
            return tables[0].Rows[0][0];
        }

        public new SqlDataReader ExecuteReader()
        {
            var result = Run();
            return _connection.Reader = new SqlDataReader(result.Tables, result.RowsAffected);
        }

        /// <summary>
        /// In this stub behavior is ignored, so flags such as CommandBehavior.CloseConnection or
        /// SingleRow change nothing, unlike SqlClient, which honours them.
        /// </summary>
        protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior)
        {
            return ExecuteReader();
        }

        /// <summary>
        /// Cancel and Prepare do nothing here; in SqlClient, Cancel tries to stop the running
        /// command and Prepare creates a prepared version of it on the server.
        /// </summary>
        public override void Cancel() { }
        public override void Prepare() { }

        protected override DbParameter CreateDbParameter()
        {
            return new SqlParameter();
        }
    }

    public class SqlParameter : DbParameter
    {
        private object _value;

        public SqlParameter() { }

        public SqlParameter(string parameterName, SqlDbType dbType)
        {
            ParameterName = parameterName;
            SqlDbType = dbType;
        }

        public SqlParameter(string parameterName, SqlDbType dbType, int size) : this(parameterName, dbType)
        {
            Size = size;
        }

        /// <summary>
        /// This stub keeps SqlDbType at NVarChar whatever the value is, while SqlClient infers the
        /// type from the value, Int for an int.
        /// </summary>
        public SqlParameter(string parameterName, object value)
        {
            ParameterName = parameterName;
            _value = value;
        }

        public SqlDbType SqlDbType { get; set; } = SqlDbType.NVarChar;
        /// <summary>
        /// Here DbType is a separate field and ResetDbType does nothing; in SqlClient, setting
        /// DbType also sets SqlDbType, and the reverse.
        /// </summary>
        public override DbType DbType { get; set; }
        public override ParameterDirection Direction { get; set; } = ParameterDirection.Input;
        public override bool IsNullable { get; set; }
        public override string ParameterName { get; set; }
        public override int Size { get; set; }
        public override string SourceColumn { get; set; }
        public override bool SourceColumnNullMapping { get; set; }

        public override object Value
        {
            get { return _value; }
            set { _value = value; }
        }

        public override void ResetDbType() { }
    }

    public class SqlParameterCollection : DbParameterCollection
    {
        private readonly List<SqlParameter> _items = new List<SqlParameter>();

        /// <summary>
        /// In this stub Add takes any parameter; SqlClient throws for null and for a parameter
        /// already held by another SqlParameterCollection, so reusing one parameter across commands
        /// works only here.
        /// </summary>
        public SqlParameter Add(SqlParameter value)
        {
            _items.Add(value);
            return value;
        }

        public SqlParameter AddWithValue(string parameterName, object value)
        {
            return Add(new SqlParameter(parameterName, value));
        }

        public new SqlParameter this[int index]
        {
            get { return _items[index]; }
            set { _items[index] = value; }
        }

        /// <summary>
        /// A name not in the list makes IndexOf return -1 and so gives an
        /// ArgumentOutOfRangeException from List, where SqlClient throws IndexOutOfRangeException.
        /// </summary>
        public new SqlParameter this[string parameterName]
        {
            get { return _items[IndexOf(parameterName)]; }
            set { _items[IndexOf(parameterName)] = value; }
        }

        public override int Count { get { return _items.Count; } }
        public override object SyncRoot { get { return _items; } }
        public override int Add(object value) { _items.Add((SqlParameter)value); return _items.Count - 1; }
        public override void AddRange(Array values) { foreach (object v in values) Add(v); }
        public override void Clear() { _items.Clear(); }
        public override bool Contains(object value) { return _items.Contains(value as SqlParameter); }
        public override bool Contains(string value) { return IndexOf(value) >= 0; }
        public override void CopyTo(Array array, int index) { ((ICollection)_items).CopyTo(array, index); }
        public override IEnumerator GetEnumerator() { return _items.GetEnumerator(); }
        public override int IndexOf(object value) { return _items.IndexOf(value as SqlParameter); }
        public override int IndexOf(string parameterName)
        {
            return _items.FindIndex(p => string.Equals(p.ParameterName, parameterName, StringComparison.OrdinalIgnoreCase));
        }
        public override void Insert(int index, object value) { _items.Insert(index, (SqlParameter)value); }
        public override void Remove(object value) { _items.Remove(value as SqlParameter); }
        public override void RemoveAt(int index) { _items.RemoveAt(index); }
        public override void RemoveAt(string parameterName) { _items.RemoveAt(IndexOf(parameterName)); }
        protected override DbParameter GetParameter(int index) { return _items[index]; }
        protected override DbParameter GetParameter(string parameterName) { return this[parameterName]; }
        protected override void SetParameter(int index, DbParameter value) { _items[index] = (SqlParameter)value; }
        protected override void SetParameter(string parameterName, DbParameter value) { this[parameterName] = (SqlParameter)value; }
        internal IEnumerable<SqlParameter> Items { get { return _items; } }
    }

    /// <summary>Reads the result sets of a command, all of them read in full when it ran.</summary>
    public class SqlDataReader : DbDataReader
    {
        private readonly DataTableReader _inner;
        private readonly int _recordsAffected;

        internal SqlDataReader(List<DataTable> tables, int recordsAffected)
        {
            if (tables.Count == 0) tables.Add(new DataTable());
            _inner = new DataTableReader(tables.ToArray());
            _recordsAffected = recordsAffected;
        }

        public override object this[int ordinal] { get { return _inner[ordinal]; } }
        public override object this[string name] { get { return _inner[name]; } }
        public override int Depth { get { return 0; } }
        public override int FieldCount { get { return _inner.FieldCount; } }
        public override bool HasRows { get { return _inner.HasRows; } }
        public override bool IsClosed { get { return _inner.IsClosed; } }
        public override int RecordsAffected { get { return _recordsAffected; } }
        public override bool GetBoolean(int ordinal) { return _inner.GetBoolean(ordinal); }
        public override byte GetByte(int ordinal) { return _inner.GetByte(ordinal); }
        public override long GetBytes(int ordinal, long dataOffset, byte[] buffer, int bufferOffset, int length) { return _inner.GetBytes(ordinal, dataOffset, buffer, bufferOffset, length); }
        public override char GetChar(int ordinal) { return _inner.GetChar(ordinal); }
        public override long GetChars(int ordinal, long dataOffset, char[] buffer, int bufferOffset, int length) { return _inner.GetChars(ordinal, dataOffset, buffer, bufferOffset, length); }
        public override string GetDataTypeName(int ordinal) { return _inner.GetDataTypeName(ordinal); }
        public override DateTime GetDateTime(int ordinal) { return _inner.GetDateTime(ordinal); }
        public override decimal GetDecimal(int ordinal) { return _inner.GetDecimal(ordinal); }
        public override double GetDouble(int ordinal) { return _inner.GetDouble(ordinal); }
        public override IEnumerator GetEnumerator() { return _inner.GetEnumerator(); }
        public override Type GetFieldType(int ordinal) { return _inner.GetFieldType(ordinal); }
        public override float GetFloat(int ordinal) { return _inner.GetFloat(ordinal); }
        public override Guid GetGuid(int ordinal) { return _inner.GetGuid(ordinal); }
        public override short GetInt16(int ordinal) { return _inner.GetInt16(ordinal); }
        public override int GetInt32(int ordinal) { return _inner.GetInt32(ordinal); }
        public override long GetInt64(int ordinal) { return _inner.GetInt64(ordinal); }
        public override string GetName(int ordinal) { return _inner.GetName(ordinal); }
        public override int GetOrdinal(string name) { return _inner.GetOrdinal(name); }
        public override string GetString(int ordinal) { return _inner.GetString(ordinal); }
        public override object GetValue(int ordinal) { return _inner.GetValue(ordinal); }
        public override int GetValues(object[] values) { return _inner.GetValues(values); }
        public override bool IsDBNull(int ordinal) { return _inner.IsDBNull(ordinal); }
        public override bool NextResult() { return _inner.NextResult(); }
        public override bool Read() { return _inner.Read(); }
        public override DataTable GetSchemaTable() { return _inner.GetSchemaTable(); }
        public override void Close() { _inner.Close(); }
    }

    public class SqlDataAdapter : DbDataAdapter
    {
        public SqlDataAdapter() { }

        public SqlDataAdapter(SqlCommand selectCommand)
        {
            SelectCommand = selectCommand;
        }

        public SqlDataAdapter(string selectCommandText, string selectConnectionString)
        {
            SelectCommand = new SqlCommand(selectCommandText, new SqlConnection(selectConnectionString));
        }

        public SqlDataAdapter(string selectCommandText, SqlConnection selectConnection)
        {
            SelectCommand = new SqlCommand(selectCommandText, selectConnection);
        }

        public new SqlCommand SelectCommand
        {
            get { return (SqlCommand)base.SelectCommand; }
            set { base.SelectCommand = value; }
        }
    }

    public static class SqlCommandBuilder
    {
        /// <summary>
        /// Fills a stored procedure command's parameters from the procedure's own list, the
        /// return value first, as SQL Server does.
        /// </summary>
        public static void DeriveParameters(SqlCommand command)
        {
            // This stub does not check CommandType, while SqlClient throws
            // InvalidOperationException unless it is StoredProcedure.
            command.Parameters.Clear();
            command.Parameters.Add(new SqlParameter("@RETURN_VALUE", SqlDbType.Int) { Direction = ParameterDirection.ReturnValue });
            foreach (var p in new TSqlEngine(command.Connection).ProcedureParameters(command.CommandText))
                command.Parameters.Add(p);
        }
    }
}
