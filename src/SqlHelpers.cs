/*
 * Wraps ADO.NET access to SQL Server behind one lazily opened connection and a single reused
 * command per instance. Every execute method first calls ConnectDatabase. That call opens the
 * connection on first use, closes any reader left from the previous call and clears old
 * parameters; the method then sets the text and adds the caller's parameters. After
 * BeginTransaction, the shared command carries the transaction, so later calls join it until
 * CommitTransaction runs or a failing call rolls it back. Dispose closes the connection and resets
 * the state, and the next call opens a fresh connection.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Configuration;

namespace DA
{
    public class SqlHelpers : IDisposable
    {

        /// <summary>
        /// The default constructor reads the TeaManageConnectionString entry from the application
        /// config. A missing entry throws, since ConnectionStrings returns null for an unknown
        /// name.
        /// </summary>
        private string _sCon;
        private SqlConnection _sqlCon;
        private SqlCommand _sqlCom;
        private SqlDataAdapter _sqlDa;
        /// <summary>
        /// By default a SqlConnection allows one open reader at a time, so this reader stays open
        /// only until the next call's ConnectDatabase closes it.
        /// </summary>
        public SqlDataReader _sqlDr;
        private SqlTransaction _sqlTr;

        /// <summary>
        /// Becomes true only after Open succeeds. A failed Open leaves it false, so the next call
        /// builds a new connection.
        /// </summary>
        private bool _isConnected = false;
        /// <summary>
        /// Stays true from BeginTransaction until a commit, or until the rollback done by a failing
        /// call.
        /// </summary>
        private bool _isTransaction = false;

        public SqlHelpers()
        {
            _sCon = ConfigurationManager.ConnectionStrings["TeaManageConnectionString"].ConnectionString;
        }

        public SqlHelpers(string sCon)
        {
            _sCon = sCon;
        }

        /// <summary>
        /// Returns true or throws; no caller uses the result.
        /// </summary>
        private bool ConnectDatabase() {
            if (!_isConnected)
            {
                _sqlCon = new SqlConnection(_sCon);
                _sqlCom = new SqlCommand();
                _sqlCom.Connection = _sqlCon;
                try
                {
                    _sqlCon.Open();
                    _isConnected = true;
                }
                catch (Exception ex)
                {
                    throw ex;
                }
            }
            // Each call brings its own parameters and command type to the shared command, after the
            // reader of an earlier call is closed.
            if (_sqlDr != null) _sqlDr.Close();
            // The command object is reused, so parameters from the previous call would otherwise
            // stay attached to it.
            _sqlCom.Parameters.Clear();
            // Resetting to Text means ExcuteInsert, ExcuteSelect and ExcuteInsertUpdateDelete,
            // which never set CommandType, cannot inherit a StoredProcedure type left by an
            // earlier NonQuery or RQuery call.
            _sqlCom.CommandType = CommandType.Text;
            return true;
        }

        public bool CloseDatabase() {
            Dispose();
            return true;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Only the dispose=true path does work. When connected, it closes the connection, drops
        /// the command, adapter and transaction, and resets both flags so the next call reconnects.
        /// Closing the connection rolls back any pending transaction on the server.
        /// </summary>
        protected virtual void Dispose(bool dispose) {
            if (!dispose)
            {
                return;
            }

            if (_isConnected)
            {
                _sqlCon.Close();
                _sqlCon = null;
                _sqlCom = null;
                _sqlDa = null;
                _sqlTr = null;
                _isConnected = false;
                _isTransaction = false;
            }
        }

        /// <summary>
        /// Runs the statement as text and returns true on success. The affected-row count is
        /// dropped, so a statement that changes zero rows still returns true.
        /// </summary>
        public bool ExcuteInsertUpdateDelete(string sql, List<SqlParameter> paras) {
            try
            {
                ConnectDatabase();
                _sqlCom.CommandText = sql;
                if (paras != null)
                {
                    foreach (SqlParameter item in paras)
                    {
                        _sqlCom.Parameters.Add(item);
                    }
                }
                _sqlCom.ExecuteNonQuery();
            }
            catch (Exception e) {
                // Inside an open transaction, an error rolls back all work done since
                // BeginTransaction, not only this statement, and ends the transaction.
                if (_isTransaction)
                {
                    _sqlTr.Rollback();
                    _isTransaction = false;
                }
                throw e;
            }
            return true;
        }
        /// <summary>
        /// 执行增删改
        /// </summary>
        /// <param name="nonQuerySQL">Sql语句</param>
        /// <param name="paras">参数集合(List集合) 可以为空 不必为空</param>
        /// <param name="cType">CommandType</param>
        public void NonQuery(string nonQuerySQL, List<SqlParameter> paras, CommandType cType) {

                // Works like ExcuteInsertUpdateDelete but applies cType, so it can run a stored
                // procedure, and returns nothing.
                try
                {
                    ConnectDatabase();
                    _sqlCom.CommandText = nonQuerySQL;
                    _sqlCom.CommandType = cType;
                    if (paras != null)
                    {
                        foreach (SqlParameter item in paras)
                        {
                            _sqlCom.Parameters.Add(item);
                        }
                    }
                    _sqlCom.ExecuteNonQuery();
                }
                catch (Exception e)
                {
                    if (_isTransaction)
                    {
                        _sqlTr.Rollback();
                        _isTransaction = false;
                    }
                    throw e;
                }

        }

        public int ExcuteInsert(string sql, List<SqlParameter> paras) {
            int iResult = 0;
            try
            {
                ConnectDatabase();
                // The leading space keeps the appended select a separate statement in the same
                // batch. SCOPE_IDENTITY reports the last identity generated in this batch's scope,
                // so identities created by triggers do not change it.
                sql = sql + " select SCOPE_IDENTITY()";
                _sqlCom.CommandText = sql;
                if (paras != null)
                {
                    foreach (SqlParameter item in paras)
                    {
                        _sqlCom.Parameters.Add(item);
                    }
                }
                iResult = Convert.ToInt32(_sqlCom.ExecuteScalar());
            }
            catch (Exception e)
            {
                if (_isTransaction)
                {
                    _sqlTr.Rollback();
                    _isTransaction = false;
                }
                throw e;
            }
            return iResult;
        }

        /// <summary>
        /// 执行查询
        /// </summary>
        /// <param name="querySQL">sql语句</param>
        /// <param name="pars">参数集合 可以为空 不必为空</param>
        /// <param name="cType">CommandType</param>
        /// <returns>返回查询结果集</returns>
        public SqlDataReader RQuery(string querySQL, List<SqlParameter> pars,CommandType cType) {
            try
            {
                ConnectDatabase();
                _sqlCom.CommandText = querySQL;
                _sqlCom.CommandType = cType;

                if (pars != null)
                {
                    foreach (SqlParameter item in pars)
                    {
                        _sqlCom.Parameters.Add(item);
                    }
                }

                // The reader is stored in _sqlDr as well as returned, so ConnectDatabase can close
                // it on the next call. The caller must finish reading before that call.
                _sqlDr = _sqlCom.ExecuteReader();
            }
            catch (Exception)
            {
                if (_isTransaction)
                {
                    _sqlTr.Rollback();
                    _isTransaction = false;
                }
                throw;
            }
            return _sqlDr;
        }

        public DataSet ExcuteSelect(string sql, string tableName,List<SqlParameter> paras = null) 
        {
            DataSet ds = new DataSet();

            try
            {
                ConnectDatabase();
                _sqlCom.CommandText = sql;
                if (paras != null)
                {
                    foreach (SqlParameter item in paras)
                    {
                        _sqlCom.Parameters.Add(item);
                    }
                }
                // The adapter uses the already open connection, and Fill leaves the connection
                // open because it was open beforehand.
                _sqlDa = new SqlDataAdapter(_sqlCom);
                // Fill writes the rows into a table named tableName, creating the table if the
                // DataSet lacks it.
                _sqlDa.Fill(ds,tableName);
            }
            catch (Exception e)
            {
                if (_isTransaction)
                {
                    _sqlTr.Rollback();
                    _isTransaction = false;
                }
                throw e;
            }
            return ds;
        }
        /// <summary>
        /// Fills a caller-supplied DataSet instead of a new one, so several queries can add tables
        /// under different names to the same DataSet. Reusing a table name adds the rows to that
        /// existing table.
        /// </summary>
        public DataSet ExcuteSelect(string sql, string tableName, List<SqlParameter> paras, DataSet ds)
        {
            try
            {
                ConnectDatabase();
                _sqlCom.CommandText = sql;
                if (paras != null)
                {
                    foreach (SqlParameter item in paras)
                    {
                        _sqlCom.Parameters.Add(item);
                    }
                }
                _sqlDa = new SqlDataAdapter(_sqlCom);
                _sqlDa.Fill(ds, tableName);
            }
            catch (Exception e)
            {
                if (_isTransaction)
                {
                    _sqlTr.Rollback();
                    _isTransaction = false;
                }
                throw e;
            }
            return ds;
        }

        /// <summary>
        /// Does nothing if a transaction is already open, so nested calls share the outer
        /// transaction and the first CommitTransaction ends it. Returns true or throws.
        /// </summary>
        public bool BeginTransaction() {
            if (!_isTransaction)
            {

                try
                {
                    ConnectDatabase();
                }
                catch (Exception e)
                {
                    throw e;
                }
                _sqlTr = _sqlCon.BeginTransaction();
                // Setting the transaction on the shared command makes later calls on this instance
                // run inside it. SqlClient rejects commands on a connection with a pending
                // transaction unless their Transaction is set.
                _sqlCom.Transaction = _sqlTr;
                _isTransaction = true;
            }
            return true;
        }

        /// <summary>
        /// Commits only if a transaction was started, which ends it; if the commit throws, a rollback
        /// is attempted before rethrowing.
        /// </summary>
        public bool CommitTransaction() {
            if (_isTransaction)
            {
                try
                {
                    _sqlTr.Commit();
                    _isTransaction = false;
                }
                catch (Exception e)
                {
                    _sqlTr.Rollback();
                    _isTransaction = false;
                    throw e;
                }
            }
            return true;
        }
    }
}
