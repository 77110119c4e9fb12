/*
 * Runs stored procedures for the DA classes: by name with the argument values in the order of the
 * procedure's own parameter list, or with SqlParameters built by the caller.
 */
using System.Data;
using System.Data.SqlClient;

namespace DA
{
    public class SqlHelper
    {
        /// <summary>
        /// spName must name a stored procedure; the connection opens before DeriveParameters
        /// because deriving asks the database for the procedure's parameter list.
        /// </summary>
        private static SqlCommand Procedure(SqlConnection con, string spName, object[] values)
        {
            SqlCommand cmd = new SqlCommand(spName, con);
            cmd.CommandType = CommandType.StoredProcedure;
            con.Open();
            SqlCommandBuilder.DeriveParameters(cmd);
            // DeriveParameters puts @RETURN_VALUE first, and removing it lines the values up with
            // the declared parameters: for a procedure (@a, @b), values[0] goes to @a and
            // values[1] to @b. More values than parameters throw, and fewer leave the rest unset.
            cmd.Parameters.RemoveAt(0);
            for (int i = 0; i < values.Length; i++)
            {
                cmd.Parameters[i].Value = values[i];
            }
            return cmd;
        }

        public static DataSet ExecuteDataset(string connectionString, string spName, params object[] parameterValues)
        {
            using (SqlConnection con = new SqlConnection(connectionString))
            {
                DataSet ds = new DataSet();
                // Fill runs on the already open connection and leaves it open; the using block
                // then closes it.
                new SqlDataAdapter(Procedure(con, spName, parameterValues)).Fill(ds);
                return ds;
            }
        }

        public static int ExecuteNonQuery(string connectionString, string spName, params object[] parameterValues)
        {
            using (SqlConnection con = new SqlConnection(connectionString))
            {
                return Procedure(con, spName, parameterValues).ExecuteNonQuery();
            }
        }

        /// <summary>
        /// With no parameters passed, commandParameters is an empty array, but an explicit null
        /// throws in the foreach; the connection opens only after every parameter has been added.
        /// </summary>
        public static int ExecuteNonQuery(string connectionString, CommandType commandType, string commandText, params SqlParameter[] commandParameters)
        {
            using (SqlConnection con = new SqlConnection(connectionString))
            {
                SqlCommand cmd = new SqlCommand(commandText, con);
                cmd.CommandType = commandType;
                foreach (SqlParameter p in commandParameters)
                {
                    cmd.Parameters.Add(p);
                }
                con.Open();
                return cmd.ExecuteNonQuery();
            }
        }
    }
}
