/*
 * Writes and reads the item lines of a stock bill in StockBillLists through a SqlHelpers instance.
 * An insert adds a new line, and an update folds another receipt of the same item into an existing
 * line keyed by sId and msId. A query lists the msId values already on a bill, so a caller can
 * choose between insert and update. The sql and dr fields are reused on every call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.SqlClient;
using Common;

namespace DA
{
    public class DBStockBillLists:IDisposable
    {
        private string sql;
        private SqlHelpers sqlh;
        private SqlDataReader dr;

        public DBStockBillLists()
        {
            sqlh = new SqlHelpers();
        }
        public DBStockBillLists(SqlHelpers sh)
        {
            this.sqlh = sh;
        }
        public void Dispose()
        {
            sqlh.Dispose();
        }

        /// <summary>
        /// 库存单子表添加
        /// </summary>
        /// <param name="sbl">库存单子表参数</param>
        public void DBStockBillListsInsert(CStockBillLists sbl)
        {
            List<SqlParameter> ps = new List<SqlParameter>();
            ps.Add(new SqlParameter("@sId", SqlDbType.VarChar, 20));
            ps[0].Value = sbl.SId;
            ps.Add(new SqlParameter("@mssId", SqlDbType.Int));
            ps[1].Value = sbl.MsId;
            ps.Add(new SqlParameter("@msPrice", SqlDbType.Decimal));
            ps[2].Value = sbl.MsPrice;
            ps.Add(new SqlParameter("@msAmount", SqlDbType.Int));
            ps[3].Value = sbl.MsAmount;
            ps.Add(new SqlParameter("@mssMoney", SqlDbType.Decimal));
            ps[4].Value = sbl.MsMoney;
            ps.Add(new SqlParameter("@mssRemark", SqlDbType.VarChar,50));
            ps[5].Value = sbl.MsRemark;
            // Parameter names are only placeholders; with no column list, the six values must
            // follow the table's column order.
            sql = "insert into StockBillLists values(@sId,@mssId,@msPrice,@msAmount,@mssMoney,@mssRemark)";
            sqlh.NonQuery(sql, ps, CommandType.Text);
        }

        /// <summary>
        /// 库存单子表更新
        /// </summary>
        /// <param name="sbl">库存单子表参数</param>
        public void DBStockBillListsUpdate(CStockBillLists sbl)
        {
            List<SqlParameter> ps = new List<SqlParameter>();
            ps.Add(new SqlParameter("@sId", SqlDbType.VarChar, 20));
            ps[0].Value = sbl.SId;
            ps.Add(new SqlParameter("@msId", SqlDbType.Int));
            ps[1].Value = sbl.MsId;
            ps.Add(new SqlParameter("@msPrice", SqlDbType.Decimal));
            ps[2].Value = sbl.MsPrice;
            ps.Add(new SqlParameter("@msAmount", SqlDbType.Int));
            ps[3].Value = sbl.MsAmount;
            ps.Add(new SqlParameter("@msMoney", SqlDbType.Decimal));
            ps[4].Value = sbl.MsMoney;
            // The price becomes the plain mean of the stored and new prices, while amount and
            // money are summed: stored 10.00, 3, 30.00 plus 14.00, 2, 28.00 gives 12.00, 5, 58.00.
            // The mean ignores amounts, and the remark is left as it was.
            sql = "update StockBillLists set msPrice=(msPrice+@msPrice)/2,msAmount=msAmount+@msAmount,msMoney=msMoney+@msMoney where sId=@sId and msId=@msId";
            sqlh.NonQuery(sql, ps, CommandType.Text);
        }
        /// <summary>
        /// Returns an empty list when the bill has no lines.
        /// </summary>
        public List<CStockBillLists> DBStockBillListsQueryId(string sId)
        {
            List<CStockBillLists> sbl = new List<CStockBillLists>();
            List<SqlParameter> ps = new List<SqlParameter>();
            ps.Add(new SqlParameter("@sId", SqlDbType.VarChar, 20));
            ps[0].Value = sId;
            sql = "select msId from StockBillLists where sId=@sId";
            dr = sqlh.RQuery(sql, ps, CommandType.Text);
            while (dr.Read())
            {
                // Only MsId is filled; the other members keep their defaults.
                CStockBillLists s = new CStockBillLists();
                s.MsId = Convert.ToInt32(dr["msId"]);
                sbl.Add(s);
            }
            dr.Close();
            return sbl;
        }
    }
}
