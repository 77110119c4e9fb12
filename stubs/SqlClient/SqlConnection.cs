/*
 * Stand-in for SQL Server (stubs/): System.Data.SqlClient's connection, transaction and exception,
 * kept to the members the project calls. A connection string's server must be this machine
 * (localhost, 127.0.0.1, "." or "(local)"); its database (Initial Catalog / database) is a SQLite
 * file <name>.db in the folder of the SQLSTANDIN_DATA variable, or in <temp>/sqlstandin.
 */
using System.Data.Common;
using System.IO;
using Microsoft.Data.Sqlite;

namespace System.Data.SqlClient
{
    public class SqlConnection : DbConnection
    {
        private string _connectionString;
        internal SqliteConnection Inner;
        /// <summary>The last reader opened; while it is open, the connection runs no other command.</summary>
        internal SqlDataReader Reader;
        internal SqlTransaction CurrentTransaction;

        public SqlConnection() { }

        public SqlConnection(string connectionString)
        {
            _connectionString = connectionString;
        }

        public override string ConnectionString
        {
            get { return _connectionString; }
            set { _connectionString = value; }
        }

        public override string Database { get { return CatalogOf(_connectionString); } }
        public override string DataSource { get { return ServerOf(_connectionString); } }
        public override string ServerVersion { get { return "stand-in"; } }
        public override ConnectionState State { get { return Inner == null ? ConnectionState.Closed : ConnectionState.Open; } }

        /// <summary>The SQLite file that a connection string names.</summary>
        public static string FileOf(string connectionString)
        {
            string server = ServerOf(connectionString);
            if (server != "localhost" && server != "127.0.0.1" && server != "." && server != "(local)")
                throw new SqlException("A network-related error occurred: the server '" + server + "' was not found or was not accessible.");
            string dir = Environment.GetEnvironmentVariable("SQLSTANDIN_DATA");
            if (string.IsNullOrEmpty(dir)) dir = Path.Combine(Path.GetTempPath(), "sqlstandin");
            Directory.CreateDirectory(dir);
            return Path.Combine(dir, CatalogOf(connectionString) + ".db");
        }

        private static string ServerOf(string cs)
        {
            var b = new DbConnectionStringBuilder { ConnectionString = cs };
            foreach (string key in new[] { "Data Source", "server", "address", "addr" })
                if (b.TryGetValue(key, out object v)) return v.ToString().Trim().ToLowerInvariant();
            return "";
        }

        private static string CatalogOf(string cs)
        {
            var b = new DbConnectionStringBuilder { ConnectionString = cs };
            foreach (string key in new[] { "Initial Catalog", "database" })
                if (b.TryGetValue(key, out object v)) return v.ToString().Trim();
            return "master";
        }

        public override void Open()
        {
            // Opening a connection that is already open does nothing in this stub, where
            // SqlConnection throws InvalidOperationException.
            if (Inner != null) return;
            string file = FileOf(_connectionString);
            if (!File.Exists(file))
                throw new SqlException("Cannot open database \"" + CatalogOf(_connectionString) + "\" requested by the login.");
            Inner = new SqliteConnection("Data Source=" + file);
            Inner.Open();
            TSqlEngine.Register(Inner);
        }

        public override void Close()
        {
            if (Inner == null) return;
            Reader?.Close();
            Inner.Dispose();
            Inner = null;
            CurrentTransaction = null;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing) Close();
            base.Dispose(disposing);
        }

        public new SqlTransaction BeginTransaction()
        {
            if (Inner == null) throw new InvalidOperationException("BeginTransaction requires an open and available Connection.");
            // A second BeginTransaction replaces CurrentTransaction in this stub, where
            // SqlConnection throws because it does not support parallel transactions.
            CurrentTransaction = new SqlTransaction(this, Inner.BeginTransaction());
            return CurrentTransaction;
        }

        protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel)
        {
            // The isolation level asked for is ignored, and the transaction always reports
            // Serializable. SqlClient applies the level that was requested.
            return BeginTransaction();
        }

        public new SqlCommand CreateCommand()
        {
            return new SqlCommand { Connection = this };
        }

        protected override DbCommand CreateDbCommand()
        {
            return CreateCommand();
        }

        public override void ChangeDatabase(string databaseName)
        {
            // SqlConnection switches to the named database. This stub always throws.
            throw new NotSupportedException();
        }
    }

    public class SqlTransaction : DbTransaction
    {
        private readonly SqlConnection _connection;
        internal SqliteTransaction Inner;

        internal SqlTransaction(SqlConnection connection, SqliteTransaction inner)
        {
            _connection = connection;
            Inner = inner;
        }

        public override IsolationLevel IsolationLevel { get { return IsolationLevel.Serializable; } }
        protected override DbConnection DbConnection { get { return _connection; } }

        public override void Commit()
        {
            if (Inner == null) throw new InvalidOperationException("This SqlTransaction has completed; it is no longer usable.");
            Inner.Commit();
            End();
        }

        public override void Rollback()
        {
            if (Inner == null) throw new InvalidOperationException("This SqlTransaction has completed; it is no longer usable.");
            Inner.Rollback();
            End();
        }

        private void End()
        {
            Inner.Dispose();
            Inner = null;
            if (_connection.CurrentTransaction == this) _connection.CurrentTransaction = null;
        }
    }

    public class SqlException : DbException
    {
        /// <summary>
        /// The real SqlException has no public constructor and carries error numbers and severity.
        /// This one holds only a message.
        /// </summary>
        public SqlException(string message) : base(message) { }
        public SqlException(string message, Exception inner) : base(message, inner) { }
    }
}
