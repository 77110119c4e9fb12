/*
 * Reads and writes the line items of a consumption bill in the BillConsume table through a
 * SqlHelpers instance. A stored procedure issues a new bill number, and a join against Menus lists
 * a bill's lines with each menu's name and price. Single lines can be inserted, deleted or have
 * their remark replaced. A line is identified by obId, msId and msTime together, so deletes and
 * remark updates need all three. The sql and ds fields are overwritten on every call, so one
 * instance serves one call at a time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.SqlClient;
using Common;

namespace DA
{
    public class DBBillConsume : IDisposable//消费单子
    {
        private string sql;
        /// <summary>
        /// Dispose disposes this helper even when it was passed in through the second constructor,
        /// so a shared SqlHelpers is closed for every holder.
        /// </summary>
        private SqlHelpers sqlh;
        private DataSet ds;

        public DBBillConsume()
        {
            sqlh = new SqlHelpers();
        }
        public DBBillConsume(SqlHelpers sh)
        {
            this.sqlh = sh;
        }
        public void Dispose()
        {
            sqlh.Dispose();
        }

        /// <summary>
        /// 返回单号
        /// </summary>
        /// <returns>返回单号的字符串</returns>
        public string DBBillConsumeGetZdId()
        {
            List<SqlParameter> ps = new List<SqlParameter>();
            ps.Add(new SqlParameter("@id", SqlDbType.VarChar, 20));
            // The procedure fills this output parameter, and its value is read back from the same
            // object after NonQuery returns; a DBNull result becomes an empty string through
            // ToString.
            ps[0].Direction = ParameterDirection.Output;
            sql = "pro_getNewZD";
            sqlh.NonQuery(sql, ps, CommandType.StoredProcedure);
            return ps[0].Value.ToString();
        }

        /// <summary>
        /// 外键查询外键的详细信息
        /// </summary>
        /// <param name="_zdid">主键</param>
        /// <returns>返回DataSet</returns>
        public DataSet DBBillConsumeIDMingXi(string _zdid)
        {
            List<SqlParameter> ps = new List<SqlParameter>();
            ps.Add(new SqlParameter("@zdId", SqlDbType.VarChar, 20));
            ps[0].Value = _zdid;
            // Name and price come from Menus, while amount, money, time and remark come from
            // BillConsume; the inner join drops any line whose msId has no Menus row.
            sql = "select m.msId,m.msName,m.msPrice,b.msAmount,b.msMoney,b.msTime,b.msRemark from Menus m inner join BillConsume b on m.msId=b.msId where obId=@zdId";
            ds = sqlh.ExcuteSelect(sql, "BillConsume", ps);
            return ds;
        }
        public void DBBillConsumeInsertList(CBillConsume cbll)
        {
            List<SqlParameter> ps = new List<SqlParameter>();
            ps.Add(new SqlParameter("@obid", SqlDbType.VarChar, 20));
            ps[0].Value = cbll.CobId1;
            ps.Add(new SqlParameter("@msId", SqlDbType.Int));
            ps[1].Value = cbll.CmsId1;
            ps.Add(new SqlParameter("@msAmount", SqlDbType.Int));
            ps[2].Value = cbll.CmsAmount1;
            ps.Add(new SqlParameter("@msMoney", SqlDbType.Decimal));
            ps[3].Value = cbll.CmsMoney1;
            ps.Add(new SqlParameter("@msTime", SqlDbType.DateTime));
            ps[4].Value = cbll.CmsTime1;
            ps.Add(new SqlParameter("@msRemark", SqlDbType.VarChar, 50));
            ps[5].Value = cbll.CmsRemark1;
            // With no column list, the six values must follow the column order of BillConsume.
            sql = "insert into BillConsume values(@obid,@msId,@msAmount,@msMoney,@msTime,@msRemark)";
            sqlh.ExcuteInsertUpdateDelete(sql, ps);
        }

        /// <summary>
        /// 删除单类
        /// </summary>
        /// <param name="obId">消费订单表主键</param>
        /// <param name="msId">菜单表主键</param>
        /// <param name="msTime">消费时间</param>
        public void DBBillConsumeDeleteList(string obId, int msId, DateTime msTime)
        {
            List<SqlParameter> ps = new List<SqlParameter>();
            ps.Add(new SqlParameter("@obId", SqlDbType.VarChar, 20));
            ps[0].Value = obId;
            ps.Add(new SqlParameter("@msId", SqlDbType.Int));
            ps[1].Value = msId;
            ps.Add(new SqlParameter("@msTime", SqlDbType.DateTime));
            ps[2].Value = msTime;
            // Deletes every line that has the same obId, msId and msTime; msTime matches only
            // after both sides are rounded to datetime precision, about 1/300 second.
            sql = "delete from BillConsume where obId=@obId and msId=@msId and msTime=@msTime";
            sqlh.ExcuteInsertUpdateDelete(sql, ps);
        }

        /// <summary>
        /// 添加备注信息
        /// </summary>
        /// <param name="remark">备注信息</param>
        /// <param name="obId">消费单类主键</param>
        /// <param name="msId">菜单主键</param>
        /// <param name="msTime">消费时间</param>
        public void DBBillConsumeRemark(string remark, string obId, int msId, DateTime msTime)
        {
            List<SqlParameter> ps = new List<SqlParameter>();
            ps.Add(new SqlParameter("@remark", SqlDbType.VarChar, 50));
            ps[0].Value = remark;
            ps.Add(new SqlParameter("@obId", SqlDbType.VarChar, 20));
            ps[1].Value = obId;
            ps.Add(new SqlParameter("@msId", SqlDbType.Int));
            ps[2].Value = msId;
            ps.Add(new SqlParameter("@msTime", SqlDbType.DateTime));
            ps[3].Value = msTime;
            // Replaces the remark on every line that matches all three keys, with msTime compared
            // at datetime precision as in DBBillConsumeDeleteList.
            sql = "update BillConsume set msRemark=@remark where obId=@obId and msId=@msId and msTime=@msTime";
            sqlh.ExcuteInsertUpdateDelete(sql, ps);
        }
    }
}
