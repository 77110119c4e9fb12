/*
 * Reads and updates the single settings row for receipt printing and loyalty points.
 * GetParamSettings reads the first row and, if the table is empty, inserts a default row.
 * Updatetkf_kc_ParamSettings writes the values back by pId, so it needs an object whose PId came
 * from GetParamSettings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.SqlClient;
using CashRegister.Common;

namespace DA
{
    public class ParamSettings:IDisposable
    {
        SqlHelpers sqlh;
        private string sql;
        private DataSet ds;
        private SqlDataReader dr;


        public ParamSettings()
        {
            sqlh = new SqlHelpers();
        }

        public void Dispose()
        {
            sqlh.Dispose();
        }


        //获得Ps
        public CParamSettings GetParamSettings()
        {
            CParamSettings cps = new CParamSettings();
            sql = "select * from tkf_kc_ParamSettings";

            dr = sqlh.RQuery(sql, null, CommandType.Text);

            // Only the first row is read. When there is none, a row with printing on, points off
            // and a multiplier of 1 is inserted, but the returned object keeps its initial values;
            // a later call reads the stored row.
            if (dr.Read())
            {
                cps.PrintCheckYes = Convert.ToBoolean(dr["printCheckYes"]);
                cps.PointCheckYes = Convert.ToBoolean(dr["pointCheckYes"]);
                cps.PointTimes = Convert.ToSingle(dr["pointTimes"]);
                cps.PId = Convert.ToInt32(dr["pId"]);
            }
            else
            {
                sql = "insert into tkf_kc_ParamSettings(printCheckYes,pointCheckYes,pointTimes) values(1,0,1)";
                sqlh.NonQuery(sql, null, CommandType.Text);
            }
            dr.Close();
            return cps;
        }

        //更新ps
        public bool Updatetkf_kc_ParamSettings(CParamSettings cps)
        {
            List<SqlParameter> list = new List<SqlParameter>();
            list.Add(new SqlParameter("@printCheckYes", SqlDbType.Bit));
            list.Add(new SqlParameter("@pointCheckYes", SqlDbType.Bit));
            list.Add(new SqlParameter("@pointTimes",SqlDbType.Float));
            list.Add(new SqlParameter("@pId",SqlDbType.Int));

            list[0].Value = cps.PrintCheckYes;
            list[1].Value = cps.PointCheckYes;
            list[2].Value = cps.PointTimes;
            list[3].Value = cps.PId;

            // An object whose PId matches no row changes nothing.
            sql = "update tkf_kc_ParamSettings set printCheckYes=@printCheckYes,pointCheckYes=@pointCheckYes,pointTimes=@pointTimes where pId=@pId";
            return sqlh.ExcuteInsertUpdateDelete(sql, list);
        }
    }
}
