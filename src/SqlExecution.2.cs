/*
 * Static helpers that run SQL text against SQL Server, using a connection string read from
 * application configuration when the class is first used. Each method opens a fresh connection
 * stored in a per-thread static field and runs its text as given. It then disposes the per-thread
 * command and connection in finally. ExecuteSqlNoReturnedData and ExecuteBatchSql report errors by
 * returning false, while the three DataSet methods rethrow them to the caller.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Configuration;
using System.Collections.Generic;

namespace DA
{
    /// <summary>
    /// .net数据访问组件。所有对SqlServer数据库的操作都通过此组件。
    /// 1.执行没有返回数据集的sql语句
    /// 2.执行有返回数据集的sql语句
    /// 3.批量执行sql语句
    /// 4.查询一张表中的所有列
    /// 5.查询一张表中的需要列
    /// </summary>
    public class SqlExecution
    {
        //*************声明数据库连接字符串*************//
        private static string connectionString = ConfigurationManager.ConnectionStrings["TeaManageConnectionString"].ConnectionString;
        
        //*************声明并初始化数据库连接对象*************//
        [System.ThreadStatic]
        private static SqlConnection connection = null;
       
        //*************声明并初始化数据库命令对象*************//
        [System.ThreadStatic]
        private static SqlCommand cmd = null;

        /****************************************************
         * function：执行没有返回值的sql命令
         * param：
         *      sqlStr(String):sql命令的字符串形式，多个sql以分号分隔
         * period：
         *      新建   2010.7
         ****************************************************/
        public static bool ExecuteSqlNoReturnedData(string sqlStr)
        {
            // Stays false unless the command completes; any exception is caught and turns into a
            // false result rather than reaching the caller.
            bool b = false;
            try
            {
                connection = new SqlConnection(connectionString);
                connection.Open();
                cmd = connection.CreateCommand();

                // Per the header, several statements separated by semicolons can run in this one
                // call.
                cmd.CommandText = sqlStr;
                cmd.ExecuteNonQuery();
                
                cmd.Cancel();
                connection.Close();

                b = true;
            }
            catch (Exception e)
            {
                string error = e.ToString();
            }
            finally 
            {
                // Runs on success and failure alike, so the command and connection are disposed
                // even after the Close above.
                if (null != cmd)
                {
                    cmd.Cancel();
                    cmd.Dispose();
                }
                if (null != connection)
                {
                    connection.Dispose();
                }
            }
            return b;
        }

        /****************************************************
         * function：执行有返回值的sql命令，返回结果集DataSet
         * param：
         *      sqlStr(String):sql命令的字符串形式
         * period：
         *      新建   2010.7
         ****************************************************/
        public static DataSet ExecuteSqlReturnedData(string sqlStr)
        {
            DataSet dataSet = new DataSet();
            try
            {
                connection = new SqlConnection(connectionString);
                // Fill puts each result set the SQL returns into its own table in dataSet.
                SqlDataAdapter sqlAdapter = new SqlDataAdapter(sqlStr, connection);
                connection.Open();
                sqlAdapter.Fill(dataSet);
                connection.Close();
            }catch(Exception e)
            {
                string error = e.ToString();
                // Rethrows with the original stack, so callers see the database exception, unlike
                // the two bool-returning methods.
                throw;
            }
            finally
            {
                if (null != cmd)
                {
                    cmd.Cancel();
                    cmd.Dispose();
                }
                if (null != connection)
                {
                    connection.Dispose();
                }
            }
            return dataSet;
        }
        
        /****************************************************
         * function：批量执行sql语句
         * param：
         *      ssqlList(List<String>):sql命令的字符串形式列表
         * period：
         *      新建   2010.7
         ****************************************************/
        public static bool ExecuteBatchSql(List<string> sqlList)
        {
            bool b = false;
            try
            {
                connection = new SqlConnection(connectionString);
                connection.Open();
                cmd = connection.CreateCommand();
                // All statements share one transaction. If, say, the second of three throws,
                // Commit is never reached, the method returns false, and disposing the connection
                // drops the uncommitted work, including the first statement.
                cmd.Transaction = connection.BeginTransaction();
                // An empty list opens and commits an empty transaction and returns true.
                foreach (string sql in sqlList)
                {
                    cmd.CommandText = sql;
                    cmd.ExecuteNonQuery();
                }
                cmd.Transaction.Commit();
                cmd.Cancel();
                connection.Close();
                b = true;
            }
            catch (Exception e)
            {
                string error = e.ToString();
            }
            finally 
            {
                if (null != cmd)
                {
                    cmd.Cancel();
                    cmd.Dispose();
                }
                if (null != connection)
                {
                    connection.Dispose();
                }
            }
            return b;
        }

        /****************************************************
         * function：查询一张表中的所有列
         * param：
         *      tableName(string):被查询的表名
         * period：
         *      新建   2010.7
         ****************************************************/
        public static DataSet SelectAllColumns(string tableName)
        {
            // The table name is concatenated straight into the statement, so it must be a valid
            // table name; the same name labels the filled DataTable.
            string sql = "select * from " + tableName;
            DataSet ds = new DataSet();
            try
            {
                connection = new SqlConnection(connectionString);
                SqlDataAdapter sqlda = new SqlDataAdapter(sql, connection);
                connection.Open();
                // Naming the table lets callers read the result as ds.Tables[tableName].
                sqlda.Fill(ds,tableName);
                connection.Close();
            }
            catch (Exception e)
            {
                string error=e.ToString();
                throw;
            }
            finally 
            {
                if (null != cmd)
                {
                    cmd.Cancel();
                    cmd.Dispose();
                }
                if (null != connection)
                {
                    connection.Dispose();
                }
            }
            return ds;
        }

        /****************************************************
         * function：通过需要的列查询对应的表中的数据
         * param：
         *      columnStr(string):需要的列的名称
         *      tableName(string):被查询的表名
         * period：
         *      新建   2010.7
         ****************************************************/
        public static DataSet SelectNeedColumns(string columnStr,string tableName)
        {
            // Both arguments are inserted as given: columnStr "a,b" with tableName "T" gives
            // "select a,b from T", and the result table is named "T".
            string sql = "select "+columnStr+" from " + tableName;
            DataSet ds = new DataSet();
            try
            {
                connection = new SqlConnection(connectionString);
                SqlDataAdapter sqlda = new SqlDataAdapter(sql, connection);
                connection.Open();
                sqlda.Fill(ds, tableName);
                connection.Close();
            }
            catch (Exception e)
            {
                string error = e.ToString();
                throw;
            }
            finally 
            {
                if (null != cmd)
                {
                    cmd.Cancel();
                    cmd.Dispose();
                }
                if (null != connection)
                {
                    connection.Dispose();
                }
            }
            return ds;
        }

    }
}
