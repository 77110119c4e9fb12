/*
 * Runs SQL against the database named by the configured connection strings. It covers text
 * commands, stored procedures with input or output parameters, queries filled into DataSets, and a
 * web-service call that fetches remote data. ExcuteSql and both ExcutePro overloads open their own
 * connection for each call and close it in finally, and they turn an exception during execution
 * into false or null. Query lets the adapter handle its connection and lets exceptions propagate.
 * sqlCom and sqlDa instead bind to the single static con, which they do not open themselves.
 */
using System.Configuration;
using System.Data;
using System.Data.SqlClient;
using DA.FoodOrderBrilatorService;
namespace DA
{
    /// <summary>
    /// 执行Sql
    /// </summary>
    public class SqlDB
    {
        public static string ConnStrLaoDian = Setting("ConnStrLaoDian") ?? "Data Source=203.0.113.10;Initial Catalog=db_brilator_canyin;User ID=canyin;password=YOUR_PASSWORD";
        public static string ConnBrilatorCanyin = Setting("ConnBrilatorCanyin") ?? "server=203.0.113.10;uid=canyin;pwd=YOUR_PASSWORD;database=db_brilator_canyin;";

        // The connection strings of the configuration, where it gives them.
        private static string Setting(string name)
        {
            // The ConnectionStrings indexer returns null for a name that is not configured, which
            // makes the ?? fallback in the field initializers apply.
            ConnectionStringSettings setting = System.Configuration.ConfigurationManager.ConnectionStrings[name];
            return setting == null ? null : setting.ConnectionString;
        }

        /// <summary>
        /// Static initializers run in textual order, so this must stay below ConnStrLaoDian.
        /// Otherwise it would be built before that string is assigned.
        /// </summary>
        public static SqlConnection con = new SqlConnection(ConnStrLaoDian);

        public static SqlCommand sqlCom(string sql)
        {
            return new SqlCommand(sql, con);
        }
        public static SqlDataAdapter sqlDa(string sql)
        {
            return new SqlDataAdapter(sqlCom(sql));
        }
        /// <summary>
        /// 执行更新,插入,删除等操作
        /// </summary>
        /// <param name="sql">sql语句</param>
        public static bool ExcuteSql(string sql)
        {
            SqlConnection mcn = new SqlConnection(ConnStrLaoDian);
            SqlCommand cmd = new SqlCommand();
            cmd.Connection = mcn;
            cmd.CommandText = sql;
            // Open sits outside the try, so a connection failure throws to the caller instead of
            // returning false.
            mcn.Open();
            try
            {
                cmd.ExecuteNonQuery();
                return true;
            }
            catch
            {
                return false;
            }
            finally
            {
                mcn.Close();
            }
        }


        /// <summary>
        /// 执行查询语句以获取DataSet对象
        /// </summary>
        /// <param name="sql">只执行Select语句</param>
        /// <returns>DataSet对象</returns>
        public static DataSet Query(string sql)
        {
            SqlDataAdapter adapter = new SqlDataAdapter(sql, ConnStrLaoDian);
            DataSet set = new DataSet();
            adapter.Fill(set);
            return set;
        }

        /// <summary>
        /// 执行带参数的存储过程
        /// </summary>
        /// <param name="proName">存储过程的名称</param>
        /// <param name="ss">传入存储过程的参数</param>
        /// <returns>返回bool值</returns>
        public static bool ExcutePro(string proName, SqlParameter[] ss)
        {
            SqlConnection mcn = new SqlConnection(ConnStrLaoDian);
            SqlCommand cmd = new SqlCommand();
            cmd.Connection = mcn;
            cmd.CommandType = CommandType.StoredProcedure;
            cmd.CommandText = proName;
            foreach (SqlParameter p in ss)
            {
                cmd.Parameters.Add(p);
            }
            // ExecuteNonQuery reports the number of affected rows. A procedure that changes no
            // rows, or that runs with NOCOUNT ON and so reports -1, returns false even when it
            // succeeds.
            int result = -1;
            mcn.Open();

            try
            {
                result = cmd.ExecuteNonQuery();
                if (result > 0)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch
            {
                return false;
            }
            finally
            {
                mcn.Close();
            }
        }

        /// <summary>
        /// 执行带输出参数的存储过程
        /// </summary>
        /// <param name="proName">存储过程的名称</param>
        /// <param name="ss">传入存储过程的参数</param>
        /// <returns>返回输出参数</returns>
        public static string ExcutePro(string proName, SqlParameter ss)
        {
            SqlConnection mcn = new SqlConnection(ConnStrLaoDian);
            SqlCommand cmd = new SqlCommand();
            cmd.Connection = mcn;
            cmd.CommandType = CommandType.StoredProcedure;
            cmd.CommandText = proName;
            cmd.Parameters.Add(ss);
            mcn.Open();
            try
            {
                cmd.ExecuteNonQuery();
                // ss is the only parameter added, so index 0 is ss, which should be an output or
                // return-value parameter. A DBNull value gives an empty string, while a null Value
                // throws inside the try and the method returns null.
                return cmd.Parameters[0].Value.ToString();
            }
            catch
            {
                return null;
            }
            finally
            {
                mcn.Close();
            }
        }



        /// <summary>
        /// 获取老店数据
        /// </summary>
        /// <param name="StrSql"></param>
        /// <returns></returns>
        public static DataSet GetLaodianDataSetByWS(string StrSql)
        {
            // The session's member id, user name and password from PageBase travel in the SOAP
            // header. The SQL text is run by the remote OrderCtrl service, which returns the
            // DataSet.
            DA.FoodOrderBrilatorService.TKFSoapHeader header = new DA.FoodOrderBrilatorService.TKFSoapHeader();
            header.MemId = PageBase.baseMemId;
            header.UserName = PageBase.baseUserName;
            header.PassWord = PageBase.baseUserPwd;
            DA.FoodOrderBrilatorService.OrderCtrl ctl = new DA.FoodOrderBrilatorService.OrderCtrl();
            ctl.TKFSoapHeaderValue = header;
            return ctl.GetLaodianDataSet(StrSql);
        }
    }
}
