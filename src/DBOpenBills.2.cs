using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.SqlClient;
using System.Data;
using Common;

namespace DA
{
    public class DBOpenBills : IDisposable
    {
        /// <summary>
        /// Holds the SQL text of the latest call; most methods overwrite it, so its value only
        /// reflects the most recent query.
        /// </summary>
        private string sql;
        private string sql1;
        /// <summary>
        /// Runs selects, readers and non-queries for this class; it is disposed with this object
        /// whichever constructor set it.
        /// </summary>
        private SqlHelpers sqlh;
        /// <summary>
        /// Keeps the DataSet from the member, bill-list and id lookups after returning it; each
        /// such call replaces it.
        /// </summary>
        private DataSet ds=null;
        /// <summary>
        /// Reader shared by the methods that read rows one at a time; each assigns a new reader
        /// here and closes it after reading, so two such calls on one instance must not overlap.
        /// </summary>
        private SqlDataReader dr=null;
       /// <summary>
       /// DBOpenBills的构造函数
       /// </summary>
        public DBOpenBills()
        {
            // Creates a helper owned by this object alone.
            sqlh = new SqlHelpers();
        }
        /// <summary>
        /// DBOpenBills的构造函数（参数:SqlHelpers类）
        /// </summary>
        /// <param name="sh">SqlHelpers类</param>
        public DBOpenBills(SqlHelpers sh)
        {
            // Keeps the caller's helper instead of creating one; Dispose on this object disposes
            // that same helper too.
            sqlh = sh;
        }
        /// <summary>
        /// SqlHelpers类实现方法
        /// </summary>
        public void Dispose()
        {
            // Disposes the helper whether it was created here or passed in.
            sqlh.Dispose();
        }
        /// <summary>
        /// 转义SQL字符串中的单引号
        /// </summary>
        private static string SqlText(object value)
        {
            // Doubles each single quote so the value stays one SQL string literal, e.g. it's
            // becomes it''s; null stays null, which string.Format then writes as nothing between
            // the quotes.
            return value == null ? null : value.ToString().Replace("'", "''");
        }
        /// <summary>
        /// 新建账单(参数:COpenBills op更新成功返回TRUE)
        /// </summary>
        /// <param name="op"></param>
        /// <returns></returns>
        public bool DBOpenBillsInsert(COpenBills op)
        {
            // Text values are quoted and escaped through SqlText, while the four amounts opMoney,
            // opSaveMoney, opClientPay and opCardPay are written unquoted in the form
            // string.Format gives them. The property CopTableRemark1 fills the column opTableMark.
            sql = string.Format("insert into OpenBills" +
                "(obId,TName,mId,opMoney,opSaveMoney,opClientPay,opRemark,opAddress,opCardPay,opTableMark,opPayType,opPerson)" +
                " values" +
                "('{0}','{1}','{2}',{3},{4},{5},'{6}','{7}',{8},'{9}','{10}','{11}')",
                SqlText(op.CobId1), SqlText(op.TName), SqlText(op.CmId1), op.CopMoney1, op.CopSaveMoney1, op.CopClientPay1, SqlText(op.CopRemark1), SqlText(op.CopAddress1), op.CopCardPay1, SqlText(op.CopTableRemark1),SqlText(op.CopPayType1),SqlText(op.CopPerson1));
            // Runs through the static SqlExecution helper rather than sqlh and returns its success
            // flag unchanged.
            bool result = SqlExecution.ExecuteSqlNoReturnedData(sql);
            return result;
        }
        /// <summary>
        /// 账单查询(返回查询结果)
        /// </summary>
        /// <returns></returns>
        public List<COpenBills> DBOpenBillsQuery()
        {
            List<COpenBills> t = new List<COpenBills>();
            // Returns every bill with opDeleteFlag '0', with no date filter and no ORDER BY, so
            // row order is whatever SQL Server produces.
            sql = "select obId,tName,opMoney,opSaveMoney,opClientPay,opRemark,opAddress,opCardPay,opTableMark from OpenBills where opDeleteFlag='0'";
            dr = sqlh.RQuery(sql);
            // Each row becomes one COpenBills; the amount columns go through Convert.ToDecimal, so
            // a NULL amount throws rather than becoming 0.
            while (dr.Read())
            {
                COpenBills op = new COpenBills();
                op.CobId1 = dr["obId"].ToString();
                op.TName = dr["tName"].ToString();
                op.CopMoney1 = Convert.ToDecimal(dr["opMoney"]);
                op.CopSaveMoney1 = Convert.ToDecimal(dr["opSaveMoney"]);
                op.CopClientPay1 = Convert.ToDecimal(dr["opClientPay"]);
                op.CopRemark1 = dr["opRemark"].ToString();
                op.CopAddress1 = dr["opAddress"].ToString();
                op.CopCardPay1 = Convert.ToDecimal(dr["opCardPay"].ToString());
                op.CopTableRemark1 = dr["opTableMark"].ToString();
                t.Add(op);
            }
            // Closing frees the shared dr for the next method that reads rows.
            dr.Close();
            return t;
        }
        /// <summary>
        /// 账单查询(参数:DateTime start,DateTime end返回查询结果)
        /// </summary>
        /// <returns></returns>
        public DataSet DBOpenBillsDateSet(DateTime start, DateTime end)
        {
            List<SqlParameter> p = new List<SqlParameter>();
            p.Add(new SqlParameter("@start", SqlDbType.DateTime));
            p[0].Value = start;
            p.Add(new SqlParameter("@end", SqlDbType.DateTime));
            p[1].Value = end;
            // The bill date comes from obId: subString(obId,3,8) takes characters 3 to 10, e.g.
            // 20240315, and the outer substrings rebuild 2024-03-15 for convert. That date is at
            // midnight, so an @end of 2024-03-15 14:00 still includes bills of that day, while an
            // @start of 2024-03-15 14:00 leaves them out. Columns carry display aliases.
            sql = "select obId as '账单号',tName as '账单类型',opMoney as '应收金额',opSaveMoney as '优惠金额',opClientPay as '实收金额'from OpenBills where convert(datetime,subString(subString(obId,3,8),1,4)+'-'+subString(subString(obId,3,8),5,2)+'-'+subString(subString(obId,3,8),7,2))>=@start and convert(datetime,subString(subString(obId,3,8),1,4)+'-'+subString(subString(obId,3,8),5,2)+'-'+subString(subString(obId,3,8),7,2))<=@end and opDeleteFlag='0'";
            // A local ds, not the shared field; the table in the set is named OpenBills.
            DataSet ds = sqlh.ExcuteSelect(sql, "OpenBills", p);
            return ds;
        }
        /// <summary>
        /// 账单查询(参数:DateTime start,DateTime end返回查询结果)
        /// </summary>
        /// <returns></returns>
        public DataTable DBOpenBillsDateTable(DateTime start, DateTime end)
        {
            // Returns only the first table of DBOpenBillsDateSet's result, with the same columns
            // and filter.
            return DBOpenBillsDateSet(start, end).Tables[0];
        }
        /// <summary>
        /// 账单查询打印(参数:DateTime start,DateTime end返回查询结果)
        /// </summary>
        /// <returns></returns>
        public List<COpenBills> DBOpenBillsDate(DateTime start, DateTime end)
        {
            List<COpenBills> t = new List<COpenBills>();
            List<SqlParameter> p = new List<SqlParameter>();
            p.Add(new SqlParameter("@start", SqlDbType.DateTime));
            p[0].Value = start;
            p.Add(new SqlParameter("@end", SqlDbType.DateTime));
            p[1].Value = end;
            // Same date window as DBOpenBillsDateSet, ordered by the yyyyMMdd part of obId and
            // then by characters 11 to 14 converted to int, so bills of one day follow in numeric
            // order of that part.
            sql = "select obId,tName,opMoney,opSaveMoney,opClientPay,opRemark,opAddress,opCardPay from OpenBills where convert(datetime,subString(subString(obId,3,8),1,4)+'-'+subString(subString(obId,3,8),5,2)+'-'+subString(subString(obId,3,8),7,2))>=@start and convert(datetime,subString(subString(obId,3,8),1,4)+'-'+subString(subString(obId,3,8),5,2)+'-'+subString(subString(obId,3,8),7,2))<=@end and opDeleteFlag='0' order by SUBSTRING(obId,3,8) asc,CONVERT(int,SUBSTRING(obId,11,4)) asc";
            // The parameter overload of RQuery binds @start and @end.
            dr = sqlh.RQuery(sql, p);
            while (dr.Read())
            {
                COpenBills op = new COpenBills();
                op.CobId1 = dr["obId"].ToString();
                op.TName = dr["tName"].ToString();
                op.CopMoney1 = Convert.ToDecimal(dr["opMoney"]);
                op.CopSaveMoney1 = Convert.ToDecimal(dr["opSaveMoney"]);
                op.CopClientPay1 = Convert.ToDecimal(dr["opClientPay"]);
                op.CopCardPay1 = Convert.ToDecimal(dr["opCardPay"]);
                op.CopRemark1 = dr["opRemark"].ToString();
                op.CopAddress1 = dr["opAddress"].ToString();
                t.Add(op);
            }
            dr.Close();
            return t;
        }
        /// <summary>
        /// 账单查询打印(参数:DateTime start,DateTime end返回查询结果)
        /// </summary>
        /// <returns></returns>
        public DataSet DBOpenBillsDateDateSet(DateTime start, DateTime end)
        {
            List<COpenBills> t = new List<COpenBills>();
            List<SqlParameter> p = new List<SqlParameter>();
            p.Add(new SqlParameter("@start", SqlDbType.DateTime));
            p[0].Value = start;
            p.Add(new SqlParameter("@end", SqlDbType.DateTime));
            p[1].Value = end;
            // Same filter as DBOpenBillsDate without its ordering, returned as a DataSet whose
            // table is named mms.
            sql = "select obId,tName,opMoney,opSaveMoney,opClientPay,opRemark,opAddress,opCardPay from OpenBills where convert(datetime,subString(subString(obId,3,8),1,4)+'-'+subString(subString(obId,3,8),5,2)+'-'+subString(subString(obId,3,8),7,2))>=@start and convert(datetime,subString(subString(obId,3,8),1,4)+'-'+subString(subString(obId,3,8),5,2)+'-'+subString(subString(obId,3,8),7,2))<=@end and opDeleteFlag='0'";

            return sqlh.ExcuteSelect(sql, "mms", p);
        }
        /// <summary>
        /// 账单查询打印(参数:DateTime dt返回查询结果)
        /// </summary>
        /// <returns></returns>
        public List<COpenBills> DBOpenBillDateAcountHistory(DateTime dt)
        {
            List<COpenBills> t = new List<COpenBills>();
            List<SqlParameter> p = new List<SqlParameter>();
            p.Add(new SqlParameter("@dt", SqlDbType.DateTime));
            p[0].Value = dt;
            // The day is picked by matching AccountDay to dt as yyMMdd text, e.g. 15 March 2024
            // gives 240315, and bills are kept when a joined Front line has msTime between that
            // day's AccountStart and AccEnd, both ends included. If no row has that AccountDay the
            // bounds are NULL and nothing matches; if several rows have it the scalar subquery
            // raises an error.
            sql = "select obId,tName,opMoney,opSaveMoney,opClientPay,opRemark,opAddress,opCardPay from OpenBills as o join Front as f on o.obId=f.tId " +
              "where msTime   between(select AccountStart from T_ACCOUNT_DATE where AccountDay='" + dt.ToString("yyMMdd") + "' )  " +
              "and (select AccEnd from T_ACCOUNT_DATE where AccountDay='" + dt.ToString("yyMMdd") + "') and opDeleteFlag='0'";
            dr = sqlh.RQuery(sql, p);
            while (dr.Read())
            {
                COpenBills op = new COpenBills();
                op.CobId1 = dr["obId"].ToString();
                op.TName = dr["tName"].ToString();
                op.CopMoney1 = Convert.ToDecimal(dr["opMoney"]);
                op.CopSaveMoney1 = Convert.ToDecimal(dr["opSaveMoney"]);
                op.CopClientPay1 = Convert.ToDecimal(dr["opClientPay"]);
                op.CopCardPay1 = Convert.ToDecimal(dr["opCardPay"]);
                op.CopRemark1 = dr["opRemark"].ToString();
                op.CopAddress1 = dr["opAddress"].ToString();
                t.Add(op);
            }
            dr.Close();
            return t;
        }
        /// <summary>
        /// 账单查询打印(参数:DateTime dt返回查询结果)
        /// </summary>
        /// <returns></returns>
        public List<COpenBills> DBOpenBillDateAcount(DateTime dt)
        {
            List<COpenBills> t = new List<COpenBills>();
            List<SqlParameter> p = new List<SqlParameter>();
            p.Add(new SqlParameter("@dt", SqlDbType.DateTime));
            p[0].Value = dt;

            // The window runs from the latest updatetime in T_ACCOUNT_DATE to dt in the sortable s
            // format, e.g. 2024-03-15T14:30:00, both ends included.
            sql = "select obId,tName,opMoney,opSaveMoney,opClientPay,opRemark,opAddress,opCardPay from OpenBills as o join Front as  f  on f.tId=o.obId where f.msTime between  (select MAX(updatetime) from T_ACCOUNT_DATE)  and '" + dt.ToString("s") + "' and opDeleteFlag='0'";
            dr = sqlh.RQuery(sql, p);
            while (dr.Read())
            {
                COpenBills op = new COpenBills();
                op.CobId1 = dr["obId"].ToString();
                op.TName = dr["tName"].ToString();
                op.CopMoney1 = Convert.ToDecimal(dr["opMoney"]);
                op.CopSaveMoney1 = Convert.ToDecimal(dr["opSaveMoney"]);
                op.CopClientPay1 = Convert.ToDecimal(dr["opClientPay"]);
                op.CopCardPay1 = Convert.ToDecimal(dr["opCardPay"]);
                op.CopRemark1 = dr["opRemark"].ToString();
                op.CopAddress1 = dr["opAddress"].ToString();
                t.Add(op);
            }
            dr.Close();
            return t;
        }
        //月账查询
        public DataSet DBOpenBillQueryEat(DateTime start, DateTime end)
        {
            List<SqlParameter> p = new List<SqlParameter>();
            p.Add(new SqlParameter("@start", SqlDbType.DateTime));
            p[0].Value = start;
            p.Add(new SqlParameter("@end", SqlDbType.DateTime));
            p[1].Value = end;
            // Grouping by tName and opPaytype gives one row per meal type and pay type pair, with
            // its summed amount, cash and card totals over the obId-date window.
            sql = "select tName,Sum(opMoney) as '总金额',Sum(opClientPay) as '现金',Sum(opCardPay) as '会员卡',opPaytype from OpenBills where convert(datetime,subString(subString(obId,3,8),1,4)+ '-' +subString(subString(obId,3,8),5,2)+'-'+subString(subString(obId,3,8),7,2))>=@start and convert(datetime,subString(subString(obId,3,8),1,4)+'-'+subString(subString(obId,3,8),5,2)+'-'+subString(subString(obId,3,8),7,2))<=@end and opDeleteFlag='0' group by tName,opPaytype";
            return sqlh.ExcuteSelect(sql, "OpenBill", p);
        }

        public DataSet DBOpenBillQueryEatAcount(DateTime dt)
        {
            // Same grouping as DBOpenBillQueryEat but over bills joined to Front in the period
            // since the latest updatetime, with English column aliases.
            sql = "select tName,Sum(opMoney) as 'Money',Sum(opClientPay) as 'ClientPay', Sum(opCardPay) as 'CardPay',opPaytype from OpenBills as o join Front as f on o.obId=f.tId where msTime between (select MAX(updatetime) From T_ACCOUNT_DATE) and '" + dt.ToString("s") + "' and opDeleteFlag='0' group by tName,opPaytype";

            // Passes null for the parameter list because the date is written into the text.
            return sqlh.ExcuteSelect(sql, "OpenBill", null);

        }

        public DataSet DBOpenBillQueryEatAcountHistory(DateTime dt)
        {
            // History form: the window is AccountStart to AccEnd of the T_ACCOUNT_DATE row for
            // dt's yyMMdd day.
            sql = "select tName,Sum(opMoney) as 'Money',Sum(opClientPay) as 'ClientPay', Sum(opCardPay) as 'CardPay',opPaytype from OpenBills as o join Front as f on o.obId=f.tId where msTime  between (select AccountStart from T_ACCOUNT_DATE where AccountDay='" + dt.ToString("yyMMdd") + "') and (select AccEnd from T_ACCOUNT_DATE where AccountDay='" + dt.ToString("yyMMdd") + "') and opDeleteFlag='0' group by tName,opPaytype";

            return sqlh.ExcuteSelect(sql, "OpenBill", null);

        }


        public DataSet DBOpenBillPayType(DateTime start, DateTime end)
        {
            List<SqlParameter> p = new List<SqlParameter>();
            p.Add(new SqlParameter("@start", SqlDbType.DateTime));
            p[0].Value = start;
            p.Add(new SqlParameter("@end", SqlDbType.DateTime));
            p[1].Value = end;
            // One row per tName with the total, the row count Cmoney and pinjun, which is the
            // average turned into text and cut to its first 6 characters; text 1234.5678 becomes
            // 1234.5, so the cut truncates instead of rounding.
            sql = "select Sum(opMoney) as 'Money',tName,SUBSTRING(CONVERT(varchar,avg(opMoney)),1,6) as pinjun,Count(opMoney) as Cmoney  from OpenBills where convert(datetime,subString(subString(obId,3,8),1,4)+ '-' +subString(subString(obId,3,8),5,2)+'-'+subString(subString(obId,3,8),7,2))>=@start and convert(datetime,subString(subString(obId,3,8),1,4)+'-'+subString(subString(obId,3,8),5,2)+'-'+subString(subString(obId,3,8),7,2))<=@end and opDeleteFlag='0' group by tName";
            return sqlh.ExcuteSelect(sql, "OpenBill", p);
        }

        public DataSet DBOpPayType(DateTime start, DateTime end)
        {
            List<SqlParameter> p = new List<SqlParameter>();
            p.Add(new SqlParameter("@start", SqlDbType.DateTime));
            p[0].Value = start;
            p.Add(new SqlParameter("@end", SqlDbType.DateTime));
            p[1].Value = end;
            // Totals per payment type come from opPayType rows windowed by PTTime, not by obId,
            // both ends included; the joined bill's flag still decides whether a payment counts.
            sql = "select opt.PTPayType as '付款类型',sum(opt.PTMoney) as '付款总额' from opPayType opt  join OpenBills obs on opt.obID=obs.obId where opt.PTTime >=@start and opt.PTTime <=@end and obs.opDeleteFlag='0' group by opt.PTPayType";
            return sqlh.ExcuteSelect(sql, "OpenBill", p);
        }


        public DataSet DBOpenBillPayTypeAcount(DateTime dt)
        {
            // Same columns as DBOpenBillPayType over the period since the latest updatetime; uses
            // the ExcuteSelect overload without parameters and names the table M.
            sql = "select Sum(opMoney) as 'Money',tName,SUBSTRING(CONVERT(varchar,avg(opMoney)),1,6) as pinjun,Count(opMoney) as Cmoney  from OpenBills  as o join Front as f on o.obId=f.tId  where msTime between (select max(updatetime) from T_ACCOUNT_DATE)  and '" + dt.ToString("s") + "' and opDeleteFlag='0'   group by tName";
            return sqlh.ExcuteSelect(sql, "M");

        }

        public DataSet DBOpenBillPayTypeAcountHistory(DateTime dt)
        {
            // History form of DBOpenBillPayTypeAcount for the AccountDay matching dt.
            sql = "select Sum(opMoney) as 'Money',tName,SUBSTRING(CONVERT(varchar,avg(opMoney)),1,6) as pinjun,Count(opMoney) as Cmoney  from OpenBills  as o join Front as f on o.obId=f.tId  where msTime between   (select AccountStart from T_ACCOUNT_DATE where AccountDay='" + dt.ToString("yyMMdd") + "' ) and (select AccEnd from T_ACCOUNT_DATE where AccountDay='" + dt.ToString("yyMMdd") + "') and opDeleteFlag='0'   group by tName";
            return sqlh.ExcuteSelect(sql, "M");

        }

        public DataSet DBOpenBillPayType1(DateTime start, DateTime end)
        {
            List<SqlParameter> p = new List<SqlParameter>();
            p.Add(new SqlParameter("@start", SqlDbType.DateTime));
            p[0].Value = start;
            p.Add(new SqlParameter("@end", SqlDbType.DateTime));
            p[1].Value = end;
            // Like DBOpenBillPayType but grouped by opPaytype, giving one row per payment type.
            sql = "select  Sum(opMoney) as 'Money',SUBSTRING(CONVERT(varchar,avg(opMoney)),1,6) as pinjun,Count(opMoney) as Cmoney,opPaytype from OpenBills where convert(datetime,subString(subString(obId,3,8),1,4)+ '-' +subString(subString(obId,3,8),5,2)+'-'+subString(subString(obId,3,8),7,2))>=@start and convert(datetime,subString(subString(obId,3,8),1,4)+'-'+subString(subString(obId,3,8),5,2)+'-'+subString(subString(obId,3,8),7,2))<=@end and opDeleteFlag='0' group by opPaytype";
            return sqlh.ExcuteSelect(sql, "OpenBill", p);
        }

        public DataSet DBOpenBillPayType1Acount(DateTime dt)
        {
            // Period form: bills joined to Front since the latest updatetime, grouped by
            // opPaytype.
            sql = "select  Sum(opMoney) as 'Money',SUBSTRING(CONVERT(varchar,avg(opMoney)),1,6) as pinjun,Count(opMoney) as Cmoney,opPaytype from OpenBills as o join Front as f on f.tId= o.obId where msTime between (select MAX( updatetime) from T_ACCOUNT_DATE) and '" + dt.ToString("s") + "' and opDeleteFlag='0' group by opPaytype";
            return sqlh.ExcuteSelect(sql, "OpenBill", null);
        }

        public DataSet DBOpenBillPayType1AcountHistory(DateTime dt)
        {
            // History form for the AccountDay matching dt.
            sql = "select  Sum(opMoney) as 'Money',SUBSTRING(CONVERT(varchar,avg(opMoney)),1,6) as pinjun,Count(opMoney) as Cmoney,opPaytype from OpenBills as o join Front as f on f.tId= o.obId where msTime  between (select AccountStart from T_ACCOUNT_DATE where AccountDay='" + dt.ToString("yyMMdd") + "' ) and (select AccEnd from T_ACCOUNT_DATE where AccountDay='" + dt.ToString("yyMMdd") + "') and opDeleteFlag='0' group by opPaytype";
            return sqlh.ExcuteSelect(sql, "OpenBill", null);
        }
        /// <summary>
        /// 得到银行卡支付
        /// </summary>
        /// <returns></returns>
        public decimal GetAllBankPay(DateTime dt)
        {
            // Sums opClientPay of bills with opPayType '银行卡' for one day: dt becomes yyMMdd text
            // such as 240315, which SQL Server converts to a date for comparison with the midnight
            // date built from obId, so both bounds select that single day.
            sql = "select SUM(opClientPay) as 'bankpay' from OpenBills where convert(datetime,subString(subString(obId,3,8),1,4)+'-'+subString(subString(obId,3,8),5,2)+'-'+subString(subString(obId,3,8),7,2))>='" + dt.ToString("yyMMdd") + "' and convert(datetime,subString(subString(obId,3,8),1,4)+'-'+subString(subString(obId,3,8),5,2)+'-'+subString(subString(obId,3,8),7,2))<='" + dt.ToString("yyMMdd") + "' and opDeleteFlag='0' and opPayType='银行卡'";
            dr = sqlh.RQuery(sql);
            dr.Read();
            decimal j = 0;
            // When nothing matches, SUM yields NULL, whose text is empty; Convert then throws a
            // FormatException, the empty catch swallows it and j stays 0.
            try
            {
                j = Convert.ToDecimal(dr[0].ToString());
            }
            catch (Exception) { }
            dr.Close();
            return j;
        }

        /// <summary>
        /// 月账查询
        /// </summary>

        public decimal GetAllBankPayAcount(DateTime dt)
        {
            // Sums payment records, opPayType.PTMoney with PTPaytype '银行卡', paid between the
            // latest AccEnd and dt; this differs from GetAllBankPay, which reads the bill's own
            // opClientPay.
            sql = "select SUM(opt.PTMoney) from opPayType opt  join OpenBills ob on ob.obId=opt.obID  where opt.PTTime  between (select max(AccEnd) from T_ACCOUNT_DATE)   and '" + dt.ToString("s") + "' and ob.opDeleteFlag='0' and opt.PTPaytype='银行卡'";
            dr = sqlh.RQuery(sql);
            dr.Read();
            decimal j = 0;
            try
            {
                // As in GetAllBankPay, a NULL sum ends in the catch and the method returns 0.
                j = Convert.ToDecimal(dr[0].ToString());
            }
            catch (Exception) { }

            dr.Close();
            return j;

        }

        public decimal GetAllBankPayAcountHistory(DateTime dt)
        {
            // min() keeps each bound a single value even when several rows share the AccountDay,
            // taking the earliest start and the earliest end.
            sql = " select SUM(opt.PTMoney) from opPayType opt  join OpenBills ob on ob.obId=opt.obID where opt.PTTime  between  (select min(AccountStart) from T_ACCOUNT_DATE where AccountDay='" + dt.ToString("yyMMdd") + "') and  (select min(AccEnd) from T_ACCOUNT_DATE where AccountDay='" + dt.ToString("yyMMdd") + "') and ob. opDeleteFlag='0' and opt.PTPaytype='银行卡' ";
            dr = sqlh.RQuery(sql);
            dr.Read();
            decimal j = 0;
            try
            {
                j = Convert.ToDecimal(dr[0].ToString());
            }
            catch (Exception) { }

            dr.Close();
            return j;

        }
        /// <summary>
        /// 团购
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        public decimal GetAlltuangou(DateTime dt)
        {
            // Payment records of type '团购' since the latest AccEnd up to dt.
            sql = "select SUM(opt.PTMoney) from opPayType opt  join OpenBills ob on ob.obId=opt.obID where opt.PTTime  between (select MAX(AccEnd) from T_ACCOUNT_DATE)   and  '" + dt.ToString("s") + "'  and ob. opDeleteFlag='0' and opt.PTPaytype='团购' ";
            dr = sqlh.RQuery(sql);
            dr.Read();
            decimal j = 0;
            try
            {
                j = Convert.ToDecimal(dr[0].ToString());
            }
            catch (Exception) { }
            dr.Close();
            return j;


        }

        public decimal GetAlltuangouHistory(DateTime dt)
        {
            // History form for '团购' over the AccountDay matching dt.
            sql = " select SUM(opt.PTMoney) from opPayType opt  join OpenBills ob on ob.obId=opt.obID where opt.PTTime  between  (select min(AccountStart) from T_ACCOUNT_DATE where AccountDay='" + dt.ToString("yyMMdd") + "') and  (select min(AccEnd) from T_ACCOUNT_DATE where AccountDay='" + dt.ToString("yyMMdd") + "') and ob. opDeleteFlag='0' and opt.PTPaytype='团购' ";
            dr = sqlh.RQuery(sql);
            dr.Read();
            decimal j = 0;
            try
            {
                j = Convert.ToDecimal(dr[0].ToString());
            }
            catch (Exception) { }

            dr.Close();
            return j;

        }
        /// <summary>
        /// 得到餐券
        /// </summary>
        /// <returns></returns>
        public decimal GetAllcanjuan(DateTime dt)
        {
            // Payment records of type '餐券' since the latest AccEnd up to dt.
            sql = "select SUM(opt.PTMoney) from opPayType opt  join OpenBills ob on ob.obId=opt.obID where opt.PTTime  between (select MAX(AccEnd) from T_ACCOUNT_DATE)   and  '" + dt.ToString("s") + "'  and ob. opDeleteFlag='0' and opt.PTPaytype='餐券' ";
            dr = sqlh.RQuery(sql);
            dr.Read();
            decimal j = 0;
            try
            {
                j = Convert.ToDecimal(dr[0].ToString());
            }
            catch (Exception) { }
            dr.Close();
            return j;

        }

        public decimal GetAllcanjuanHistory(DateTime dt)
        {
            // History form for '餐券' over the AccountDay matching dt.
            sql = " select SUM(opt.PTMoney) from opPayType opt  join OpenBills ob on ob.obId=opt.obID where opt.PTTime  between  (select min(AccountStart) from T_ACCOUNT_DATE where AccountDay='" + dt.ToString("yyMMdd") + "') and  (select min(AccEnd) from T_ACCOUNT_DATE where AccountDay='" + dt.ToString("yyMMdd") + "') and ob. opDeleteFlag='0' and opt.PTPaytype='餐券' ";
            dr = sqlh.RQuery(sql);
            dr.Read();
            decimal j = 0;
            try
            {
                j = Convert.ToDecimal(dr[0].ToString());
            }
            catch (Exception) { }
            dr.Close();
            return j;

        }

        /// <summary>
        /// 得到会员卡支付
        /// </summary>
        /// <returns></returns>
        public decimal GetAllCardPay(DateTime dt)
        {
            // Sums opCardPay, not opClientPay, of bills paid by '会员卡' on the single day dt, dated
            // by obId.
            sql = "select SUM(opCardPay) as 'cardpay' from OpenBills where convert(datetime,subString(subString(obId,3,8),1,4)+'-'+subString(subString(obId,3,8),5,2)+'-'+subString(subString(obId,3,8),7,2))>='" + dt.ToString("yyMMdd") + "' and convert(datetime,subString(subString(obId,3,8),1,4)+'-'+subString(subString(obId,3,8),5,2)+'-'+subString(subString(obId,3,8),7,2))<='" + dt.ToString("yyMMdd") + "' and opDeleteFlag='0' and opPayType='会员卡'";
            dr = sqlh.RQuery(sql);
            dr.Read();
            decimal j = 0;
            try
            {
                j = Convert.ToDecimal(dr[0].ToString());
            }
            catch (Exception) { }
            dr.Close();
            return j;

        }
        /// <summary>
        /// 月账
        /// </summary>

        public decimal GetAllCardPayAcount(DateTime dt)
        {
            // Payment records of type '会员卡' since the latest AccEnd up to dt.
            sql = "select SUM(opt.PTMoney) from opPayType opt  join OpenBills ob on ob.obId=opt.obID  where opt.PTTime  between (select max(AccEnd) from T_ACCOUNT_DATE)   and  '" + dt.ToString("s") + "'  and ob.opDeleteFlag='0' and opt.PTPaytype='会员卡' ";
            dr = sqlh.RQuery(sql);
            dr.Read();
            decimal j = 0;
            try
            {
                j = Convert.ToDecimal(dr[0].ToString());
            }
            catch (Exception) { }

            dr.Close();
            return j;

        }

        public decimal GetPointPayAccount(DateTime dt)
        {
            // Payment records of type '积分' since the latest AccEnd up to dt.
            sql = "select SUM(opt.PTMoney) from opPayType opt  join OpenBills ob on ob.obId=opt.obID  where opt.PTTime  between (select max(AccEnd) from T_ACCOUNT_DATE)   and  '" + dt.ToString("s") + "'  and ob.opDeleteFlag='0' and opt.PTPaytype='积分' ";
            dr = sqlh.RQuery(sql);
            dr.Read();
            decimal j = 0;
            try
            {
                j = Convert.ToDecimal(dr[0].ToString());
            }
            catch (Exception) { }

            dr.Close();
            return j;

        }

        /// <summary>
        /// History form for '会员卡' over the AccountDay matching dt.
        /// </summary>
        public decimal GetAllCardPayAcountHistory(DateTime dt)
        {
            sql = " select SUM(opt.PTMoney) from opPayType opt  join OpenBills ob on ob.obId=opt.obID where opt.PTTime  between  (select min(AccountStart) from T_ACCOUNT_DATE where AccountDay='" + dt.ToString("yyMMdd") + "') and  (select min(AccEnd) from T_ACCOUNT_DATE where AccountDay='" + dt.ToString("yyMMdd") + "') and ob. opDeleteFlag='0' and opt.PTPaytype='会员卡' ";
            dr = sqlh.RQuery(sql);
            dr.Read();
            decimal j = 0;
            try
            {
                j = Convert.ToDecimal(dr[0].ToString());
            }
            catch (Exception) { }
            dr.Close();
            return j;

        }
        public decimal GetAllPointPayAcountHistory(DateTime dt)
        {
            // History form for '积分' over the AccountDay matching dt.
            sql = " select SUM(opt.PTMoney) from opPayType opt  join OpenBills ob on ob.obId=opt.obID where opt.PTTime  between  (select min(AccountStart) from T_ACCOUNT_DATE where AccountDay='" + dt.ToString("yyMMdd") + "') and  (select min(AccEnd) from T_ACCOUNT_DATE where AccountDay='" + dt.ToString("yyMMdd") + "') and ob. opDeleteFlag='0' and opt.PTPaytype='积分' ";
            dr = sqlh.RQuery(sql);
            dr.Read();
            decimal j = 0;
            try
            {
                j = Convert.ToDecimal(dr[0].ToString());
            }
            catch (Exception) { }

            dr.Close();
            return j;

        }

        /// <summary>
        /// 得到现金
        /// </summary>
        /// <returns></returns>
        public decimal GetAllRealPay(DateTime dt)
        {
            // Sums opClientPay of bills paid by '现金' on the single day dt, dated by obId.
            sql = "select SUM(opClientPay) as 'realpay' from OpenBills where convert(datetime,subString(subString(obId,3,8),1,4)+'-'+subString(subString(obId,3,8),5,2)+'-'+subString(subString(obId,3,8),7,2))>='" + dt.ToString("yyMMdd") + "' and convert(datetime,subString(subString(obId,3,8),1,4)+'-'+subString(subString(obId,3,8),5,2)+'-'+subString(subString(obId,3,8),7,2))<='" + dt.ToString("yyMMdd") + "' and opDeleteFlag='0' and opPayType='现金'";
            dr = sqlh.RQuery(sql);
            dr.Read();
            decimal j = 0;
            try
            {
                j = Convert.ToDecimal(dr[0].ToString());
            }
            catch (Exception) { }
            dr.Close();
            return j;

        }
        /// <summary>
        /// 月账查询
        /// </summary>

        public decimal GetAllRealPayAcount(DateTime dt)
        {
            // Payment records of type '现金' since the latest AccEnd up to dt.
            sql = "select SUM(opt.PTMoney) from opPayType opt  join OpenBills ob on ob.obId=opt.obID where opt.PTTime  between (select MAX(AccEnd) from T_ACCOUNT_DATE)   and  '" + dt.ToString("s") + "'  and ob. opDeleteFlag='0' and opt.PTPaytype='现金' ";
            dr = sqlh.RQuery(sql);
            dr.Read();
            decimal j = 0;
            try
            {
                j = Convert.ToDecimal(dr[0].ToString());
            }
            catch (Exception) { }

            dr.Close();
            return j;

        }

        public decimal GetAllRealPayAcountHistory(DateTime dt)
        {
            // History form for '现金' over the AccountDay matching dt.
            sql = " select SUM(opt.PTMoney) from opPayType opt  join OpenBills ob on ob.obId=opt.obID where opt.PTTime  between  (select min(AccountStart) from T_ACCOUNT_DATE where AccountDay='" + dt.ToString("yyMMdd") + "') and  (select min(AccEnd) from T_ACCOUNT_DATE where AccountDay='" + dt.ToString("yyMMdd") + "') and ob. opDeleteFlag='0' and opt.PTPaytype='现金' ";
            dr = sqlh.RQuery(sql);
            dr.Read();
            decimal j = 0;
            try
            {
                j = Convert.ToDecimal(dr[0].ToString());
            }
            catch (Exception) { }

            dr.Close();
            return j;

        }
        /// <summary>
        /// 得到总外卖量
        /// </summary>
        /// <returns></returns>
        public int GetAllTakeOut(DateTime dt)
        {
            // count(tName) counts the joined OpenBills and Front rows of type '吧台外卖' whose msTime
            // lies between the latest AccEnd and dt.
            sql = "select count(tName) as 'allTakeOut' from OpenBills as o join Front as f on f.tId=o.obId  where msTime between (select MAX(AccEnd) from T_ACCOUNT_DATE) and '" + dt.ToString("s") + "' and opDeleteFlag='0' and tName='吧台外卖'";
            dr = sqlh.RQuery(sql);
            dr.Read();
            int k = 0;
            // A NULL value or a failed conversion lands in the catch and leaves k at 0.
            try
            {
                k = Convert.ToInt32(dr[0].ToString());
            }
            catch (Exception) { }
            dr.Close();
            return k;
        }

        public int GetAllTakeOutHistory(DateTime dt)
        {
            // History form; the tables are joined without aliases, matching obId to tId.
            sql = "select count(tName) as 'allTakeOut' from OpenBills join Front on obId=tId  where msTime between (select min(AccountStart) from T_ACCOUNT_DATE where AccountDay='" + dt.ToString("yyMMdd") + "')  and (select min(AccEnd) from T_ACCOUNT_DATE where AccountDay='" + dt.ToString("yyMMdd") + "')  and opDeleteFlag='0' and tName='吧台外卖' ";
            dr = sqlh.RQuery(sql);
            dr.Read();
            int k = 0;
            try
            {
                k = Convert.ToInt32(dr[0].ToString());
            }
            catch (Exception) { }
            dr.Close();
            return k;
        }
        /// <summary>
        /// 得到吧台类型的营业额
        /// </summary>
        /// <returns></returns>
        public decimal DBOpenBilTypeBaTai(DateTime dt)
        {
            // Sums opMoney of '吧台堂食' bills dated dt by obId, using the same yyMMdd single-day
            // comparison as GetAllBankPay.
            sql = "select SUM(opMoney) as SumMoney from OpenBills  where convert(datetime,subString(subString(obId,3,8),1,4)+'-'+subString(subString(obId,3,8),5,2)+'-'+subString(subString(obId,3,8),7,2))>='" + dt.ToString("yyMMdd") + "' and convert(datetime,subString(subString(obId,3,8),1,4)+'-'+subString(subString(obId,3,8),5,2)+'-'+subString(subString(obId,3,8),7,2))<='" + dt.ToString("yyMMdd") + "' and tName='吧台堂食' and opDeleteFlag='0' ";
            dr = sqlh.RQuery(sql);
            dr.Read();
            decimal j = 0;
            try
            {
                j = Convert.ToDecimal(dr[0].ToString());
            }
            catch (Exception) { }
            dr.Close();
            return j;
        }


        /// <summary>
        /// 得到吧台类型的桌数
        /// </summary>
        /// <returns></returns>
        public decimal DBOpenBilCountBaTai(DateTime dt)
        {
            // Counts '吧台堂食' bills dated dt by obId; without a join each bill is one row.
            sql = "select count(tName) as 'CountName' from OpenBills  where convert(datetime,subString(subString(obId,3,8),1,4)+'-'+subString(subString(obId,3,8),5,2)+'-'+subString(subString(obId,3,8),7,2))>='" + dt.ToString("yyMMdd") + "' and convert(datetime,subString(subString(obId,3,8),1,4)+'-'+subString(subString(obId,3,8),5,2)+'-'+subString(subString(obId,3,8),7,2))<='" + dt.ToString("yyMMdd") + "' and tName='吧台堂食' and opDeleteFlag='0' ";
            dr = sqlh.RQuery(sql);
            dr.Read();
            decimal j = 0;
            try
            {
                j = Convert.ToDecimal(dr[0].ToString());
            }
            catch (Exception) { }
            dr.Close();
            return j;
        }

        /// <summary>
        /// 营业查询得到餐类型的金额（吧台型）
        /// </summary>
        /// <returns></returns>
        public decimal DBOpenBilTypeBaTaiAcount(DateTime dt)
        {
            // Sums PTMoney of payment records paid between the latest AccEnd and dt whose bill has
            // tName '吧台堂食'.
            sql = "select SUM(PTMoney) from opPayType as op join OpenBills as o on op.obID=o.obID " +
               " where PTTime between   (select MAX(AccEnd) from T_ACCOUNT_DATE)      and '" + dt.ToString("s") + "'      " +
               "    and tName='吧台堂食' and o.opDeleteFlag='0'   ";

            dr = sqlh.RQuery(sql);
            dr.Read();
            decimal j = 0;
            try
            {
                j = Convert.ToDecimal(dr[0].ToString());
            }
            catch (Exception) { }
            dr.Close();
            return j;
        }
        /// <summary>
        /// 营业查询得到餐类型的金额（外卖型）
        /// </summary>
        /// <returns></returns>
        public decimal DBOpenBilTypeWaiDaiAcount(DateTime dt)
        {
            // Same as DBOpenBilTypeBaTaiAcount for tName '外带'.
            sql = "select SUM(PTMoney) from opPayType as op join OpenBills as o on op.obID=o.obID " +
               " where PTTime between   (select MAX(AccEnd) from T_ACCOUNT_DATE)      and '" + dt.ToString("s") + "'      " +
               "    and tName='外带' and o.opDeleteFlag='0'   ";

            dr = sqlh.RQuery(sql);
            dr.Read();
            decimal j = 0;
            try
            {
                j = Convert.ToDecimal(dr[0].ToString());
            }
            catch (Exception) { }
            dr.Close();
            return j;
        }

        /// <summary>
        /// History form for '吧台堂食' over the AccountDay matching dt.
        /// </summary>
        public decimal DBOpenBilTypeBaTaiAcountHistory(DateTime dt)
        {
            sql = "select SUM(PTMoney) from opPayType as op join OpenBills  as o on op.obID=o.obID   " +
            " where PTTime between (select min(AccountStart)  from T_ACCOUNT_DATE where AccountDay= '" + dt.ToString("yyMMdd") + "' )  " +
            "      and (select min(AccEnd)  from T_ACCOUNT_DATE where AccountDay=  '" + dt.ToString("yyMMdd") + "'  )   " +
            "         and tName='吧台堂食'   and o.opDeleteFlag='0' ";
            dr = sqlh.RQuery(sql);
            dr.Read();
            decimal j = 0;
            try
            {
                j = Convert.ToDecimal(dr[0].ToString());
            }
            catch (Exception) { }
            dr.Close();
            return j;
        }

        /// <summary>
        /// History form for '外带' over the AccountDay matching dt.
        /// </summary>
        public decimal DBOpenBilTypeWaidaiAcountHistory(DateTime dt)
        {
            sql = "select SUM(PTMoney) from opPayType as op join OpenBills  as o on op.obID=o.obID   " +
            " where PTTime between (select min(AccountStart)  from T_ACCOUNT_DATE where AccountDay= '" + dt.ToString("yyMMdd") + "' )  " +
            "      and (select min(AccEnd)  from T_ACCOUNT_DATE where AccountDay=  '" + dt.ToString("yyMMdd") + "'  )   " +
            "         and tName='外带'   and o.opDeleteFlag='0' ";
            dr = sqlh.RQuery(sql);
            dr.Read();
            decimal j = 0;
            try
            {
                j = Convert.ToDecimal(dr[0].ToString());
            }
            catch (Exception) { }
            dr.Close();
            return j;
        }

        //吧台堂食桌数
        public decimal DBOpenBilCountBaTaiAcount(DateTime dt)
        {
            // The derived table keeps one row per distinct bill id and tName, so counting it
            // grouped by tName gives the number of '吧台堂食' bills with Front lines in the open
            // period; a bill with four lines counts once. With no such bills no row comes back,
            // reading dr[0] throws inside the try and 0 is returned.
            sql = " select count(tName) as 'tName'  from ( select distinct f.tId , ob.tName  from OpenBills ob  join Front f  on f.tId=ob.obId where f.msTime between   (select MAX(AccEnd) from T_ACCOUNT_DATE)     and   '" + dt.ToString("s") + "'    and tName='吧台堂食' and ob.opDeleteFlag='0' ) as  newtable group by tName   ";
            dr = sqlh.RQuery(sql);
            dr.Read();
            decimal j = 0;
            try
            {
                j = Convert.ToDecimal(dr[0].ToString());
            }
            catch (Exception) { }
            dr.Close();
            return j;
        }


        //外带桌数
        public decimal DBOpenBilCountWaidaiAcount(DateTime dt)
        {
            // Same distinct-bill count as DBOpenBilCountBaTaiAcount for tName '外带'.
            sql = " select count(tName) as 'tName'  from ( select distinct f.tId , ob.tName  from OpenBills ob  join Front f  on f.tId=ob.obId where f.msTime between   (select MAX(AccEnd) from T_ACCOUNT_DATE)     and   '" + dt.ToString("s") + "'    and tName='外带' and ob.opDeleteFlag='0' ) as  newtable group by tName   ";
            

            dr = sqlh.RQuery(sql);
            dr.Read();
            decimal j = 0;
            try
            {
                j = Convert.ToDecimal(dr[0].ToString());
            }
            catch (Exception) { }
            dr.Close();
            return j;
        }



        public decimal DBOpenBilCountBaTaiAcountHistory(DateTime dt)
        {
            sql = "select count(tName) as 'tName'  from ( select distinct f.tId , ob.tName  from OpenBills ob  join Front f  on f.tId=ob.obId " +
               " where f.msTime between (select min(AccountStart) from T_ACCOUNT_DATE where AccountDay='" + dt.ToString("yyMMdd") + "')  " +
               "and (select min(AccEnd) from T_ACCOUNT_DATE where AccountDay='" + dt.ToString("yyMMdd") + "'   and tName='吧台堂食' and ob.opDeleteFlag='0' )) as  newtable group by tName";

            dr = sqlh.RQuery(sql);
            dr.Read();
            // Any failure in reading or converting, including an empty result, returns 0.
            decimal j = 0;
            try
            {
                j = Convert.ToDecimal(dr[0].ToString());
            }
            catch (Exception) { }
            dr.Close();
            return j;
        }



        public decimal DBOpenBilCountWaidaiAcountHistory(DateTime dt)
        {
            sql = "select count(tName) as 'tName'  from ( select distinct f.tId , ob.tName  from OpenBills ob  join Front f  on f.tId=ob.obId " +
               " where f.msTime between (select min(AccountStart) from T_ACCOUNT_DATE where AccountDay='" + dt.ToString("yyMMdd") + "')  " +
               "and (select min(AccEnd) from T_ACCOUNT_DATE where AccountDay='" + dt.ToString("yyMMdd") + "'   and tName='外带' and ob.opDeleteFlag='0' )) as  newtable group by tName";


            dr = sqlh.RQuery(sql);
            dr.Read();
            decimal j = 0;
            try
            {
                j = Convert.ToDecimal(dr[0].ToString());
            }
            catch (Exception) { }
            dr.Close();
            return j;
        }
        /// <summary>
        /// 营业查询得到餐类型外带金额
        /// </summary>
        /// <returns></returns>
        public decimal DBOpenBilTypeWaiMaiAcount(DateTime dt)
        {
            // Same as DBOpenBilTypeBaTaiAcount for tName '吧台外卖'.
            sql = "select SUM(PTMoney) from opPayType as op join OpenBills as o on op.obID=o.obID " +
               " where PTTime between   (select MAX(AccEnd) from T_ACCOUNT_DATE)      and '" + dt.ToString("s") + "'      " +
               "    and tName='吧台外卖' and o.opDeleteFlag='0'   ";

            dr = sqlh.RQuery(sql);
            dr.Read();
            decimal j = 0;
            try
            {
                j = Convert.ToDecimal(dr[0].ToString());
            }
            catch (Exception) { }
            dr.Close();
            return j;
        }

        public decimal DBOpenBilTypeWaiMaiAcountHistory(DateTime dt)
        {
            // History form for '吧台外卖' over the AccountDay matching dt.
            sql = "select SUM(PTMoney) from opPayType as op join OpenBills  as o on op.obID=o.obID   " +
            " where PTTime between (select min(AccountStart)  from T_ACCOUNT_DATE where AccountDay= '" + dt.ToString("yyMMdd") + "' )  " +
            "      and (select min(AccEnd)  from T_ACCOUNT_DATE where AccountDay=  '" + dt.ToString("yyMMdd") + "'  )   " +
            "         and tName='吧台外卖'   and o.opDeleteFlag='0' ";
            dr = sqlh.RQuery(sql);
            dr.Read();
            decimal j = 0;
            try
            {
                j = Convert.ToDecimal(dr[0].ToString());
            }
            catch (Exception) { }
            dr.Close();
            return j;
        }

        public decimal DBOpenBilCountWaiMaiAcountHistory(DateTime dt)
        {
            sql = "select count(tName) as 'tName'  from ( select distinct f.tId , ob.tName  from OpenBills ob  join Front f  on f.tId=ob.obId " +
               " where f.msTime between (select min(AccountStart) from T_ACCOUNT_DATE where AccountDay='" + dt.ToString("yyMMdd") + "')  " +
               "and (select min(AccEnd) from T_ACCOUNT_DATE where AccountDay='" + dt.ToString("yyMMdd") + "'   and tName='吧台外卖' and ob.opDeleteFlag='0' )) as  newtable group by tName";
            dr = sqlh.RQuery(sql);
            dr.Read();
            decimal j = 0;
            try
            {
                j = Convert.ToDecimal(dr[0].ToString());
            }
            catch (Exception) { }
            dr.Close();
            return j;
        }

        //外卖桌数
        public decimal DBOpenBillCountWaiMaiAcount(DateTime dt)
        {
            // Same distinct-bill count as DBOpenBilCountBaTaiAcount for tName '吧台外卖'.
            sql = " select count(tName) as 'tName'  from ( select distinct f.tId , ob.tName  from OpenBills ob  join Front f  on f.tId=ob.obId where f.msTime between   (select MAX(AccEnd) from T_ACCOUNT_DATE)     and   '" + dt.ToString("s") + "'    and tName='吧台外卖' and ob.opDeleteFlag='0' ) as  newtable group by tName   ";
            dr = sqlh.RQuery(sql);
            dr.Read();
            decimal j = 0;
            try
            {
                j = Convert.ToDecimal(dr[0].ToString());
            }
            catch (Exception) { }
            dr.Close();
            return j;
        }


        /// <summary>
        /// 得到吧台类型的桌数
        /// </summary>
        /// <returns></returns>
        public decimal DBOpenBillCountBaTai(DateTime dt)
        {
            // Same query shape as DBOpenBilCountBaTai, returning the count of '吧台堂食' bills dated
            // dt by obId.
            sql = "select count(tName) as SumCount from OpenBills  where convert(datetime,subString(subString(obId,3,8),1,4)+'-'+subString(subString(obId,3,8),5,2)+'-'+subString(subString(obId,3,8),7,2))>='" + dt.ToString("yyMMdd") + "' and convert(datetime,subString(subString(obId,3,8),1,4)+'-'+subString(subString(obId,3,8),5,2)+'-'+subString(subString(obId,3,8),7,2))<='" + dt.ToString("yyMMdd") + "' and tName='吧台堂食' and opDeleteFlag='0' ";
            dr = sqlh.RQuery(sql);
            dr.Read();
            decimal j = 0;
            try
            {
                j = Convert.ToDecimal(dr[0].ToString());
            }
            catch (Exception) { }
            dr.Close();
            return j;

        }
        /// <summary>
        /// 得到外卖类型的营业额
        /// </summary>
        /// <returns></returns>
        public decimal DBOpenBilTypeWaiMai(DateTime dt)
        {
            // Sums opMoney of '吧台外卖' bills dated dt by obId.
            sql = "select SUM(opMoney) as SumMoney from OpenBills where convert(datetime,subString(subString(obId,3,8),1,4)+'-'+subString(subString(obId,3,8),5,2)+'-'+subString(subString(obId,3,8),7,2))>='" + dt.ToString("yyMMdd") + "' and convert(datetime,subString(subString(obId,3,8),1,4)+'-'+subString(subString(obId,3,8),5,2)+'-'+subString(subString(obId,3,8),7,2))<='" + dt.ToString("yyMMdd") + "' and  tName='吧台外卖' and opDeleteFlag='0' ";
            dr = sqlh.RQuery(sql);
            dr.Read();
            decimal j = 0;
            try
            {
                j = Convert.ToDecimal(dr[0].ToString());
            }
            catch (Exception) { }
            dr.Close();
            return j;

        }

        /// <summary>
        /// 得到外卖类型的桌数
        /// </summary>
        /// <returns></returns>
        public decimal DBOpenBilCountWaiMai(DateTime dt)
        {
            // Counts '吧台外卖' bills dated dt by obId.
            sql = "select count(tName) as SumCount from OpenBills where convert(datetime,subString(subString(obId,3,8),1,4)+'-'+subString(subString(obId,3,8),5,2)+'-'+subString(subString(obId,3,8),7,2))>='" + dt.ToString("yyMMdd") + "' and convert(datetime,subString(subString(obId,3,8),1,4)+'-'+subString(subString(obId,3,8),5,2)+'-'+subString(subString(obId,3,8),7,2))<='" + dt.ToString("yyMMdd") + "' and  tName='吧台外卖' and opDeleteFlag='0' ";
            dr = sqlh.RQuery(sql);
            dr.Read();
            decimal j = 0;
            try
            {
                j = Convert.ToDecimal(dr[0].ToString());
            }
            catch (Exception) { }
            dr.Close();
            return j;

        }
        //营业查询饮食时间段统计
        /// <summary>
        /// 按时间段统计合计金额
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        public DataSet DBFrontSumMoney(DateTime dt)
        {
            // Style 120 gives text like 2024-03-15 14:05:00, so characters 12 and 13 are the hour
            // and a 14:05 line is labelled 14--15, while 23:40 becomes 23--00 because dateadd
            // rolls into the next day. The inner query sums per msTime, the outer sums per label,
            // and labels sort as text, which the two-digit hours keep in time order. The window
            // ends at the server's GETDATE(), not at dt.
            sql = "select  SUM(SumMoney) as 'SumMoney',interval from ( select substring(CONVERT(varchar, f.mstime, 120 ),12,2)+'--'+     substring(CONVERT(varchar, dateadd(hour,1,f.mstime), 120 ),12,2) as 'interval' ,SUM(f.msMoney) as 'SumMoney'   from Front f join OpenBills ob on ob.obId=f.tId  where f.msTime between (select MAX(accend) from T_ACCOUNT_DATE) and GETDATE() and ob.opDeleteFlag=0   group by f.msTime) as newtable group by interval order by interval ";
            return sqlh.ExcuteSelect(sql, "NewTable");
        }
        /// <summary>
        /// 月账查询
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        public DataSet DBFrontSumMoneyPeople(DateTime dt)
        {
            // The derived table keeps one row per distinct bill, person count and hour label, so a
            // bill whose Front lines fall in two hours adds its opperson to both; the window runs
            // from the latest AccEnd to dt.
            sql = "select SUM(SumPerson) as 'SumPerson',interval   from (      select distinct ob.obId,ob.opperson as 'SumPerson' ,            substring(CONVERT(varchar, f.mstime, 120 ),12,2)+'--'+             substring(CONVERT(varchar, dateadd(hour,1,f.mstime), 120 ),12,2)  as 'interval'              from OpenBills ob  join Front f on f.tId=ob.obId     where f.msTime                 between (select max(AccEnd) from T_ACCOUNT_DATE) and                '" + dt.ToString("s") + "'     and ob.opDeleteFlag='0'             group by ob.obId, f.msTime,ob.opperson,f.msMoney ) as newtable  group by interval order by interval  ";
            return sqlh.ExcuteSelect(sql, "NewTable");


        }

        /// <summary>
        /// 按时间段统计总人数查询
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        public DataSet DBFrontSumMoneyHistoryPeople(DateTime dt)
        {
            // History form of DBFrontSumMoneyPeople for the AccountDay matching dt.
            sql = " select SUM(SumPerson) as 'SumPerson',interval   from (      select distinct ob.obId,ob.opperson as 'SumPerson' ,            substring(CONVERT(varchar, f.mstime, 120 ),12,2)+'--'+             substring(CONVERT(varchar, dateadd(hour,1,f.mstime), 120 ),12,2)  as 'interval'              from OpenBills ob  join Front f on f.tId=ob.obId               where f.msTime       between (select min(AccountStart) from T_ACCOUNT_DATE where AccountDay= '" + dt.ToString("yyMMdd") + "'  )                 and (select min(AccEnd) from T_ACCOUNT_DATE where  AccountDay= '" + dt.ToString("yyMMdd") + "'   ) and ob.opDeleteFlag=0                    group by ob.obId, f.msTime,ob.opperson,f.msMoney ) as newtable  group by interval order by interval    ";
            return sqlh.ExcuteSelect(sql, "NewTable");


        }

        public DataSet DBFrontSumMoneyHistory(DateTime dt)
        {
            // History form of DBFrontSumMoney, windowed by the AccountDay matching dt instead of
            // ending at GETDATE().
            sql = "select  SUM(SumMoney) as 'SumMoney',interval from ( select substring(CONVERT(varchar, f.mstime, 120 ),12,2)+'--'+     substring(CONVERT(varchar, dateadd(hour,1,f.mstime), 120 ),12,2) as 'interval' ,SUM(f.msMoney) as 'SumMoney'   from Front f join OpenBills ob on ob.obId=f.tId    where f.msTime       between (select min(AccountStart) from T_ACCOUNT_DATE where AccountDay= '" + dt.ToString("yyMMdd") + "'  )                and (select min(AccEnd) from T_ACCOUNT_DATE where  AccountDay= '" + dt.ToString("yyMMdd") + "'   ) and ob.opDeleteFlag=0   group by f.msTime) as newtable group by interval    order by interval   ";
            return sqlh.ExcuteSelect(sql, "NewTable");


        }






        /// <summary>
        /// 按时间查询按小时统计营业额
        /// </summary>
        /// <param name="startTime"></param>
        /// <param name="endTime"></param>
        /// <returns></returns>
        public DataSet DBFrontSumMoneyByHour(DateTime startTime, DateTime endTime)
        {
            // SUBSTRING from position 0 with length 12 returns the first 11 characters of the
            // style 120 text, e.g. 2024-03-15 with a trailing space, so rows group by calendar day
            // and hour label. The start bound is inclusive and the end exclusive.
            sql = "select  substring  (CONVERT(varchar, f.msTime, 120 ),0,12) as '时间', (substring(CONVERT(varchar, f.msTime, 120 ),12,2)+'--'+substring(CONVERT(varchar, dateadd(HOUR,1,f.msTime), 120 ),12,2))  as '时间段',  SUM(f.msMoney) as '金额' from Front f join OpenBills obs on f.tId = obs.obId where f.msTime >=@startTime  and f.msTime <@endTime and obs.opDeleteFlag='0' group by substring  (CONVERT(varchar, f.msTime, 120 ),0,12) ,(substring(CONVERT(varchar, f.msTime, 120 ),12,2)+'--'+substring(CONVERT(varchar, dateadd(HOUR,1,f.msTime), 120 ),12,2)) order by  substring  (CONVERT(varchar, f.msTime, 120 ),0,12) ";
            List<SqlParameter> p = new List<SqlParameter>();
            p.Add(new SqlParameter("@startTime", SqlDbType.DateTime));
            p[0].Value = startTime;
            p.Add(new SqlParameter("@endTime", SqlDbType.DateTime));
            p[1].Value = endTime;
            return sqlh.ExcuteSelect(sql, "NewTable", p);
        }
        /// <summary>
        /// 营业报表(选取时间段营业额营业量及营业额营业量)
        /// </summary>
        /// <param name="starTime"></param>
        /// <param name="endTime"></param>
        /// <returns></returns>
        public DataSet DBPeriodSum(DateTime starTime, DateTime endTime)
        {
            // Sums Front.msMoney directly between the inclusive bounds without joining OpenBills,
            // and echoes both bounds as columns so the single result row carries its own period.
            sql = "select sum(f.msMoney) as '总金额',@starTime as '开始时间',@endTime as '结束时间' from Front f where f.mstime>=@starTime and f.mstime <=@endTime";
            List<SqlParameter> p = new List<SqlParameter>();

            p.Add(new SqlParameter("@starTime", SqlDbType.DateTime));
            p[0].Value = starTime;
            p.Add(new SqlParameter("@endTime", SqlDbType.DateTime));
            p[1].Value = endTime;
            return sqlh.ExcuteSelect(sql, "front", p);
        }
        #region
        /// <summary>
        /// 得到会员账单
        /// </summary>
        /// <returns></returns>
        public DataSet DBOpenBillsMemberBills()
        {
            // Lists every member bill, flagged ones included, ordered by the yyyyMMdd part of obId
            // as an int, e.g. 20240315.
            sql = "select  m.mId,m.mName,m.mCardNum,op.obId,op.tName,op.opMoney,op.opClientPay,op.opRemark from Members m inner join OpenBills op on m.mId=op.mId order by CONVERT(int,SUBSTRING(op.obId,3,8))";
            ds = sqlh.ExcuteSelect(sql, "OM");
            return ds;
        }
        /// <summary>
        /// 按会员编号查询账单
        /// </summary>
        /// <param name="mId"></param>
        /// <returns></returns>
        public DataSet DBOpenBillsMemberIDBills(string mId)
        {
            List<SqlParameter> p = new List<SqlParameter>();
            // The parameter is sized 50, so a longer value is cut to 50 characters when sent.
            p.Add(new SqlParameter("@mId", SqlDbType.VarChar,50));
            p[0].Value = mId;
            sql = "select m.mId,m.mName,m.mCardNum,op.obId,op.tName,op.opMoney,op.opRemark from Members m inner join OpenBills op on m.mId=op.mId where m.mId=@mId and op.opDeleteFlag=0 ";
            ds = sqlh.ExcuteSelect(sql, "OM", p);
            return ds;
        }
        /// <summary>
        /// 按会员卡号查询账单
        /// </summary>
        /// <param name="mCardNum"></param>
        /// <returns></returns>
        public DataSet DBOpenBillsMemberCardNumBills(string mCardNum)
        {
            List<SqlParameter> p = new List<SqlParameter>();
            p.Add(new SqlParameter("@mCardNum", SqlDbType.VarChar,50));
            p[0].Value = mCardNum;
            sql = "select m.mId,m.mCardNum,m.mName,op.obId,op.tName,op.opMoney,op.opClientPay,op.opRemark from Members m inner join OpenBills op on m.mId=op.mId where m.mCardNum=@mCardNum and op.opDeleteFlag=0";
            ds = sqlh.ExcuteSelect(sql, "OM", p);
            return ds;
        }
        /// <summary>
        /// 按会员姓名查询账单
        /// </summary>
        /// <param name="mName"></param>
        /// <returns></returns>
        public DataSet DBOpenBillsMemberNameBills(string mName)
        {
            List<SqlParameter> p = new List<SqlParameter>();
            p.Add(new SqlParameter("@mName", SqlDbType.VarChar,20));
            p[0].Value = mName;
            sql = "select m.mId,m.mName,m.mCardNum,op.obId,op.tName,op.opMoney,op.opClientPay,op.opRemark from Members m inner join OpenBills op on m.mId=op.mId where m.mName=@mName and op.opDeleteFlag=0";
            ds = sqlh.ExcuteSelect(sql, "OM", p);
            return ds;
        }
        /// <summary>
        /// 按会员姓名快速查询账单
        /// </summary>
        /// <param name="mSpell"></param>
        /// <returns></returns>
        public DataSet DBOpenBillsMemberSpell(string mSpell)
        {
            List<SqlParameter> p = new List<SqlParameter>();
            p.Add(new SqlParameter("@mspell", SqlDbType.VarChar, 20));
            p[0].Value = mSpell;
            // Prefix match: @mspell plus % finds every spelling that starts with the input, so an
            // empty input matches all members with bills, and % or _ typed by the user act as
            // wildcards.
            sql = "select m.mId,m.mCardNum,m.mName,m.mSpell,op.obId,op.tName,op.opMoney,op.opClientPay,op.opRemark from Members m inner join OpenBills op on m.mId=op.mId where mSpell like @mspell+'%' and op.opDeleteFlag=0";
            ds = sqlh.ExcuteSelect(sql, "OM", p);
            return ds;
        }
        /// <summary>
        /// 账单查询编辑菜品
        /// </summary>
        /// <param name="zdId"></param>
        /// <returns></returns>
        public DataSet DBOpenBillsRoomsBillList(string zdId)
        {
            List<SqlParameter> p = new List<SqlParameter>();
            p.Add(new SqlParameter("@zdId", SqlDbType.VarChar,20));
            p[0].Value = zdId;
            // Lists the dishes recorded for bill zdId in BillConsume with their menu type, price,
            // quantity and amount.
            sql = "select mt.mtName,m.msId,m.msName,m.msPrice,bc.msAmount,bc.msMoney from MenuType mt inner join Menus m on mt.mtId=m.mtId inner join BillConsume bc on m.msId=bc.msId where bc.obId=@zdId";
            ds = sqlh.ExcuteSelect(sql, "MMO", p);
            return ds;
        }
        /// <summary>
        /// 账单查询编辑前台菜品
        /// </summary>
        /// <param name="tsId"></param>
        /// <returns></returns>
        public DataSet DBOpenBillsFrontBillList(string tsId)
        {
            List<SqlParameter> p = new List<SqlParameter>();
            p.Add(new SqlParameter("@tsId", SqlDbType.VarChar,20));
            p[0].Value = tsId;
            // Same columns as DBOpenBillsRoomsBillList, read from the Front lines whose tId is
            // tsId.
            sql = "select mt.mtName,m.msId,m.msName,m.msPrice,f.msAmount,f.msMoney from MenuType mt inner join Menus m on mt.mtId=m.mtId inner join Front f on m.msId=f.msId where f.tId=@tsId";
            ds = sqlh.ExcuteSelect(sql, "MMF", p);
            return ds;
        }

        public DataSet DBOpenBillsFrontBillListAcount(string tsId)
        {
            List<SqlParameter> p = new List<SqlParameter>();
            p.Add(new SqlParameter("@tsId", SqlDbType.VarChar, 20));
            p[0].Value = tsId;
            // Runs the same query as DBOpenBillsFrontBillList.
            sql = "select mt.mtName,m.msId,m.msName,m.msPrice,f.msAmount,f.msMoney from MenuType mt inner join Menus m on mt.mtId=m.mtId inner join Front f on m.msId=f.msId where f.tId=@tsId";
            ds = sqlh.ExcuteSelect(sql, "MMF", p);
            return ds;
        }

        /// <summary>
        /// 账单查询编辑菜品数据查找
        /// </summary>
        /// <param name="zdId"></param>
        /// <returns></returns>
        public DataSet DBOpenBillsRoomsBillListbb(string zdId)
        {
            string strcon = SqlHelper.strconn;
            string proname = "pro_BillListbb";
            object[] param = { zdId };
            // Calls the stored procedure pro_BillListbb on SqlHelper's connection string, passing
            // zdId as its only argument value.
            return SqlHelper.ExecuteDataset(strcon, proname, param);
        }
        /// <summary>
        /// 账单查询编辑前台菜品数据查找
        /// </summary>
        /// <param name="zdId"></param>
        /// <returns></returns>
        public DataSet DBOpenBillsFrontBillListbb(string zdId)
        {
            string strcon = SqlHelper.strconn;
            string proname = "pro_QTBillListbb";
            object[] param = { zdId };
            // Calls pro_QTBillListbb in the same way as DBOpenBillsRoomsBillListbb.
            return SqlHelper.ExecuteDataset(strcon, proname, param);
        }

        #endregion
        /// <summary>
        /// 账单管理-删除
        /// </summary>
        /// <param name="rid"></param>
        /// <returns></returns>
        public bool DBOpenBillsDelete(string rid)
        {
            // Removes the row for good, so unlike DBOpenBillsFlagDelete the bill no longer shows
            // in SingleStep either.
            sql = "DELETE FROM OpenBills WHERE obId ='" + SqlText(rid) + "'";
            bool result = SqlExecution.ExecuteSqlNoReturnedData(sql);
            return result;
        }

        public bool DBOpenBillsFlagDelete(string rid)
        {
            // Sets the flag to '1', which hides the bill from the queries that require
            // opDeleteFlag '0' and makes SingleStep list it.
            sql = "update OpenBills set opDeleteFlag = '1' where obId='" + SqlText(rid) + "';";
            bool result = SqlExecution.ExecuteSqlNoReturnedData(sql);
            return result;
        }

        /// <summary>
        /// 账单管理-读取
        /// </summary>
        /// <param name="rid"></param>
        /// <returns></returns>
        public DataSet GetById(string rid)
        {
            List<SqlParameter> p = new List<SqlParameter>();
            p.Add(new SqlParameter("@obId", SqlDbType.VarChar, 50));
            p[0].Value = rid;

            // No flag filter, so a flagged bill is still returned.
            sql = "select * from OpenBills where obId=@obId";
            ds = sqlh.ExcuteSelect(sql, "OpenBills", p);
            return ds;
        }

        public DataSet GetByIdAcount(string rid)
        {
            List<SqlParameter> p = new List<SqlParameter>();
            p.Add(new SqlParameter("@obId", SqlDbType.VarChar, 50));
            p[0].Value = rid;

            // Runs the same query as GetById.
            sql = "select * from OpenBills where obId=@obId";
            ds = sqlh.ExcuteSelect(sql, "OpenBills", p);

            return ds;
        }




        /// <summary>
        /// 删除并计算折扣
        /// </summary>
        /// <param name="obId">订单号</param>
        /// <param name="mId">菜品ID</param>
        /// <param name="num">数量</param>
        /// <param name="user">操作人</param>
        /// <returns></returns>
        public decimal DeleteBillItem(string obId, int mId, int num, string user)
        {
            List<SqlParameter> p = new List<SqlParameter>();
            p.Add(new SqlParameter("@obId", SqlDbType.VarChar, 50));
            p[0].Value = obId;
            p.Add(new SqlParameter("@msId", SqlDbType.Int));
            p[1].Value = mId;
            p.Add(new SqlParameter("@number", SqlDbType.Int));
            p[2].Value = num;
            p.Add(new SqlParameter("@operator", SqlDbType.NVarChar, 50));
            p[3].Value = user;
            // Money output parameter; the value set before the call is replaced by what
            // pro_DeleteBillItem writes, and that result is read once NonQuery returns.
            SqlParameter prret = new SqlParameter("@return", SqlDbType.Money);
            prret.Value = num;
            prret.Direction = ParameterDirection.Output;
            p.Add(prret);
            sql = "pro_DeleteBillItem";
            // The procedure name is passed as the command text with CommandType.StoredProcedure.
            sqlh.NonQuery(sql, p, CommandType.StoredProcedure);
            return Convert.ToDecimal(prret.Value);
        }

        /// <summary>
        /// 得到均价(吧台版)
        /// </summary>
        /// <returns></returns>
        public DataSet DBBillAvgMsMoney(DateTime dt)
        {
            // Divides the summed menu prices by the summed opPerson and cuts the result and the
            // price total to 6 characters of text; a person total of 0 makes SQL Server raise a
            // divide-by-zero error.
            sql = "select substring(convert(varchar,SUM(m.msPrice)/SUM(opPerSon)),1,6) as AvgMoney,substring(CONVERT(varchar, Sum(m.msPrice)),1,6) as SumPrice,Sum(opPerson) as SumPerson from OpenBills as Ob join Front  as f on ob.obId=f.tId join Menus as m on m.msId=f.msId where convert(datetime,subString (subString(obId,3,8),1,4)+'-'+subString(subString(obId,3,8),5,2)+'-'+subString  (subString(obId,3,8),7,2))>='" + dt.ToString("yyMMdd") + "' and convert(datetime,subString(subString(obId,3,8),1,4)+'-'+  subString(subString(obId,3,8),5,2)+'-'+subString(subString(obId,3,8),7,2))<='" + dt.ToString("yyMMdd") + "' and opDeleteFlag='0'";
            return sqlh.ExcuteSelect(sql, "F");
        }

        public DataSet DBBillAvgMsMoneyAcount(DateTime dt)
        {
            // The derived table groups by bill, person count, line amount and time, which
            // collapses the copies the opPayType join makes when a bill has several payment rows,
            // and the outer query adds up the remaining msMoney values for the open period.
            sql = "select  sum(SumMoney) as 'SumPrice'  from  (  select f.msMoney as 'SumMoney' from OpenBills ob join Front f on f.tId=ob.obId "+
                  "  join opPayType o on o.obID=ob.obId "+
              "      where f.msTime  between (select max(AccEnd) from T_ACCOUNT_DATE ) and    '" + dt.ToString("s") + "'  and ob.opDeleteFlag='0'    group by ob.obId, ob.opperson ,f.msMoney,f.msTime ) as newtable     ";
            return sqlh.ExcuteSelect(sql, "F");
        }


        public DataSet DBBillAvgMsMoneyAcountPeople(DateTime dt)
        {
            // Distinct bill id and opperson pairs leave one person count per bill, and the outer
            // SUM adds them for bills with Front lines and payment rows in the open period.
            sql = "select SUM( SumPerson) as 'SumPerson' from  (     select distinct ob.obId ,ob.opperson as 'SumPerson' "+
                 " from OpenBills ob join Front f on f.tId=ob.obId" +
                 "  join opPayType o on o.obID=ob.obId " +
                 "  where f.msTime  between (select max(AccEnd) from T_ACCOUNT_DATE ) and    '" + dt.ToString("s") + "' "+
                 "  and ob.opDeleteFlag='0' " +
                 "      group by ob.obId, ob.opperson ,f.msMoney,f.msTime ) as newtable   ";
            return sqlh.ExcuteSelect(sql, "F");
        }




        public DataSet DBBillAvgMsMoneyAcountHistory(DateTime dt)
        {
            // History form of DBBillAvgMsMoneyAcount for the AccountDay matching dt.
            sql = "select  sum(SumMoney) as 'SumPrice'  from  (  select f.msMoney as 'SumMoney' from OpenBills ob join Front f on f.tId=ob.obId" +
                 "  join opPayType o on o.obID=ob.obId" +
              "      where f.msTime       between (select min(AccountStart) from T_ACCOUNT_DATE where AccountDay= '" + dt.ToString("yyMMdd") + "'  )                 and (select min(AccEnd) from T_ACCOUNT_DATE where  AccountDay= '" + dt.ToString("yyMMdd") + "'   )  and ob.opDeleteFlag=0   group by ob.obId, ob.opperson ,f.msMoney,f.msTime ) as newtable     ";
  
            return sqlh.ExcuteSelect(sql, "F");
        }

        public DataSet DBBillAvgMsMoneyAcountHistoryPeople(DateTime dt)
        {
            // History form of DBBillAvgMsMoneyAcountPeople for the AccountDay matching dt.
            sql = "select SUM( SumPerson) as 'SumPerson' from  (     select distinct ob.obId ,ob.opperson as 'SumPerson'" +
                  "  from OpenBills ob join Front f on f.tId=ob.obId"+
                 "  join opPayType o on o.obID=ob.obId" +
              "      where f.msTime       between (select min(AccountStart) from T_ACCOUNT_DATE where AccountDay= '" + dt.ToString("yyMMdd") + "'  )                 and (select min(AccEnd) from T_ACCOUNT_DATE where  AccountDay= '" + dt.ToString("yyMMdd") + "'   )   and ob.opDeleteFlag=0             group by ob.obId, ob.opperson ,f.msMoney,f.msTime ) as newtable             ";
           
            return sqlh.ExcuteSelect(sql, "F");
        }


        /// <summary>
        /// 销售汇总
        /// </summary>
        /// <param name="startTime"></param>
        /// <param name="endTime"></param>
        /// <returns></returns>
        public DataSet SalesSummary(DateTime startTime, DateTime endTime)
        {
            // CONVERT(datetime, substring(obid,3,8)) reads 20240315 as a date, style 120 and the
            // 11-character cut give 2024-03-15 with a trailing space, and that text is converted
            // back to datetime when compared with the parameters, so the start is inclusive and
            // the end exclusive.
            sql = "select SUBSTRING ( convert(varchar,CONVERT(datetime, substring(obs.obid,3,8)),120),0,12)  as '时间', obs.obid as '订单号' ,obs.tName as '用餐类型' ,obs.mid as '宾客类型',  obs.opPerson as '人数' , obs.opMoney as '金额'  from OpenBills obs  where  SUBSTRING ( convert(varchar,CONVERT(datetime, substring(obs.obid,3,8)),120),0,12)>=@startTime and  SUBSTRING ( convert(varchar,CONVERT(datetime, substring(obs.obid,3,8)),120),0,12)<@endTime and obs.opDeleteFlag='0'";
            List<SqlParameter> p = new List<SqlParameter>();
            p.Add(new SqlParameter("@startTime", SqlDbType.DateTime));
            p[0].Value = startTime;
            p.Add(new SqlParameter("@endTime", SqlDbType.DateTime));
            p[1].Value = endTime;
            return sqlh.ExcuteSelect(sql, "mms", p);
        }
        /// <summary>
        /// 营业查询退单统计
        /// </summary>
        /// <param name="startTime"></param>
        /// <param name="endTime"></param>
        /// <returns></returns>
        public DataSet SingleStep(DateTime startTime, DateTime endTime)
        {
            // Lists bills flagged 1, dated by obId, with the start inclusive and the end
            // exclusive.
            sql = "select SUBSTRING ( convert(varchar,CONVERT(datetime, substring(ops.obid,3,8)),120),0,12)  as '退单时间', ops.obid as '订单号' ,ops.tName as '用餐类型' ,ops.mid as '用户类型' ,ops.opPerson as '人数',  ops.opMoney as '退还总金额'  from OpenBills  ops  where ops.opDeleteFlag=1 and CONVERT(datetime, substring(ops.obid,3,8))>=@startTime and CONVERT(datetime, substring(ops.obid,3,8))<@endTime ";

            List<SqlParameter> p = new List<SqlParameter>();
            p.Add(new SqlParameter("@startTime", SqlDbType.DateTime));
            p[0].Value = startTime;
            p.Add(new SqlParameter("@endTime", SqlDbType.DateTime));
            p[1].Value = endTime;
            return sqlh.ExcuteSelect(sql, "mms", p);
        }

       

        /// <summary>
        /// 菜品明细
        /// </summary>
        /// <param name="starTime"></param>
        /// <param name="endTime"></param>
        /// <returns></returns>
        public DataSet DishesDetail(DateTime starTime, DateTime endTime)
        {
              // Grouping includes f.msMoney, so the category-total column sums only lines with the
              // same amount: a dish sold twice at 20 and once at 30 gives one row totalling 40 and
              // one totalling 30.
              sql = "select mt.mtName as '菜品类别', m.msName as '菜品',m.msPrice as '菜品价格',m.msVipPrice as '会员价', f.msMoney as '菜品销售金额',SUM(f.msMoney) as '菜品类别总金额' from MenuType mt  join Menus m on m.mtId=mt.mtId join Front f on f.msId=m.msId join OpenBills obs on f.tId=obs.obId where f.msTime>=@starTime and f.msTime<=@endTime and obs.opDeleteFlag='0' group by mt.mtName,m.msName,m.msPrice,m.msVipPrice,f.msMoney  ";

            List<SqlParameter> p = new List<SqlParameter>();
            p.Add(new SqlParameter("@starTime", SqlDbType.DateTime));
            p[0].Value = starTime;
            p.Add(new SqlParameter("@endTime", SqlDbType.DateTime));
            p[1].Value = endTime;
            return sqlh.ExcuteSelect(sql, "mms", p);
        }


        /// <summary>
        /// 减少库存量
        /// </summary>
        public void DBProductStockUp(string tId)
        {

            List<SqlParameter> p = new List<SqlParameter>();
            p.Add(new SqlParameter("@tid", SqlDbType.VarChar, 50));
            p[0].Value = tId;
            // Each ingredient's use is portions times the BOM quantity, summed over the bill's
            // lines, e.g. 3 portions at 0.2 each deduct 0.6. The result is clamped at 0, so stock
            // of 0.5 becomes 0 rather than -0.1. The bill id matches @tId although the parameter is named @tid, which works
            // because SQL Server parameter names follow the database's case rules.
            sql = "update  p set p.Qty= (case when p.Qty-m.GrossQty <0 then 0 else p.Qty-m.GrossQty  end)from productStock p inner join(select d.productID,sum(f.msAmount*d.Qty) GrossQty from Front f join Bom b on f.msId=b.menuID join BomDetail d on b.BomID=d.BomID where f.tId=@tId group by d.productID) M on p.ProductID =M.productID";
            // Only productStock rows matched by the inner join change, so products not used by
            // this bill's dishes keep their Qty.
            sqlh.NonQuery(sql, p);
        }

        /// <summary>
        /// 当前订单数量
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        public int GetOrderQuantityNow(DateTime dt)
        {
            // Uses a local string instead of the sql field; COUNT(distinct obid) counts each bill
            // once however many Front lines it has in the window from the latest AccEnd to dt.
            string sql1 = "select COUNT( distinct obid) from OpenBills o join  Front f on o.obId=f.tId   where f.msTime  between (select MAX(AccEnd) from T_ACCOUNT_DATE)   and  '" + dt.ToString("s") + "' and o.opDeleteFlag='0' ";

            dr = sqlh.RQuery(sql1);
            dr.Read();
            int k = 0;
            try
            {
                k = Convert.ToInt32(dr[0].ToString());
            }
            catch (Exception) { }

            dr.Close();
            return k;

        }

        public int GetOrderQuantityHistory(DateTime dt)
        {
            // History form of GetOrderQuantityNow for the AccountDay matching dt; a missing day
            // gives NULL bounds and a count of 0.
            string sql1 = "select COUNT( distinct obid) from OpenBills o join  Front f on o.obId=f.tId   where f.msTime  between (select min(AccountStart) from T_ACCOUNT_DATE where AccountDay='" + dt.ToString("yyMMdd") + "')  and (select min(AccEnd) from T_ACCOUNT_DATE where AccountDay='" + dt.ToString("yyMMdd") + "' ) and o.opDeleteFlag='0'";

            dr = sqlh.RQuery(sql1);
            dr.Read();
            int k = 0;
            try
            {
                k = Convert.ToInt32(dr[0].ToString());
            }
            catch (Exception) { }
            dr.Close();
            return k;

        }


    }
}
