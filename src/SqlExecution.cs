/*
 * Runs raw SQL text against ConnStrLaoDian: single statements, queries into a DataSet, a batch
 * inside one transaction, and whole-table or chosen-column reads. connection and cmd are
 * ThreadStatic, so each thread keeps its own pair. Every call overwrites connection with a new one
 * and disposes it in finally. The write methods swallow exceptions and return false, while the
 * read methods rethrow them. Table and column names are concatenated straight into the statement
 * text.
 */
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;

namespace DA
{
    public class SqlExecution
    {
        //执行sql语句方法
        [System.ThreadStatic]
        private static SqlConnection connection;     //数据库连接

        [System.ThreadStatic]
        private static SqlCommand cmd;                     //语句执行对象

        /// <summary>
        /// 执行无返回结果的SQL语句
        /// </summary>
        /// <param name="sqlStr">需要执行的SQL语句</param>
        /// <returns></returns>
        public static bool ExecuteSqlNoReturnedData(string sqlStr)
        {
            // Becomes true only after every step in the try finishes. Any exception leaves it
            // false, and the exception is discarded.
            bool executeFlag = false;
            try
            {
                connection = new SqlConnection(SqlDB.ConnStrLaoDian);
                connection.Open();
                cmd = connection.CreateCommand();
                cmd.CommandText = sqlStr;
                cmd.ExecuteNonQuery();
                cmd.Cancel();
                connection.Close();
                executeFlag = true;
            }
            catch (System.Exception)
            {
            }
            finally
            {
                // Runs on success too. Disposing an already closed connection does nothing
                // further.
                if (cmd != null)
                {
                    cmd.Cancel();
                    cmd.Dispose();
                }
                if (connection != null)
                    connection.Dispose();
            }
            return executeFlag;
        }

        /// <summary>
        /// 执行有返回结果的SQL语句，返回这个结果。
        /// </summary>
        /// <param name="sqlStr">需要执行的SQL语句</param>
        /// <returns></returns>
        public static DataSet ExecuteSqlReturnedData(string sqlStr)
        {
            DataSet dsResult = new DataSet();
            try
            {
                // This method never assigns cmd, so its finally block cancels and disposes
                // whatever command an earlier call on the same thread left in the field.
                connection = new SqlConnection(SqlDB.ConnStrLaoDian);
                SqlDataAdapter myda = new SqlDataAdapter(sqlStr, connection);
                connection.Open();
                myda.Fill(dsResult);
                connection.Close();
            }
            catch (System.Exception)
            {
                // A bare throw rethrows the exception with its original stack trace, after finally
                // has disposed the objects.
                throw;
            }
            finally
            {
                if (cmd != null)
                {
                    cmd.Cancel();
                    cmd.Dispose();
                }
                if (connection != null)
                    connection.Dispose();
            }
            return dsResult;
        }

        /// <summary>
        /// 批量执行SQL语句
        /// </summary>
        /// <param name="sqlList">需要执行的SQL语句列表</param>
        /// <returns></returns>
        public static bool ExecuteBatchSql(List<string> sqlList)
        {
            bool executeFlag = false;
            try
            {
                connection = new SqlConnection(SqlDB.ConnStrLaoDian);
                connection.Open();
                cmd = connection.CreateCommand();
                // The statements run in one transaction: a failure leaves none of them stored.
                cmd.Transaction = connection.BeginTransaction();
                // An empty list still opens a transaction, commits it and returns true.
                foreach (string sqlStr in sqlList)
                {
                    cmd.CommandText = sqlStr;
                    cmd.ExecuteNonQuery();
                }
                // Reached only after every statement ran. On an exception the transaction is never
                // committed, and it is discarded when the connection is disposed in finally.
                cmd.Transaction.Commit();
                cmd.Cancel();
                connection.Close();
                executeFlag = true;
            }
            catch (System.Exception)
            {
            }
            finally
            {
                if (cmd != null)
                {
                    cmd.Cancel();
                    cmd.Dispose();
                }
                if (connection != null)
                    connection.Dispose();
            }
            return executeFlag;
        }

        /// <summary>
        /// 查询整个表，返回结果
        /// </summary>
        /// <param name="tableName">需要查询的表名</param>
        /// <returns></returns>
        public static DataSet SelectAllColumns(string tableName)
        {
            // For example, tableName "Members" produces "select * from Members".
            string sqlStr = "select * from " + tableName;
            DataSet dsResult = new DataSet();
            try
            {
                connection = new SqlConnection(SqlDB.ConnStrLaoDian);
                SqlDataAdapter myda = new SqlDataAdapter(sqlStr, connection);
                connection.Open();
                // The filled DataTable takes tableName as its name, so callers can read it through
                // Tables[tableName].
                myda.Fill(dsResult, tableName);
                connection.Close();
            }
            catch (System.Exception)
            {
                throw;
            }
            finally
            {
                if (cmd != null)
                {
                    cmd.Cancel();
                    cmd.Dispose();
                }
                if (connection != null)
                    connection.Dispose();
            }
            return dsResult;
        }

        /// <summary>
        /// 查询表specialColumnStr的结果，返回该表中所需的列结果
        /// </summary>
        /// <param name="columnStr">所需查询的列名，多个字段名中用逗号"，"隔开</param>
        /// <param name="tableName">需要查询的表名</param>
        /// <returns></returns>
        public static DataSet SelectNeedColumns(string columnStr, string tableName)
        {
            // For example, columnStr "mId,mMoney" and tableName "tkf_KC_Members" produce "select
            // mId,mMoney from tkf_KC_Members".
            string sqlStr = "select " + columnStr + " from " + tableName;
            DataSet dsResult = new DataSet();
            try
            {
                connection = new SqlConnection(SqlDB.ConnStrLaoDian);
                SqlDataAdapter myda = new SqlDataAdapter(sqlStr, connection);
                connection.Open();
                myda.Fill(dsResult, tableName);
                connection.Close();
            }
            catch (System.Exception)
            {
                throw;
            }
            finally
            {
                if (cmd != null)
                {
                    cmd.Cancel();
                    cmd.Dispose();
                }
                if (connection != null)
                    connection.Dispose();
            }
            return dsResult;
        }
    }
}
