/*
 * Reads and edits the dishes on a bill in the BillConsume table, keyed by bill ID, dish ID and the
 * time the dish was added. A new bill ID comes from the pro_getNewZD stored procedure. Dishes are
 * then inserted, listed with their menu names and prices, removed or given a remark. All calls go
 * through one SqlHelpers instance, which Dispose disposes even when it was passed in from outside.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Data;
using CashRegister.Common;
using System.Data.SqlClient;
namespace DA
{
    public class DBBillConsume:IDisposable
    {
        private string sql;
        private SqlHelpers sqlh;
        /// <summary>
        /// Keeps the DataSet from the last detail query; DBBillConsumeIDMingXi overwrites it on
        /// every call.
        /// </summary>
        private DataSet ds;
        public DBBillConsume()
        {
            sqlh = new SqlHelpers();
        }
        public DBBillConsume(SqlHelpers sh)
        {
            sqlh = sh;
        }
        public void Dispose()
        {
            sqlh.Dispose();
        }
        /// <summary>
        /// 得到账单编号
        /// </summary> 
        public string DBBillConsumeGetZdId()
        {
            // The procedure hands the new ID back through an output parameter of up to 20
            // characters, so pms[0].Value is read only after NonQuery has run.
            List<SqlParameter> pms = new List<SqlParameter>();
            pms.Add(new SqlParameter("@id",System.Data.SqlDbType.VarChar,20));
            pms[0].Direction = ParameterDirection.Output;
            sql = "pro_getNewZD";
            sqlh.NonQuery(sql, pms, System.Data.CommandType.StoredProcedure);
            return pms[0].Value.ToString();
        }

        /// <summary>
        /// 账单明细
        /// </summary>
        /// <param name="_zdid"></param>
        /// <returns></returns>
        public DataSet DBBillConsumeIDMingXi(string _zdid)
        {
            List<SqlParameter> pms = new List<SqlParameter>();
            pms.Add(new SqlParameter("@zdId", System.Data.SqlDbType.VarChar, 20));
            pms[0].Value = _zdid;
            // The inner join keeps only lines whose msId exists in tkf_KC_Menus. Name and unit
            // price come from the menu, while amount, money, time and remark come from the bill
            // line.
            sql = "select m.msId,m.msName,m.msPrice,b.msAmount,b.msMoney,b.msTime,b.msRemark from tkf_KC_Menus m inner join BillConsume b on m.msId=b.msId where obId=@zdId";
            ds = sqlh.ExcuteSelect(sql, "BillConsume", pms);
            return ds;
        }

        /// <summary>
        /// 插入账单明细记录
        /// </summary>
        /// <param name="cbll"></param>
        public void DBBillConsumeInsertList(CBillConsume cbll)
        {
            // Parameter types and sizes follow the columns: the bill ID is up to 20 characters and
            // the remark up to 50.
            List<SqlParameter> pms = new List<SqlParameter>();
            pms.Add(new SqlParameter("@obid", System.Data.SqlDbType.VarChar, 20));
            pms[0].Value = cbll.CobId1;
            pms.Add(new SqlParameter("@msId", System.Data.SqlDbType.Int));
            pms[1].Value = cbll.CmsId1;
            pms.Add(new SqlParameter("@msAmount", System.Data.SqlDbType.Int));
            pms[2].Value = cbll.CmsAmount1;
            pms.Add(new SqlParameter("@msMoney", System.Data.SqlDbType.Decimal));
            pms[3].Value = cbll.CmsMoney1;
            pms.Add(new SqlParameter("@msTime", System.Data.SqlDbType.DateTime));
            pms[4].Value = cbll.CmsTime1;
            pms.Add(new SqlParameter("@msRemark", System.Data.SqlDbType.VarChar, 50));
            pms[5].Value = cbll.CmsRemark1;
            // The values are positional, so BillConsume's columns must run bill ID, dish ID,
            // amount, money, time, remark.
            sql = "insert into BillConsume values(@obid,@msId,@msAmount,@msMoney,@msTime,@msRemark)";
            sqlh.ExcuteInsertUpdateDelete(sql, pms);
        }

        /// <summary>
        /// 退菜
        /// </summary>
        /// <param name="obId"></param>
        /// <param name="msId"></param>
        /// <param name="msTime"></param>
        public void DBBillConsumeDeleteList(string obId, int msId, DateTime msTime)
        {
            List<SqlParameter> pms = new List<SqlParameter>();
            pms.Add(new SqlParameter("@obId", System.Data.SqlDbType.VarChar, 20));
            pms[0].Value = obId;
            pms.Add(new SqlParameter("@msId", System.Data.SqlDbType.Int));
            pms[1].Value = msId;
            pms.Add(new SqlParameter("@msTime", System.Data.SqlDbType.DateTime));
            pms[2].Value = msTime;
            // msTime is part of the match, so the same dish ordered twice on one bill at different
            // times is removed one entry at a time. Rows that share all three values are all
            // deleted together.
            sql = "delete from BillConsume where obId=@obId and msId=@msId and msTime=@msTime";
            sqlh.ExcuteInsertUpdateDelete(sql, pms);
        }

        /// <summary>
        /// 对单个账单进行备注
        /// </summary>
        /// <param name="remark"></param>
        /// <param name="obId"></param>
        /// <param name="msId"></param>
        /// <param name="msTime"></param>
        public void DBBillConsumeRemark(string remark, string obId, int msId, DateTime msTime)
        {
            List<SqlParameter> pms = new List<SqlParameter>();
            pms.Add(new SqlParameter("@remark", System.Data.SqlDbType.VarChar, 50));
            pms[0].Value = remark;
            pms.Add(new SqlParameter("@obId", System.Data.SqlDbType.VarChar, 20));
            pms[1].Value = obId;
            pms.Add(new SqlParameter("@msId", System.Data.SqlDbType.Int));
            pms[2].Value = msId;
            pms.Add(new SqlParameter("@msTime", System.Data.SqlDbType.DateTime));
            pms[3].Value = msTime;
            // Uses the same three-part key as the delete, so the remark goes only to the entry
            // added at exactly msTime on that bill.
            sql = "update BillConsume set msRemark=@remark where obId=@obId and msId=@msId and msTime=@msTime";
            sqlh.ExcuteInsertUpdateDelete(sql, pms);
        }
    }
}
