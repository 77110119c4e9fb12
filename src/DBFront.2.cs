/*
 * Front-of-house data access: DBGetNewQT asks the stored procedure pro_getNewQT for a new id
 * through an output parameter, and DBFrontInsert records one ordered dish in the front table. Both
 * go through one SqlHelpers, which the object either creates or receives and disposes in either
 * case.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using Common;

namespace DA
{
    public class DBFront : IDisposable
    {
        private string sql;
        private SqlHelpers sqlh;

        public DBFront()
        {
            sqlh = new SqlHelpers();
        }

        public DBFront(SqlHelpers sh)
        {
            sqlh = sh;
        }

        public void Dispose()
        {
            sqlh.Dispose();
        }


        public string DBGetNewQT()
        {
            List<SqlParameter> parameter = new List<SqlParameter>();
            parameter.Add(new SqlParameter("@id", SqlDbType.VarChar, 20));
            parameter[0].Direction = ParameterDirection.Output;
            sql = "pro_getNewQT";
            sqlh.NonQuery(sql, parameter, CommandType.StoredProcedure);
            // The output value is filled in only after the procedure has run, so it is read after
            // NonQuery returns.
            return parameter[0].Value.ToString();
        }
                

        /// <summary>
        /// 菜肴点菜
        /// </summary>
        public void DBFrontInsert(CFront f)
        {
            List<SqlParameter> parameter = new List<SqlParameter>();
            parameter.Add(new SqlParameter("@tId", SqlDbType.VarChar, 20));
            parameter[0].Value = f.TId;
            parameter.Add(new SqlParameter("@mssId", SqlDbType.Int));
            parameter[1].Value = f.MsId;
            parameter.Add(new SqlParameter("@msAmount", SqlDbType.Int));
            parameter[2].Value = f.MsAmount;
            parameter.Add(new SqlParameter("@mssMoney", SqlDbType.Decimal));
            parameter[3].Value = f.MsMoney;
            parameter.Add(new SqlParameter("@msTime", SqlDbType.DateTime));
            parameter[4].Value = f.MsTime;
            parameter.Add(new SqlParameter("@msTaste", SqlDbType.VarChar, 20));
            parameter[5].Value = f.MsTaste;

            // No column list, so the six values follow the front table's column order; the dish id
            // from MsId is bound as @mssId and its price as @mssMoney.
            sql = "insert into front values(@tId,@mssId,@msAmount,@mssMoney,@msTime,@msTaste)";
            sqlh.NonQuery(sql, parameter,CommandType.Text);
        }
    }
}
