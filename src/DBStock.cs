/*
 * Records and reads stock bills. GetNewCG gets a fresh bill number from a stored procedure, and
 * DBStockInssert writes the bill header into Stock. The query methods return DataSets that join
 * Stock with Employees and FillShops, or join bill lines with evnotra_KC_Menus. The sId column
 * links a header to its StockBillLists rows, which DBStockQueryXX joins back by that number.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CashRegister.Common;
using System.Data.SqlClient;
using System.Data;
namespace DA
{
    public class DBStock:IDisposable
    {
        
        string sql;
        SqlHelpers sqlh;

        DataSet ds;

        public DBStock()
        {
            sqlh = new SqlHelpers();
        }

        public DBStock(SqlHelpers sh)
        {
            sqlh = sh;
        }


        public void Dispose()
        {
            sqlh.Dispose();
        }
        //获取自动生成的账单编号
        public string GetNewCG()
        {
            List<SqlParameter> paramList = new List<SqlParameter>();
            paramList.Add(new SqlParameter("@id", SqlDbType.VarChar,20));
            // The procedure writes the new number into this output parameter. Its value can be
            // read only after NonQuery has run, and the declared size of 20 limits its length.
            paramList[0].Direction = ParameterDirection.Output;
            sql = "pro_getNewCG";
            sqlh.NonQuery(sql, paramList, CommandType.StoredProcedure);

            return paramList[0].Value.ToString();
        }

        //添加账单(库存总账)信息
        public void DBStockInssert(CStock s)
        {
            List<SqlParameter> paramList = new List<SqlParameter>();
            paramList.Add(new SqlParameter("@sId", SqlDbType.VarChar, 20));
            paramList[0].Value = s.CsId1;
            paramList.Add(new SqlParameter("@sDate", SqlDbType.DateTime));
            paramList[1].Value = s.CsDate1;
            paramList.Add(new SqlParameter("@fsId", SqlDbType.Int));
            paramList[2].Value = s.CfsId1;
            paramList.Add(new SqlParameter("@eId", SqlDbType.Int));
            paramList[3].Value = s.CeId1;
            paramList.Add(new SqlParameter("@sMoney", SqlDbType.Decimal));
            paramList[4].Value = s.CsMoney1;
            paramList.Add(new SqlParameter("@sRemark", SqlDbType.VarChar, 50));
            paramList[5].Value = s.SRemark;

            // Values map to Stock's columns by position, so the parameter order must match the
            // table's column order.
            sql = "insert into Stock values(@sId,@sDate,@fsId,@eId,@sMoney,@sRemark)";
            sqlh.ExcuteInsertUpdateDelete(sql, paramList);
        }
        //查询账单，记录
        public DataSet DBStockQuery()
        {
            // The inner joins drop any bill whose eId or fsId has no matching Employees or
            // FillShops row.
            sql = "select s.sId,s.sDate,fs.fsName,e.eName,s.sMoney,s.sRemark from Employees e inner join Stock s on e.eId=s.eId inner join FillShops fs on s.fsId=fs.fsId";
            ds = sqlh.ExcuteSelect(sql, "ESF", null);
            return ds;

        }
        //根据，账单编号查询账单详细信息
        public DataSet DBStockQueryXX(string sId)
        {
            List<SqlParameter> paramList = new List<SqlParameter>();
            paramList.Add(new SqlParameter("@sId", SqlDbType.VarChar, 20));
            paramList[0].Value = sId;
            // Returns one row per bill line for the given sId. The inner join leaves out lines
            // whose msId has no evnotra_KC_Menus row.
            sql = "select s.sId,sb.msId,ms.msName,sb.msPrice,sb.msAmount,sb.msMoney,sb.msRemark from evnotra_KC_Menus ms inner join StockBillLists sb on ms.msId=sb.msId inner join Stock s on sb.sId=s.sId where s.sId=@sId";
            ds = sqlh.ExcuteSelect(sql, "ESF", paramList);
            return ds;

        }
        //根据时间查询账单、记录
        public DataSet DBStockDateQuery(DateTime start, DateTime end)
        {
            List<SqlParameter> paramList = new List<SqlParameter>();
            paramList.Add(new SqlParameter("@start", SqlDbType.DateTime));
            paramList[0].Value = start;
            paramList.Add(new SqlParameter("@end", SqlDbType.DateTime));
            paramList[1].Value = end;
            // Both bounds are inclusive. An end value of midnight on a day excludes bills timed
            // later that same day.
            sql = "select s.sId,s.sDate,fs.fsName,e.eName,s.sMoney,s.sRemark from Employees e inner join Stock s on e.eId=s.eId inner join FillShops fs on s.fsId=fs.fsId where s.sDate>=@start and s.sDate<=@end";
            ds = sqlh.ExcuteSelect(sql, "ESF", paramList);
            return ds;

        }
    }
}
