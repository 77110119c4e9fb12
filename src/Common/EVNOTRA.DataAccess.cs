/*
 * The shared data-access calls of EVNOTRA.DataAccess that the DA classes use: each opens its own
 * connection from the connection string it is given and closes it when done.
 */
using System;
using System.Data;
using System.Data.SqlClient;

namespace EVNOTRA.DataAccess
{
    public class CommonSql
    {
        private static SqlCommand Command(SqlConnection con, string sql, SqlParameter[] parameters, CommandType type)
        {
            SqlCommand cmd = new SqlCommand(sql, con);
            cmd.CommandType = type;
            if (parameters != null)
            {
                foreach (SqlParameter p in parameters)
                {
                    cmd.Parameters.Add(p);
                }
            }
            con.Open();
            return cmd;
        }

        /// <summary>Runs an insert and returns the identity of the row it added.</summary>
        public static int ExecuteInsertSqlReturnNewId(string connectionString, string sql, SqlParameter[] parameters)
        {
            using (SqlConnection con = new SqlConnection(connectionString))
            {
                return Convert.ToInt32(Command(con, sql + " select SCOPE_IDENTITY()", parameters, CommandType.Text).ExecuteScalar());
            }
        }

        /// <summary>The text of one column of the first row, or empty text when there is no row.</summary>
        public static string ExecuteSqlReturnColumnStrings(string connectionString, string sql, int column)
        {
            using (SqlConnection con = new SqlConnection(connectionString))
            using (SqlDataReader dr = Command(con, sql, null, CommandType.Text).ExecuteReader())
            {
                return dr.Read() ? dr[column].ToString() : "";
            }
        }

        public static int ExecuteSqlReturnRowsAffected(string connectionString, string sql, SqlParameter[] parameters)
        {
            using (SqlConnection con = new SqlConnection(connectionString))
            {
                return Command(con, sql, parameters, CommandType.Text).ExecuteNonQuery();
            }
        }

        /// <summary>Runs a stored procedure and returns the value of parameter outputIndex as text.</summary>
        public static string RunProReturnString(string connectionString, string procName, int outputIndex, SqlParameter[] parameters)
        {
            using (SqlConnection con = new SqlConnection(connectionString))
            {
                Command(con, procName, parameters, CommandType.StoredProcedure).ExecuteNonQuery();
                return Convert.ToString(parameters[outputIndex].Value);
            }
        }
    }
}
