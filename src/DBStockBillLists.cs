/*
 * Maintains the line items of a stock bill in StockBillLists, keyed by the bill number sId
 * together with msId. DBStockBillListsQueryId lists the msIds already on a bill. Insert adds a new
 * line. Update merges into an existing line by adding to its quantity and money instead of
 * replacing them, so it has an effect only when a line for that sId and msId already exists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CashRegister.Common;
using System.Data.SqlClient;
using System.Data;
namespace DA
{
    public class DBStockBillLists:IDisposable
    {
        
        string sql;
        SqlHelpers sqlh;

        SqlDataReader dr;

        public DBStockBillLists()
        {
            sqlh = new SqlHelpers();
        }

        public DBStockBillLists(SqlHelpers sh)
        {
            sqlh = sh;
        }


        public void Dispose()
        {
            sqlh.Dispose();
        }
        //添加账单的详细信息
        public void DBStockBillListsInsert(CStockBillLists sbl)
        {
            List<SqlParameter> paramList = new List<SqlParameter>();
            paramList.Add(new SqlParameter("@sId", SqlDbType.VarChar, 20));
            paramList[0].Value = sbl.SId;
            paramList.Add(new SqlParameter("@mssId", SqlDbType.Int));
            paramList[1].Value = sbl.MsId;
            paramList.Add(new SqlParameter("@msPrice", SqlDbType.Decimal));
            paramList[2].Value = sbl.MsPrice;
            paramList.Add(new SqlParameter("@msAmount", SqlDbType.Int));
            paramList[3].Value = sbl.MsAmount;
            paramList.Add(new SqlParameter("@mssMoney", SqlDbType.Decimal));
            paramList[4].Value = sbl.MsMoney;
            paramList.Add(new SqlParameter("@mssRemark", SqlDbType.VarChar, 50));
            paramList[5].Value = sbl.MsRemark;
            
            // The parameter names differ from the column names. The insert has no column list, so
            // only their positional order matters.
            sql = "insert into StockBillLists values(@sId,@mssId,@msPrice,@msAmount,@mssMoney,@mssRemark)";
            sqlh.NonQuery(sql, paramList, CommandType.Text);
        }
        //修改账单的详单信息
        public void DBStockBillListsUpdate(CStockBillLists sbl)
        {
            List<SqlParameter> paramList = new List<SqlParameter>();
            paramList.Add(new SqlParameter("@sId", SqlDbType.VarChar, 20));
            paramList[0].Value = sbl.SId;
            paramList.Add(new SqlParameter("@msId", SqlDbType.Int));
            paramList[1].Value = sbl.MsId;
            paramList.Add(new SqlParameter("@msPrice", SqlDbType.Decimal));
            paramList[2].Value = sbl.MsPrice;
            paramList.Add(new SqlParameter("@msAmount", SqlDbType.Int));
            paramList[3].Value = sbl.MsAmount;
            paramList.Add(new SqlParameter("@msMoney", SqlDbType.Decimal));
            paramList[4].Value = sbl.MsMoney;
            
            // Merges an incoming purchase into the stored line. For example, a stored price 10,
            // amount 5 and money 50 with incoming 14, 3 and 42 gives price 12, amount 8 and money
            // 92. If no line matches sId and msId, nothing changes.
            sql = "update StockBillLists set msPrice=(msPrice+@msPrice)/2,msAmount=msAmount+@msAmount,msMoney=msMoney+@msMoney where sId=@sId and msId=@msId";
            sqlh.NonQuery(sql, paramList, CommandType.Text);
        }
        //根据账单编号，查询菜肴编号
        public List<CStockBillLists> DBStockBillListsQueryId(string sId)
        {
            List<CStockBillLists> SBLs = new List<CStockBillLists>();
            List<SqlParameter> paramList = new List<SqlParameter>();
            paramList.Add(new SqlParameter("@sId", SqlDbType.VarChar, 20));
            paramList[0].Value = sId;
            // Only msId is filled in each returned CStockBillLists; every other property keeps its
            // default.
            sql = "select msId from StockBillLists where sId=@sId";
            dr = sqlh.RQuery(sql, paramList, CommandType.Text);
            while (dr.Read())
            {
                CStockBillLists CSL = new CStockBillLists();
                CSL.MsId = Convert.ToInt32(dr["msId"]);
                SBLs.Add(CSL);
            }
            dr.Close();
            return SBLs;

        }
    }
}
