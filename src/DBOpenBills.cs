/*
 * Reads and writes restaurant bills in evnotra_KC_OpenBills and aggregates them with their item
 * lines in evnotra_KC_Front, their payment rows in evnotra_KC_OpPayType and the shift windows
 * stored in T_ACCOUNT_DATE. A DBOpenBills instance wraps one SqlHelpers object that runs most
 * queries, while the upsert, the two delete methods and the two stored-procedure bill lists go
 * through other static helpers. Bills are picked by one of three date rules: the day written into
 * characters 3–10 of obId, the open shift from the latest closing time up to a given moment, or
 * the start and end stored for one accounting day in the History variants. Soft-deleted bills
 * carry opDeleteFlag '1' and most queries keep only '0'. Every query method overwrites the shared
 * sql and dr fields, so results never depend on an earlier call.
 */
using System;
using System.Data;
using System.Data.SqlClient;

namespace DA
{
    /// <summary>
    /// Stateful data-access object: each query method writes the shared sql and dr fields, and the
    /// DataSet-returning lookups also park their result in ds before handing that same object to
    /// the caller.
    /// </summary>
    public class DBOpenBills : IDisposable
    {
        /// <summary>
        /// Text of the query the most recent method built; every method assigns it before
        /// executing, so its value carries nothing from one call to the next.
        /// </summary>
        private string sql;
        private string sql1;
        /// <summary>
        /// Executes almost every query in this class through RQuery, ExcuteSelect or NonQuery;
        /// Dispose releases it whichever constructor supplied it.
        /// </summary>
        private SqlHelpers sqlh;
        /// <summary>
        /// Receives the DataSet of the member, bill-list and id lookups; the caller gets this same
        /// object reference, and the next such lookup replaces the field.
        /// </summary>
        private DataSet ds;
        /// <summary>
        /// Reader returned by the latest RQuery call; the list methods close it after their read
        /// loop, and each new query replaces the field.
        /// </summary>
        private SqlDataReader dr;
        /// <summary>
        /// Creates a private SqlHelpers, which this instance then owns and releases in Dispose.
        /// </summary>
        public DBOpenBills()
        {
            sqlh = new SqlHelpers();
        }
        /// <summary>
        /// Lets callers hand in an existing helper so several objects can work through it; Dispose
        /// below still disposes that helper, so disposing this object ends the helper for every
        /// other user too.
        /// </summary>
        public DBOpenBills(SqlHelpers sh)
        {
            sqlh = sh;
        }

        /// <summary>
        /// Releases only the helper; readers and DataSets already handed out are left to the
        /// caller.
        /// </summary>
        public void Dispose()
        {
            sqlh.Dispose();
        }
        #region 1、添加
        /// <summary>
        /// 添加
        /// </summary>
        /// <param name="op">账单</param>
        /// <returns></returns>
        public bool DBOpenBillsInsert(CashRegister.Common.COpenBills op)
        {
            // Any failure, from building a parameter to executing the batch, lands in the catch,
            // is shown through ShowInfo and becomes false; nothing is rethrown to the caller.
            try
            {


                // Text fields pass through FormatString before binding, mId goes in unchanged,
                // money fields are bound as decimals and the person count as text. TokenId and
                // MachineId come from PageBase, so the row is stamped with the current token and
                // machine.
                SqlParameter[] param = new SqlParameter[] { 
            Pub.Common.XDbHelper.MakeInParam("@obId",SqlDbType.NVarChar,0,EVNOTRA.Common.DataFormat.FormatString(op.CobId1)),//账单编号
            Pub.Common.XDbHelper.MakeInParam("@TName",SqlDbType.NVarChar,0,EVNOTRA.Common.DataFormat.FormatString(op.TName)),//账单类型
            Pub.Common.XDbHelper.MakeInParam("@mId",SqlDbType.NVarChar,0,op.CmId1),//宾客类型
            Pub.Common.XDbHelper.MakeInParam("@opMoney",SqlDbType.Decimal,0,op.CopMoney1),//应收金额
            Pub.Common.XDbHelper.MakeInParam("@opSaveMoney",SqlDbType.Decimal,0,op.CopSavedMoney1),//优惠金额
            Pub.Common.XDbHelper.MakeInParam("@opClientPay",SqlDbType.Decimal,0,op.CopClientPay1),//实收金额
            Pub.Common.XDbHelper.MakeInParam("@opBackMoney",SqlDbType.Decimal,0,op.CopBackMoney1),//找零信息
            Pub.Common.XDbHelper.MakeInParam("@opRemark",SqlDbType.NVarChar,0,EVNOTRA.Common.DataFormat.FormatString(op.CopRemark1)),//备注
            Pub.Common.XDbHelper.MakeInParam("@opAddress",SqlDbType.NVarChar,0,EVNOTRA.Common.DataFormat.FormatString(op.CopAddress1)),//地址
            Pub.Common.XDbHelper.MakeInParam("@opCardPay",SqlDbType.Decimal,0,op.CopCardPay1),//会员卡扣算金额
            Pub.Common.XDbHelper.MakeInParam("@opTableMark",SqlDbType.NVarChar,0,EVNOTRA.Common.DataFormat.FormatString(op.CopTableRemark1)),//备注
            Pub.Common.XDbHelper.MakeInParam("@OpPayType",SqlDbType.NVarChar,0,EVNOTRA.Common.DataFormat.FormatString(op.CopPayType1)),//支付类型
            Pub.Common.XDbHelper.MakeInParam("@opPerson",SqlDbType.NVarChar,0,EVNOTRA.Common.DataFormat.FormatString(op.CopPerson1)),//人数
            Pub.Common.XDbHelper.MakeInParam("@TokenId",SqlDbType.Int,0,PageBase.baseTokenId),
            Pub.Common.XDbHelper.MakeInParam("@MachineId",SqlDbType.Int,0,PageBase.baseMachineId)
                };
                // One batch does an upsert keyed by obId. The existence check looks at obId alone,
                // but the update also needs TokenId and MachineId to match; if a row with this
                // obId exists under another token or machine, nothing changes, zero rows are
                // affected and the method returns false. On update, TokenId, MachineId and obId
                // themselves are left as they are.
                string Sql = @"
if not exists(select top 1 1 from evnotra_KC_OpenBills where obID=@obId)
begin
    insert into 
    evnotra_KC_OpenBills(obId,TName,mId,opMoney,opSaveMoney,opClientPay,opBackMoney,opRemark,opAddress,opCardPay,opTableMark,OpPayType,opPerson,TokenId,MachineId)
    values(@obId,@TName,@mId,@opMoney,@opSaveMoney,@opClientPay,@opBackMoney,@opRemark,@opAddress,@opCardPay,@opTableMark,@OpPayType,@opPerson,@TokenId,@MachineId)
end
else
begin

        update evnotra_KC_OpenBills
        set TName=@TName
        ,mId=@mId
        ,opMoney=@opMoney
        ,opSaveMoney=@opSaveMoney
        ,opClientPay=@opClientPay
        ,opBackMoney=@opBackMoney
        ,opRemark=@opRemark
        ,opAddress=@opAddress
        ,opCardPay=@opCardPay
        ,opTableMark=@opTableMark
        ,OpPayType=@OpPayType
        ,opPerson=@opPerson
        where TokenId=@TokenId and MachineId=@MachineId and obId=@obId

end
";
                // Runs on the ConnBrilatorCanyin connection through CommonSql rather than through
                // sqlh. The count is the rows affected by the batch, so 1 after an insert or a
                // matching update and 0 when the update finds no row.
                int n = EVNOTRA.DataAccess.CommonSql.ExecuteSqlReturnRowsAffected(SqlDB.ConnBrilatorCanyin, Sql, param);
                return n > 0;
            }
            catch (Exception ex)
            {
                // ex.ToString() carries the message and stack trace, so the user sees the full
                // failure before the method reports false.
                EVNOTRA.Common.showinfo.ShowInfo(ex.ToString(), true);
                return false;
            }


        }
        #endregion

        #region 2、查询
        #region 2.1、查询所有账单信息
        /// <summary>
        /// 查询所有账单信息
        /// </summary>
        /// <returns></returns>
        public System.Collections.Generic.List<CashRegister.Common.COpenBills> DBOpenBillsQuery()
        {
            // Loads every bill whose opDeleteFlag is '0', with no date, token or machine filter,
            // into COpenBills objects in the order the reader returns them.
            System.Collections.Generic.List<CashRegister.Common.COpenBills> e = new System.Collections.Generic.List<CashRegister.Common.COpenBills>();
            sql = "select obId,tName,opMoney,opSaveMoney,opClientPay,opRemark,opAddress,opCardPay,opTableMark from evnotra_KC_OpenBills where opDeleteFlag='0'";
            dr = sqlh.RQuery(sql, null, CommandType.Text);
            while (dr.Read())
            {
                CashRegister.Common.COpenBills op = new CashRegister.Common.COpenBills();
                op.CobId1 = dr["obId"].ToString();
                op.TName = dr["tName"].ToString();
                // Money columns are converted with Convert.ToDecimal straight from the reader, so
                // a NULL in one of them throws and the exception leaves the method.
                op.CopMoney1 = Convert.ToDecimal(dr["opMoney"]);
                op.CopSavedMoney1 = Convert.ToDecimal(dr["opSaveMoney"]);
                op.CopClientPay1 = Convert.ToDecimal(dr["opClientPay"]);
                op.CopRemark1 = dr["opRemark"].ToString();
                op.CopAddress1 = dr["opAddress"].ToString();
                op.CopCardPay1 = Convert.ToDecimal(dr["opCardPay"].ToString());
                op.CopTableRemark1 = dr["opTableMark"].ToString();
                e.Add(op);
            }
            // Closed after the loop ends; when no bill matches, the loop never runs and an empty
            // list is returned.
            dr.Close();
            return e;
        }
        #endregion
        #region 2.2查询区间账单
        /// <summary>
        /// 查询区间账单
        /// </summary>
        /// <param name="start"></param>
        /// <param name="end"></param>
        /// <returns></returns>
        public DataSet DBOpenBillsDateSet(DateTime start, DateTime end)
        {
            // Two DateTime parameters bound by position; the query below refers to them by name,
            // so their order in the list does not matter to SQL Server.
            System.Collections.Generic.List<SqlParameter> d = new System.Collections.Generic.List<SqlParameter>();
            d.Add(new SqlParameter("@start", SqlDbType.DateTime));
            d[0].Value = start;
            d.Add(new SqlParameter("@end", SqlDbType.DateTime));
            d[1].Value = end;
            // The bill date is read from obId, not from a timestamp column: characters 3–10 are
            // taken as yyyyMMdd and rebuilt as yyyy-MM-dd, so an id of two leading characters
            // followed by YYYYMMDD converts to YYYY-MM-DD at midnight. Both bounds are inclusive,
            // so an end value carrying a time of day still keeps bills of that whole day. Columns
            // get display aliases for grid binding.
            sql = "select obId as '账单号',tName as '账单类型',opMoney as '应收金额',opSaveMoney as '优惠金额',opClientPay as '实收金额'" +
                "from evnotra_KC_OpenBills where convert(datetime,subString(subString(obId,3,8),1,4)+'-'+subString(subString(obId,3,8),5,2)+'-'+subString(subString(obId,3,8),7,2))>=@start and convert(datetime,subString(subString(obId,3,8),1,4)+'-'+subString(subString(obId,3,8),5,2)+'-'+subString(subString(obId,3,8),7,2))<=@end and opDeleteFlag='0'";
            // The only table in the returned DataSet is named evnotra_KC_OpenBills.
            return sqlh.ExcuteSelect(sql, "evnotra_KC_OpenBills", d);

        }
        /// <summary>
        /// 按天显示当天订单流水数据
        /// </summary>
        /// <param name="start"></param>
        /// <param name="end"></param>
        /// <returns></returns>
        public DataTable DBOpenBillsDateTable(DateTime start, DateTime end)
        {
            // Takes the first and only table from DBOpenBillsDateSet, so the obId date rule,
            // inclusive bounds and display column names are the same.
            return DBOpenBillsDateSet(start, end).Tables[0];
        }
        /// <summary>
        /// 查询区间账单
        /// </summary>
        /// <param name="start"></param>
        /// <param name="end"></param>
        /// <returns></returns>
        public System.Collections.Generic.List<CashRegister.Common.COpenBills> DBOpenBillsDate(DateTime start, DateTime end)
        {
            // Unlike the obId-date queries, this one filters by the CreateTime column and limits
            // rows to the current token and machine.
            System.Collections.Generic.List<CashRegister.Common.COpenBills> op = new System.Collections.Generic.List<CashRegister.Common.COpenBills>();
            System.Collections.Generic.List<SqlParameter> pl = new System.Collections.Generic.List<SqlParameter>();
            pl.Add(new SqlParameter("@start", SqlDbType.DateTime));
            // start and end pass through FormatDateTime00dian and FormatDateTime23dian before
            // binding; the query compares CreateTime against the results inclusively at both ends.
            pl[0].Value = EVNOTRA.Common.DataFormat.FormatDateTime00dian(start);
            pl.Add(new SqlParameter("@end", SqlDbType.DateTime));
            pl[1].Value = EVNOTRA.Common.DataFormat.FormatDateTime23dian(end);
            pl.Add(new SqlParameter("@TokenId", SqlDbType.Int));
            // PageBase supplies the token and machine, so two registers sharing one database each
            // see only their own bills here.
            pl[2].Value = PageBase.baseTokenId;
            pl.Add(new SqlParameter("@MachineId", SqlDbType.Int));
            pl[3].Value = PageBase.baseMachineId;



            // Leaves out bills that DBOpenBillsFlagDelete marked deleted, and orders oldest first by
            // CreateTime so the list reads as a day's flow of bills.
            sql = @"
            select obId,tName,opPayType,opMoney,opSaveMoney,opClientPay,opBackMoney,opRemark,opAddress,opCardPay,CreateTime from evnotra_KC_OpenBills 
            where 
            TokenId=@TokenId 
            and MachineId=@MachineId 
            and CreateTime>=@start 
            and CreateTime<=@end 
            and opDeleteFlag='0' 
            order by CreateTime asc
            ";
            dr = sqlh.RQuery(sql, pl, CommandType.Text);
            while (dr.Read())
            {
                CashRegister.Common.COpenBills open = new CashRegister.Common.COpenBills();
                open.CobId1 = dr["obId"].ToString();
                open.TName = dr["tName"].ToString();
                open.CopMoney1 = Convert.ToDecimal(dr["opMoney"]);
                open.CopBackMoney1 = Convert.ToDecimal(dr["opBackMoney"]);
                open.CopClientPay1 = Convert.ToDecimal(dr["opClientPay"]);
                open.CopCardPay1 = Convert.ToDecimal(dr["opCardPay"]);
                open.CopRemark1 = dr["opRemark"].ToString();
                open.CopPayType1 = dr["opPayType"].ToString();
                open.CopAddress1 = dr["opAddress"].ToString();
                // CreateTime is turned into text by ToString and handed to FormatDateTime, which
                // produces the value stored on the object.
                open.CreateTime = EVNOTRA.Common.DataFormat.FormatDateTime(dr["CreateTime"].ToString());
                op.Add(open);
            }
            // Closed after the loop; an empty window returns an empty list.
            dr.Close();
            return op;
        }

        /// <summary>
        /// Same obId-date rule, inclusive bounds and opDeleteFlag filter as DBOpenBillsDateSet, but
        /// with raw column names and a result table named mms.
        /// </summary>
        public DataSet DBOpenBillsDateDateSet(DateTime start, DateTime end)
        {
            System.Collections.Generic.List<SqlParameter> pl = new System.Collections.Generic.List<SqlParameter>();
            pl.Add(new SqlParameter("@start", SqlDbType.DateTime));
            pl[0].Value = start;
            pl.Add(new SqlParameter("@end", SqlDbType.DateTime));
            pl[1].Value = end;

            sql = "select obId,tName,opMoney,opSaveMoney,opClientPay,opRemark,opAddress,opCardPay from evnotra_KC_OpenBills where convert(datetime,subString(subString" +
                "(obId,3,8),1,4)+'-'+subString(subString(obId,3,8),5,2)+'-'+subString(subString(obId,3,8),7,2))>=@start and convert(datetime,subString(subString(obId,3,8)" +
                ",1,4)+'-'+subString(subString(obId,3,8),5,2)+'-'+subString(subString(obId,3,8),7,2))<=@end and opDeleteFlag='0'";
            return sqlh.ExcuteSelect(sql, "mms", pl);
        }

        #endregion
        #region 2.3结账当天账单
        /// <summary>
        ///  查询一次订单信息
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        public System.Collections.Generic.List<CashRegister.Common.COpenBills> DBOpenBillDateAcountHistory(DateTime dt)
        {
            System.Collections.Generic.List<CashRegister.Common.COpenBills> op = new System.Collections.Generic.List<CashRegister.Common.COpenBills>();
            System.Collections.Generic.List<SqlParameter> pl = new System.Collections.Generic.List<SqlParameter>();
            pl.Add(new SqlParameter("@dt", SqlDbType.DateTime));
            pl[0].Value = dt;

            // The window is the AccountStart and AccEnd of the T_ACCOUNT_DATE row whose AccountDay
            // equals dt written as six-digit yyMMdd text. If no row has that AccountDay both
            // bounds are NULL and nothing is returned; if more than one row has it, the scalar
            // subquery raises an error.
            sql = "select obId,tName,opMoney,opSaveMoney,opClientPay,opRemark,opAddress,opCardPay from evnotra_KC_OpenBills as o join evnotra_KC_Front as f on o.obId=f.tId where " +
                "msTime   between(select AccountStart from T_ACCOUNT_DATE where AccountDay='" + dt.ToString("yyMMdd") + "' )  and (select AccEnd from T_ACCOUNT_DATE where AccountDay='" + dt.ToString("yyMMdd") + "') and opDeleteFlag='0'";

            dr = sqlh.RQuery(sql, pl, CommandType.Text);
            // One COpenBills per joined row; duplicates from bills with several item lines are
            // kept as separate entries.
            while (dr.Read())
            {
                CashRegister.Common.COpenBills op1 = new CashRegister.Common.COpenBills();
                op1.CobId1 = dr["obId"].ToString();
                op1.TName = dr["tName"].ToString();
                op1.CopMoney1 = Convert.ToDecimal(dr["opMoney"]);
                op1.CopSavedMoney1 = Convert.ToDecimal(dr["opSaveMoney"]);
                op1.CopClientPay1 = Convert.ToDecimal(dr["opClientPay"]);
                op1.CopCardPay1 = Convert.ToDecimal(dr["opCardPay"]);
                op1.CopRemark1 = dr["opRemark"].ToString();
                op1.CopAddress1 = dr["opAddress"].ToString();
                op.Add(op1);
            }
            dr.Close();
            return op;
        }
        /// <summary>
        /// 查询出没有结账前的账单信息
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        public System.Collections.Generic.List<CashRegister.Common.COpenBills> DBOpenBillDateAcount(DateTime dt)
        {
            System.Collections.Generic.List<CashRegister.Common.COpenBills> op = new System.Collections.Generic.List<CashRegister.Common.COpenBills>();
            System.Collections.Generic.List<SqlParameter> pl = new System.Collections.Generic.List<SqlParameter>();
            pl.Add(new SqlParameter("@dt", SqlDbType.DateTime));
            pl[0].Value = dt;

            // Each bill is joined to its item lines in evnotra_KC_Front, so a bill with three
            // items in the window yields three list entries. The window runs from the latest
            // updatetime in T_ACCOUNT_DATE to dt, written into the SQL in the ISO 8601 form;
            // BETWEEN makes both ends inclusive, and an empty T_ACCOUNT_DATE gives a NULL start
            // and no rows.
            sql = "select obId,tName,opMoney,opSaveMoney,opClientPay,opRemark,opAddress,opCardPay from evnotra_KC_OpenBills as o join evnotra_KC_Front as  f  on f.tId=o.obId where  f.msTime between  (select MAX(updatetime) from T_ACCOUNT_DATE)  and '" + dt.ToString("s") + "' and opDeleteFlag='0'";
            dr = sqlh.RQuery(sql, pl, CommandType.Text);
            // As in the other join queries, a bill appears once per item line that falls inside
            // the window.
            while (dr.Read())
            {
                CashRegister.Common.COpenBills op1 = new CashRegister.Common.COpenBills();
                op1.CobId1 = dr["obId"].ToString();
                op1.TName = dr["tName"].ToString();
                op1.CopMoney1 = Convert.ToDecimal(dr["opMoney"]);
                op1.CopSavedMoney1 = Convert.ToDecimal(dr["opSaveMoney"]);
                op1.CopClientPay1 = Convert.ToDecimal(dr["opClientPay"]);
                op1.CopCardPay1 = Convert.ToDecimal(dr["opCardPay"]);
                op1.CopRemark1 = dr["opRemark"].ToString();
                op1.CopAddress1 = dr["opAddress"].ToString();
                op.Add(op1);
            }
            dr.Close();
            return op;
        }

        #endregion
        #endregion

        #region 3、统计
        #region 条形图统计
        #region 3.1 查询某段时间内某种类型订单的数据
        /// <summary>
        /// 查询某段时间内某种类型订单的数据
        /// </summary>
        /// <param name="start"></param>
        /// <param name="end"></param>
        /// <returns></returns>
        public DataSet DBOpenBillQueryEat(DateTime start, DateTime end)
        {
            // Bound by name into the obId-date filter below, inclusive at both ends.
            System.Collections.Generic.List<SqlParameter> pl = new System.Collections.Generic.List<SqlParameter>();
            pl.Add(new SqlParameter("@start", SqlDbType.DateTime));
            pl[0].Value = start;
            pl.Add(new SqlParameter("@end", SqlDbType.DateTime));
            pl[1].Value = end;
            // Groups the bills of [start, end] by tName and by the OpPayType column,
            // summing opMoney, opClientPay and opCardPay per group; two bills sharing both values
            // with opMoney 30 and 45 give one row whose first total is 75.
            sql = "select tName,Sum(opMoney) as '总金额',Sum(opClientPay) as '现金',Sum(opCardPay) as '会员卡',OpPayType from evnotra_KC_OpenBills where " +
                "convert(datetime,subString(subString(obId,3,8),1,4)+ '-' +subString(subString(obId,3,8),5,2)+'-'+subString(subString(obId,3,8),7,2))>=@start and" +
                " convert(datetime,subString(subString" +
                "(obId,3,8),1,4)+'-'+subString(subString(obId,3,8),5,2)+'-'+subString(subString(obId,3,8),7,2))<=@end and" +
                " opDeleteFlag='0' group by tName,OpPayType";
            return sqlh.ExcuteSelect(sql, "OpenBill", pl);
        }
        /// <summary>
        /// 查询当天某种类型订单的数据
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        public DataSet DBOpenBillQueryEatAcount(DateTime dt)
        {
            // Same grouping as DBOpenBillQueryEat, but bills are picked through item lines timed
            // from the latest updatetime to dt. The join repeats a bill once per item line, so a
            // bill with opMoney 40 and three item lines adds 120 to its group's Money.
            sql = "select tName,Sum(opMoney) as 'Money',Sum(opClientPay) as 'ClientPay', Sum(opCardPay) as 'CardPay',OpPayType from evnotra_KC_OpenBills as o join" +
                " evnotra_KC_Front as f on o.obId=f.tId where msTime " +
                "between " +
                "(select MAX(updatetime) From T_ACCOUNT_DATE) and '" + dt.ToString("s") + "'" +
                " and opDeleteFlag='0' group by tName,OpPayType";
            return sqlh.ExcuteSelect(sql, "OpenBill", null);
        }

        /// <summary>
        /// Same per-type, per-payment grouping over item lines, with the window taken from the
        /// T_ACCOUNT_DATE row whose AccountDay equals dt as yyMMdd; no such row gives an empty
        /// result.
        /// </summary>
        public DataSet DBOpenBillQueryEatAcountHistory(DateTime dt)
        {

            sql = "select tName,Sum(opMoney) as 'Money',Sum(opClientPay) as 'ClientPay', Sum(opCardPay) as 'CardPay',OpPayType from " +
                "evnotra_KC_OpenBills as o join evnotra_KC_Front as f on o.obId=f.tId where msTime " +
                " between " +
                "(select AccountStart from T_ACCOUNT_DATE where AccountDay='" + dt.ToString("yyMMdd") + "') " +
                "and (select AccEnd from T_ACCOUNT_DATE where AccountDay='" + dt.ToString("yyMMdd") + "')" +
                " and opDeleteFlag='0' group by tName,OpPayType";

            return sqlh.ExcuteSelect(sql, "OpenBill", null);
        }
        #endregion
        #region 3.2根据某段时间内相同订单类型的总金额
        /// <summary>
        /// 根据某段时间内相同订单类型的总金额
        /// </summary>
        /// <param name="start"></param>
        /// <param name="end"></param>
        /// <returns></returns>
        public DataSet DBOpenBillPayType(DateTime start, DateTime end)
        {
            // Dates bind by name into the obId-date filter, inclusive at both ends.
            System.Collections.Generic.List<SqlParameter> pl = new System.Collections.Generic.List<SqlParameter>();
            pl.Add(new SqlParameter("@start", SqlDbType.DateTime));
            pl[0].Value = start;
            pl.Add(new SqlParameter("@end", SqlDbType.DateTime));
            pl[1].Value = end;
            // One row per tName over bills dated in [start, end]: Money is the total, Cmoney
            // counts bills with a non-NULL opMoney, and pinjun is the average converted to text
            // and cut to its first six characters, so an average of 42.666666 becomes '42.666'.
            sql = "select Sum(opMoney) as 'Money',tName,SUBSTRING(CONVERT(varchar,avg(opMoney)),1,6) as pinjun,Count(opMoney) as Cmoney  from evnotra_KC_OpenBills where convert(datetime,subString(subString(obId,3,8),1,4)+ '-' +subString(subString(obId,3,8),5,2)+'-'+subString(subString(obId,3,8),7,2))>=@start and convert(datetime,subString(subString" +
                "(obId,3,8),1,4)+'-'+subString(subString(obId,3,8),5,2)+'-'+subString(subString(obId,3,8),7,2))<=@end and opDeleteFlag='0' group by tName";
            return sqlh.ExcuteSelect(sql, "OpenBill", pl);
        }

        /// <summary>
        /// Reports payment totals rather than bill totals.
        /// </summary>
        public DataSet DBOpPayType(DateTime start, DateTime end)
        {
            System.Collections.Generic.List<SqlParameter> pl = new System.Collections.Generic.List<SqlParameter>();
            pl.Add(new SqlParameter("@start", SqlDbType.DateTime));
            pl[0].Value = start;
            pl.Add(new SqlParameter("@end", SqlDbType.DateTime));
            pl[1].Value = end;
            // Groups payment rows by PTPayType, filtered by each payment row's own PTTime in
            // [start, end] and by its bill's delete flag; a bill paid 60 by one type and 40 by
            // another adds 60 and 40 to the two groups.
            sql = "select opt.PTPayType as '付款类型',sum(opt.PTMoney) as '付款总额' from evnotra_KC_OpPayType opt  join evnotra_KC_OpenBills obs on opt.obID=obs.obId where opt.PTTime >=@start and opt.PTTime <=@end and obs.opDeleteFlag='0' group by opt.PTPayType";
            return sqlh.ExcuteSelect(sql, "OpenBill", pl);
        }
        /// <summary>
        /// 查询出当前的并且订单状态为上架笔数
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        public DataSet DBOpenBillPayTypeAcount(DateTime dt)
        {
            // Same Money, pinjun and Cmoney per tName, over item lines from the latest updatetime
            // to dt; since rows come from the join with evnotra_KC_Front, each item line of a bill
            // counts as one row in the sum, average and count.
            sql = "select Sum(opMoney) as 'Money',tName,SUBSTRING(CONVERT(varchar,avg(opMoney)),1,6) as pinjun,Count(opMoney) as Cmoney  from " +
                "evnotra_KC_OpenBills  as o join evnotra_KC_Front as f on o.obId=f.tId  where msTime between " +
                "(select max(updatetime) from T_ACCOUNT_DATE)  and '" + dt.ToString("s") + "' and opDeleteFlag='0'  " +
                " group by tName";
            return sqlh.ExcuteSelect(sql, "M", null);
        }

        /// <summary>
        /// 历史上架笔数查询订单
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        public DataSet DBOpenBillPayTypeAcountHistory(DateTime dt)
        {
            // History form of DBOpenBillPayTypeAcount: the window is AccountStart to AccEnd of the
            // row whose AccountDay equals dt as yyMMdd; a missing row yields no groups.
            sql = "select Sum(opMoney) as 'Money',tName,SUBSTRING(CONVERT(varchar,avg(opMoney)),1,6) as pinjun,Count(opMoney) as Cmoney  from" +
                " evnotra_KC_OpenBills  as o join evnotra_KC_Front as f on o.obId=f.tId  where msTime between " +
                "  (select AccountStart from T_ACCOUNT_DATE where AccountDay='" + dt.ToString("yyMMdd") + "' ) and (select AccEnd from T_ACCOUNT_DATE where AccountDay='" + dt.ToString("yyMMdd") + "') and opDeleteFlag='0'  " +
                " group by tName";
            return sqlh.ExcuteSelect(sql, "M", null);
        }
        /// <summary>
        /// 根据某段时间内不同支付类型的统计数据
        /// </summary>
        /// <param name="start"></param>
        /// <param name="end"></param>
        /// <returns></returns>
        public DataSet DBOpenBillPayType1(DateTime start, DateTime end)
        {
            // Bound by name into the obId-date filter, inclusive at both ends.
            System.Collections.Generic.List<SqlParameter> pl = new System.Collections.Generic.List<SqlParameter>();
            pl.Add(new SqlParameter("@start", SqlDbType.DateTime));
            pl[0].Value = start;
            pl.Add(new SqlParameter("@end", SqlDbType.DateTime));
            pl[1].Value = end;
            // Same figures as DBOpenBillPayType, but grouped only by the OpPayType
            // column, so bills of every tName with the same value fall into one row.
            sql = "select  Sum(opMoney) as 'Money',SUBSTRING(CONVERT(varchar,avg(opMoney)),1,6) as pinjun,Count(opMoney) as Cmoney,OpPayType from evnotra_KC_OpenBills where convert(datetime,subString(subString(obId,3,8),1,4)+ '-' +subString(subString(obId,3,8),5,2)+'-'+subString(subString(obId,3,8),7,2))>=@start and convert(datetime,subString(subString(obId,3,8),1,4)+'-'+subString(subString(obId,3,8),5,2)+'-'+subString(subString(obId,3,8),7,2))<=@end and opDeleteFlag='0' group by OpPayType";
            return sqlh.ExcuteSelect(sql, "OpenBill", pl);
        }

        public DataSet DBOpenBillPayType1Acount(DateTime dt)
        {
            // Open-shift form: item lines from the latest updatetime to dt, grouped by the
            // OpPayType column, with one row contribution per joined item line.
            sql = "select  Sum(opMoney) as 'Money',SUBSTRING(CONVERT(varchar,avg(opMoney)),1,6) as pinjun,Count(opMoney) as Cmoney,OpPayType from" +
                " evnotra_KC_OpenBills as o" +
                " join evnotra_KC_Front as f on f.tId= o.obId" +
                " where msTime between " +
                "(select MAX( updatetime) from T_ACCOUNT_DATE) and '" + dt.ToString("s") + "' and opDeleteFlag='0' group by OpPayType";
            return sqlh.ExcuteSelect(sql, "OpenBill", null);


        }

        public DataSet DBOpenBillPayType1AcountHistory(DateTime dt)
        {

            // Accounting-day form keyed on AccountDay as yyMMdd; with no matching T_ACCOUNT_DATE
            // row the BETWEEN bounds are NULL and the DataSet table is empty.
            sql = "select  Sum(opMoney) as 'Money',SUBSTRING(CONVERT(varchar,avg(opMoney)),1,6) as pinjun,Count(opMoney) as Cmoney,OpPayType from" +
                " evnotra_KC_OpenBills as o" +
                " join evnotra_KC_Front as f on f.tId= o.obId" +
                " where msTime  " +
                "between " +
                "(select AccountStart from T_ACCOUNT_DATE where AccountDay='" + dt.ToString("yyMMdd") + "' ) and (select AccEnd from T_ACCOUNT_DATE where AccountDay='" + dt.ToString("yyMMdd") + "')" +
                " and opDeleteFlag='0' group by OpPayType";
            return sqlh.ExcuteSelect(sql, "OpenBill", null);
        }
        #endregion
        #region //统计银行卡的金额、团购券金额、会员卡金额、积分金额、现金；顾客数
        /// <summary>
        /// 对银行卡统计的历史数据方法
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        public decimal GetAllBankPay(DateTime dt)
        {
            // Sums opClientPay of bills whose obId date equals dt's day and whose
            // OpPayType column is '银行卡'. dt enters as six-digit yyMMdd text, which SQL
            // Server reads as that date at midnight, so the >= and <= pair keeps exactly one day.
            sql = "select SUM(opClientPay) as 'bankpay' from evnotra_KC_OpenBills where " +
                "convert(datetime,subString(subString(obId,3,8),1,4)+'-'+subString(subString(obId,3,8),5,2)+'-'+subString(subString(obId,3,8),7,2))>='" + dt.ToString("yyMMdd") + "'" +
                " and convert(datetime,subString(subString(obId,3,8),1,4)+'-'+subString(subString(obId,3,8),5,2)+'-'+subString(subString(obId,3,8),7,2))<='" + dt.ToString("yyMMdd") + "' and opDeleteFlag='0' and OpPayType='银行卡'";

            dr = sqlh.RQuery(sql, null, CommandType.Text);

            // The result of Read() is not needed to get a row here: a SUM without GROUP BY returns
            // one row even when nothing matches, holding NULL.
            dr.Read();
            decimal n = 0;
            try
            {
                // A NULL sum becomes text that Convert.ToDecimal cannot parse; the exception is
                // swallowed and 0 is returned, so an empty day and a failed conversion both read
                // as 0.
                n = Convert.ToDecimal(dr[0].ToString());
            }
            catch (Exception)
            {

            }
            dr.Close();
            return n;
        }
        /// <summary>
        /// 对银行卡统计原来的数据方法
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        public decimal GetAllBankPayAcount(DateTime dt)
        {
            // Sums PTMoney of '银行卡' payment rows whose own PTTime lies between the latest AccEnd
            // and dt; the bill join only supplies the delete flag. A bill paid 60 by card and 40
            // in cash adds 60 here.
            sql = "select SUM(opt.PTMoney) from evnotra_KC_OpPayType opt" +
                "  join evnotra_KC_OpenBills ob on ob.obId=opt.obID" +
                "  where opt.PTTime " +
                " between " +
                "(select max(AccEnd) from T_ACCOUNT_DATE)  " +
                " and '" + dt.ToString("s") + "' and ob.opDeleteFlag='0' and opt.PTPaytype='银行卡'";
            dr = sqlh.RQuery(sql, null, CommandType.Text);

            dr.Read();
            decimal n = 0;
            try
            {
                // No payment rows in the window leaves the sum NULL; the conversion fails inside
                // the try and 0 is returned.
                n = Convert.ToDecimal(dr[0].ToString());
            }
            catch (Exception)
            {

            }

            dr.Close();
            return n;
        }

        public decimal GetAllBankPayAcountHistory(DateTime dt)
        {
            // Window is the earliest AccountStart and earliest AccEnd among rows whose AccountDay
            // equals dt as yyMMdd; min() keeps each subquery scalar when several rows share
            // one AccountDay.
            sql = " select SUM(opt.PTMoney) from evnotra_KC_OpPayType opt" +
                "  join evnotra_KC_OpenBills ob on ob.obId=opt.obID" +
                " where opt.PTTime " +
                " between " +
                " (select min(AccountStart) from T_ACCOUNT_DATE where AccountDay='" + dt.ToString("yyMMdd") + "') and " +
                " (select min(AccEnd) from T_ACCOUNT_DATE where AccountDay='" + dt.ToString("yyMMdd") + "') and ob. opDeleteFlag='0' and opt.PTPaytype='银行卡' ";
            dr = sqlh.RQuery(sql, null, CommandType.Text);
            dr.Read();
            decimal n = 0;
            try
            {
                // No matching accounting day or no matching payment rows give a NULL sum, which
                // ends as 0 through the swallowed conversion error.
                n = Convert.ToDecimal(dr[0].ToString());
            }
            catch (Exception)
            {

            }
            dr.Close();
            return n;

        }
        /// <summary>
        /// 对团购统计当前的方法
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        public decimal GetAlltuangou(DateTime dt)
        {
            // Open-shift total of '团购' payment rows: PTTime between the latest AccEnd and dt, bill
            // not soft-deleted, amounts taken from PTMoney rather than from the bill.
            sql = "select SUM(opt.PTMoney) from evnotra_KC_OpPayType opt" +
                "  join evnotra_KC_OpenBills ob on ob.obId=opt.obID" +
                " where opt.PTTime " +
                " between " +
                "(select MAX(AccEnd) from T_ACCOUNT_DATE)  " +
                " and  '" + dt.ToString("s") + "'  and ob. opDeleteFlag='0' and opt.PTPaytype='团购' ";
            dr = sqlh.RQuery(sql, null, CommandType.Text);

            dr.Read();
            decimal n = 0;
            try
            {
                // A NULL sum from an empty shift fails to convert and the method returns 0.
                n = Convert.ToDecimal(dr[0].ToString());
            }
            catch (Exception)
            {

            }

            dr.Close();
            return n;
        }
        /// <summary>
        /// 团购的历史数据方法
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        public decimal GetAlltuangouHistory(DateTime dt)
        {
            // Accounting-day total of '团购' payment rows, bounded by min(AccountStart) and
            // min(AccEnd) of rows whose AccountDay equals dt as yyMMdd.
            sql = " select SUM(opt.PTMoney) from evnotra_KC_OpPayType opt" +
                "  join evnotra_KC_OpenBills ob on ob.obId=opt.obID" +
                " where opt.PTTime " +
                " between " +
                " (select min(AccountStart) from T_ACCOUNT_DATE where AccountDay='" + dt.ToString("yyMMdd") + "') and " +
                " (select min(AccEnd) from T_ACCOUNT_DATE where AccountDay='" + dt.ToString("yyMMdd") + "') and ob. opDeleteFlag='0' and opt.PTPaytype='团购' ";
            dr = sqlh.RQuery(sql, null, CommandType.Text);
            dr.Read();
            decimal n = 0;
            try
            {
                n = Convert.ToDecimal(dr[0].ToString());
            }
            catch (Exception)
            {

            }

            dr.Close();
            return n;
        }
        /// <summary>
        /// 此方法是统计当天的餐劵金额
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        public decimal GetAllcanjuan(DateTime dt)
        {
            // Open-shift total of '餐券' payment rows, built like GetAllBankPayAcount: payment
            // timestamps after the latest AccEnd up to dt, soft-deleted bills left out.
            sql = "select SUM(opt.PTMoney) from evnotra_KC_OpPayType opt" +
                "  join evnotra_KC_OpenBills ob on ob.obId=opt.obID" +
                " where opt.PTTime " +
                " between " +
                "(select MAX(AccEnd) from T_ACCOUNT_DATE)  " +
                " and  '" + dt.ToString("s") + "'  and ob. opDeleteFlag='0' and opt.PTPaytype='餐券' ";
            dr = sqlh.RQuery(sql, null, CommandType.Text);

            dr.Read();
            decimal n = 0;
            try
            {
                // Empty window gives NULL, the conversion throws inside the try, and 0 is
                // returned.
                n = Convert.ToDecimal(dr[0].ToString());
            }
            catch (Exception)
            {

            }

            dr.Close();
            return n;
        }
        /// <summary>
        /// 餐卷类型统计的历史数据方法
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        public decimal GetAllcanjuanHistory(DateTime dt)
        {
            // Accounting-day total of '餐券' payment rows; both bounds come from min() over the rows
            // whose AccountDay matches dt as yyMMdd.
            sql = " select SUM(opt.PTMoney) from evnotra_KC_OpPayType opt" +
                "  join evnotra_KC_OpenBills ob on ob.obId=opt.obID" +
                " where opt.PTTime " +
                " between " +
                " (select min(AccountStart) from T_ACCOUNT_DATE where AccountDay='" + dt.ToString("yyMMdd") + "') and " +
                " (select min(AccEnd) from T_ACCOUNT_DATE where AccountDay='" + dt.ToString("yyMMdd") + "') and ob. opDeleteFlag='0' and opt.PTPaytype='餐券' ";
            dr = sqlh.RQuery(sql, null, CommandType.Text);
            dr.Read();
            decimal n = 0;
            try
            {
                n = Convert.ToDecimal(dr[0].ToString());
            }
            catch (Exception)
            {

            }
            dr.Close();
            return n;
        }
        /// <summary>
        /// 会员卡历史数据方法
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        public decimal GetAllCardPay(DateTime dt)
        {
            // Sums opCardPay, not opClientPay, for bills whose obId date equals dt's day and whose
            // OpPayType column is '会员卡'; dt is passed as yyMMdd text so >= and <=
            // together keep one day.
            sql = "select SUM(opCardPay) as 'cardpay' from evnotra_KC_OpenBills where convert(datetime,subString(subString(obId,3,8),1,4)+'-'+subString(subString(obId,3,8),5,2)+'-'+" +
                "subString(subString(obId,3,8),7,2))>='" + dt.ToString("yyMMdd") + "' and convert(datetime,subString(subString(obId,3,8),1,4)+'-'+" +
                "subString(subString(obId,3,8),5,2)+'-'+subString(subString(obId,3,8),7,2))<='" + dt.ToString("yyMMdd") + "' and opDeleteFlag='0' and OpPayType='会员卡'";
            dr = sqlh.RQuery(sql, null, CommandType.Text);

            dr.Read();
            decimal n = 0;
            try
            {
                // A day with no such bills gives a NULL sum, and the swallowed conversion error
                // turns it into 0.
                n = Convert.ToDecimal(dr[0].ToString());
            }
            catch (Exception)
            {

            }


            dr.Close();
            return n;
        }
        /// <summary>
        /// 会员卡原来方法
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        public decimal GetAllCardPayAcount(DateTime dt)
        {
            // Open-shift total of '会员卡' payment rows timed between the latest AccEnd and dt, taken
            // from PTMoney on each payment row.
            sql = "select SUM(opt.PTMoney) from evnotra_KC_OpPayType opt" +
                "  join evnotra_KC_OpenBills ob on ob.obId=opt.obID" +
                "  where opt.PTTime " +
                " between " +
                "(select max(AccEnd) from T_ACCOUNT_DATE)  " +
                " and  '" + dt.ToString("s") + "'  and ob.opDeleteFlag='0' and opt.PTPaytype='会员卡' ";
            dr = sqlh.RQuery(sql, null, CommandType.Text);

            dr.Read();
            decimal n = 0;
            try
            {
                // An empty shift returns 0 through the caught conversion failure.
                n = Convert.ToDecimal(dr[0].ToString());
            }
            catch (Exception)
            {

            }
            dr.Close();
            return n;

        }
        /// <summary>
        /// 积分支付
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        public decimal GetPointPayAccount(DateTime dt)
        {
            // Open-shift total of '积分' payment rows, using the same window and delete-flag rule as
            // the other Acount payment totals.
            sql = "select SUM(opt.PTMoney) from evnotra_KC_OpPayType opt" +
                "  join evnotra_KC_OpenBills ob on ob.obId=opt.obID" +
                "  where opt.PTTime " +
                " between " +
                "(select max(AccEnd) from T_ACCOUNT_DATE)  " +
                " and  '" + dt.ToString("s") + "'  and ob.opDeleteFlag='0' and opt.PTPaytype='积分' ";
            dr = sqlh.RQuery(sql, null, CommandType.Text);

            dr.Read();
            decimal n = 0;
            try
            {
                // 0 when no '积分' payment falls in the window, because the NULL sum fails to
                // convert.
                n = Convert.ToDecimal(dr[0].ToString());
            }
            catch (Exception)
            {

            }

            dr.Close();
            return n;
        }
        /// <summary>
        /// 会员历史数据方法
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        public decimal GetAllCardPayAcountHistory(DateTime dt)
        {
            // Accounting-day total of '会员卡' payment rows, bounded by min(AccountStart) and
            // min(AccEnd) for AccountDay equal to dt as yyMMdd.
            sql = " select SUM(opt.PTMoney) from evnotra_KC_OpPayType opt" +
                "  join evnotra_KC_OpenBills ob on ob.obId=opt.obID" +
                " where opt.PTTime " +
                " between " +
                " (select min(AccountStart) from T_ACCOUNT_DATE where AccountDay='" + dt.ToString("yyMMdd") + "') and " +
                " (select min(AccEnd) from T_ACCOUNT_DATE where AccountDay='" + dt.ToString("yyMMdd") + "') and ob. opDeleteFlag='0' and opt.PTPaytype='会员卡' ";
            dr = sqlh.RQuery(sql, null, CommandType.Text);
            dr.Read();
            decimal n = 0;
            try
            {
                n = Convert.ToDecimal(dr[0].ToString());
            }
            catch (Exception)
            {

            }
            dr.Close();
            return n;

        }

        /// <summary>
        /// 积分
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        public decimal GetAllPointPayAcountHistory(DateTime dt)
        {
            // Accounting-day total of '积分' payment rows with the same bounds as the other History
            // payment totals.
            sql = " select SUM(opt.PTMoney) from evnotra_KC_OpPayType opt" +
                "  join evnotra_KC_OpenBills ob on ob.obId=opt.obID" +
                " where opt.PTTime " +
                " between " +
                " (select min(AccountStart) from T_ACCOUNT_DATE where AccountDay='" + dt.ToString("yyMMdd") + "') and " +
                " (select min(AccEnd) from T_ACCOUNT_DATE where AccountDay='" + dt.ToString("yyMMdd") + "') and ob. opDeleteFlag='0' and opt.PTPaytype='积分' ";
            dr = sqlh.RQuery(sql, null, CommandType.Text);
            dr.Read();
            decimal n = 0;
            try
            {
                n = Convert.ToDecimal(dr[0].ToString());
            }
            catch (Exception)
            {

            }
            dr.Close();
            return n;

        }
        /// <summary>
        /// Sums opClientPay for bills whose obId date equals dt's day and whose
        /// OpPayType column is '现金'.
        /// </summary>
        public decimal GetAllRealPay(DateTime dt)
        {
            // dt enters twice as yyMMdd text, once for each bound, so only bills dated on that
            // exact day pass both comparisons.
            sql = "select SUM(opClientPay) as 'realpay' from evnotra_KC_OpenBills where convert(datetime,subString(subString(obId,3,8),1,4)+'-'+" +
                "subString(subString(obId,3,8),5,2)+'-'+subString(subString(obId,3,8),7,2))>='" + dt.ToString("yyMMdd") + "' and convert" +
                "(datetime,subString(subString(obId,3,8),1,4)" +
                "+'-'+subString(subString(obId,3,8),5,2)+'-'+subString(subString(obId,3,8),7,2))<='" + dt.ToString("yyMMdd") + "' and opDeleteFlag='0'" +
                " and OpPayType='现金'";
            dr = sqlh.RQuery(sql, null, CommandType.Text);

            dr.Read();
            decimal n1 = 0;
            try
            {
                // NULL sum on an empty day turns into 0 through the swallowed conversion error.
                n1 = Convert.ToDecimal(dr[0].ToString());
            }
            catch (Exception)
            {

            }
            dr.Close();
            return n1;
        }
        /// <summary>
        /// 统计现金
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        public decimal GetAllRealPayAcount(DateTime dt)
        {
            // Open-shift cash total from '现金' payment rows with PTTime between the latest AccEnd
            // and dt; a split bill adds only its cash row.
            sql = "select SUM(opt.PTMoney) from evnotra_KC_OpPayType opt" +
                "  join evnotra_KC_OpenBills ob on ob.obId=opt.obID" +
                " where opt.PTTime " +
                " between " +
                "(select MAX(AccEnd) from T_ACCOUNT_DATE)  " +
                " and  '" + dt.ToString("s") + "'  and ob. opDeleteFlag='0' and opt.PTPaytype='现金' ";
            dr = sqlh.RQuery(sql, null, CommandType.Text);

            dr.Read();
            decimal n1 = 0;
            try
            {
                // Returns 0 when no cash payment lies in the window.
                n1 = Convert.ToDecimal(dr[0].ToString());
            }
            catch (Exception)
            {

            }
            dr.Close();
            return n1;
        }

        /// <summary>
        /// 历史数据方法
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        public decimal GetAllRealPayAcountHistory(DateTime dt)
        {
            // Accounting-day cash total from '现金' payment rows, with bounds from min() over the
            // rows whose AccountDay equals dt as yyMMdd.
            sql = " select SUM(opt.PTMoney) from evnotra_KC_OpPayType opt" +
                "  join evnotra_KC_OpenBills ob on ob.obId=opt.obID" +
                " where opt.PTTime " +
                " between " +
                " (select min(AccountStart) from T_ACCOUNT_DATE where AccountDay='" + dt.ToString("yyMMdd") + "') and " +
                " (select min(AccEnd) from T_ACCOUNT_DATE where AccountDay='" + dt.ToString("yyMMdd") + "') and ob. opDeleteFlag='0' and opt.PTPaytype='现金' ";
            dr = sqlh.RQuery(sql, null, CommandType.Text);
            dr.Read();
            decimal n1 = 0;
            try
            {
                n1 = Convert.ToDecimal(dr[0].ToString());
            }
            catch (Exception)
            {

            }
            dr.Close();
            return n1;


        }
        /// <summary>
        ///  显示当前的宾客人数
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        public int GetAllTakeOut(DateTime dt)
        {
            // count(tName) counts joined bill-and-item rows of tName '吧台外卖' since the latest
            // AccEnd, so two bills with 2 and 3 item lines in the window give 5.
            sql = "select count(tName) as 'allTakeOut' from evnotra_KC_OpenBills as o join evnotra_KC_Front as f on f.tId=o.obId " +
                " where msTime between (select MAX(AccEnd) from T_ACCOUNT_DATE)" +
                " and '" + dt.ToString("s") + "' and opDeleteFlag='0' and tName='吧台外卖'";
            dr = sqlh.RQuery(sql, null, CommandType.Text);
            dr.Read();
            int n = 0;
            try
            {
                // The COUNT query returns one row even when empty, so an empty window yields 0
                // directly rather than through the catch.
                n = Convert.ToInt32(dr[0].ToString());
            }
            catch (Exception)
            {

            }
            dr.Close();
            return n;

        }
        /// <summary>
        /// 历史宾客人数方法
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        public int GetAllTakeOutHistory(DateTime dt)
        {
            // Accounting-day form of GetAllTakeOut: joined bill-and-item rows of tName '吧台外卖'
            // between the min(AccountStart) and min(AccEnd) for AccountDay equal to dt as
            // yyMMdd.
            sql = "select count(tName) as 'allTakeOut' from evnotra_KC_OpenBills join evnotra_KC_Front on obId=tId " +
                " where msTime between (select min(AccountStart) from T_ACCOUNT_DATE where AccountDay='" + dt.ToString("yyMMdd") + "') " +
                " and (select min(AccEnd) from T_ACCOUNT_DATE where AccountDay='" + dt.ToString("yyMMdd") + "') " +
                " and opDeleteFlag='0' and tName='吧台外卖' ";
            dr = sqlh.RQuery(sql, null, CommandType.Text);
            dr.Read();
            int n = 0;
            try
            {
                n = Convert.ToInt32(dr[0].ToString());
            }
            catch (Exception)
            {

            }
            dr.Close();
            return n;

        }
        #region 统计堂食的总金额
        /// <summary>
        /// 统计堂食的总金额
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        public decimal DBOpenBilTypeBaTai(DateTime dt)
        {
            // Sums opMoney of '吧台堂食' bills whose obId date equals dt's day, with dt passed as
            // yyMMdd text for both inclusive bounds.
            sql = "select SUM(opMoney) as SumMoney from evnotra_KC_OpenBills " +
                " where convert(datetime,subString(subString(obId,3,8),1,4)+'-'+subString(subString(obId,3,8),5,2)+'-'+subString(subString(obId,3,8),7,2))" +
                ">='" + dt.ToString("yyMMdd") + "' and convert(datetime,subString(subString(obId,3,8),1,4)+'-'+subString(subString(obId,3,8),5,2)+'-'+" +
                "subString(subString(obId,3,8),7,2))<='" + dt.ToString("yyMMdd") + "' and tName='吧台堂食' and opDeleteFlag='0' ";
            dr = sqlh.RQuery(sql, null, CommandType.Text);
            dr.Read();
            decimal n = 0;
            try
            {
                // No bill that day gives NULL, which the caught conversion error turns into 0.
                n = Convert.ToDecimal(dr[0].ToString());
            }
            catch (Exception)
            {

            }
            dr.Close();
            return n;
        }
        /// <summary>
        /// 统计当前时间段内的堂食人数
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        public decimal DBOpenBilCountBaTai(DateTime dt)
        {
            // Counts '吧台堂食' bills dated on dt's day by obId; there is no join here, so each bill
            // counts once regardless of its item lines.
            sql = "select count(tName) as 'CountName' from evnotra_KC_OpenBills " +
                " where convert(datetime,subString(subString(obId,3,8),1,4)+'-'+subString(subString(obId,3,8),5,2)+'-'+subString(subString(obId,3,8),7,2))" +
                ">='" + dt.ToString("yyMMdd") + "' and convert(datetime,subString(subString(obId,3,8),1,4)+'-'+subString(subString(obId,3,8),5,2)+'-'+" +
                "subString(subString(obId,3,8),7,2))<='" + dt.ToString("yyMMdd") + "' and tName='吧台堂食' and opDeleteFlag='0' ";
            dr = sqlh.RQuery(sql, null, CommandType.Text);
            dr.Read();
            decimal n = 0;
            try
            {
                n = Convert.ToDecimal(dr[0].ToString());
            }
            catch (Exception)
            {

            }
            dr.Close();
            return n;
        }
        /// <summary>
        /// 统计当前时间段内吧台堂食的Money
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        public decimal DBOpenBilTypeBaTaiAcount(DateTime dt)
        {
            // Sums PTMoney of payment rows belonging to '吧台堂食' bills, with PTTime between the
            // latest AccEnd and dt and the bill not soft-deleted; a bill paid in two payment rows
            // adds both.
            sql = "select SUM(PTMoney) from evnotra_KC_OpPayType as op join evnotra_KC_OpenBills as o on op.obID=o.obID " +
                " where PTTime between " +
                "  (select MAX(AccEnd) from T_ACCOUNT_DATE) " +
                "     and '" + dt.ToString("s") + "' " +
                "         and tName='吧台堂食' and o.opDeleteFlag='0'  " +
                " ";
            dr = sqlh.RQuery(sql, null, CommandType.Text);
            dr.Read();
            decimal n = 0;
            try
            {
                // An empty shift leaves the sum NULL and the method returns 0.
                n = Convert.ToDecimal(dr[0].ToString());
            }
            catch (Exception)
            {

            }
            dr.Close();
            return n;
        }

        public decimal DBOpenBilTypeWaiDaiAcount(DateTime dt)
        {
            // Same payment-row total as DBOpenBilTypeBaTaiAcount, for bills of tName '外带'.
            sql = "select SUM(PTMoney) from evnotra_KC_OpPayType as op join evnotra_KC_OpenBills as o on op.obID=o.obID" +
                "  where PTTime between" +
                "   (select MAX(AccEnd) from T_ACCOUNT_DATE)" +
                "      and '" + dt.ToString("s") + "'" +
                "          and tName='外带' and o.opDeleteFlag='0'  " +
                " ";
            dr = sqlh.RQuery(sql, null, CommandType.Text);
            dr.Read();
            decimal n = 0;
            try
            {
                n = Convert.ToDecimal(dr[0].ToString());
            }
            catch (Exception)
            {

            }
            dr.Close();
            return n;
        }
        /// <summary>
        ///统计堂食总计金额
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        public decimal DBOpenBilTypeBaTaiAcountHistory(DateTime dt)
        {
            // Accounting-day total of payment rows on '吧台堂食' bills, bounded by min(AccountStart)
            // and min(AccEnd) for AccountDay equal to dt as yyMMdd.
            sql = "select SUM(PTMoney) from evnotra_KC_OpPayType as op join evnotra_KC_OpenBills " +
                " as o on op.obID=o.obID" +
                "    where PTTime between " +
                "(select min(AccountStart)  from T_ACCOUNT_DATE where AccountDay= '" + dt.ToString("yyMMdd") + "' ) " +
                "       and (select min(AccEnd)  from T_ACCOUNT_DATE where AccountDay=  '" + dt.ToString("yyMMdd") + "'  )" +
                "            and tName='吧台堂食'   and o.opDeleteFlag='0' ";
            dr = sqlh.RQuery(sql, null, CommandType.Text);
            dr.Read();
            decimal n = 0;
            try
            {
                n = Convert.ToDecimal(dr[0].ToString());
            }
            catch (Exception)
            {

            }
            dr.Close();
            return n;
        }
        /// <summary>
        ///统计外带的总计金额
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        public decimal DBOpenBilTypeWaidaiAcountHistory(DateTime dt)
        {
            // Accounting-day total of payment rows on '外带' bills with the same bounds as
            // DBOpenBilTypeBaTaiAcountHistory.
            sql = "select SUM(PTMoney) from evnotra_KC_OpPayType as op join evnotra_KC_OpenBills " +
                " as o on op.obID=o.obID" +
                "    where PTTime between " +
                "(select min(AccountStart)  from T_ACCOUNT_DATE where AccountDay= '" + dt.ToString("yyMMdd") + "' ) " +
                "       and (select min(AccEnd)  from T_ACCOUNT_DATE where AccountDay=  '" + dt.ToString("yyMMdd") + "'  )" +
                "            and tName='外带'   and o.opDeleteFlag='0' ";
            dr = sqlh.RQuery(sql, null, CommandType.Text);
            dr.Read();
            decimal n = 0;
            try
            {
                n = Convert.ToDecimal(dr[0].ToString());
            }
            catch (Exception)
            {

            }
            dr.Close();
            return n;
        }


        /// <summary>
        /// 统计堂食总合
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        public decimal DBOpenBilCountBaTaiAcount(DateTime dt)
        {
            // The inner distinct over tId and tName collapses item lines to one row per bill, so
            // the outer count is the number of '吧台堂食' bills with an item timed since the latest
            // AccEnd; three bills with any number of items give 3.
            sql = " select count(tName) as 'tName'  from ( select distinct f.tId , ob.tName  from evnotra_KC_OpenBills ob " +
                " join evnotra_KC_Front f  " +
                "on f.tId=ob.obId where f.msTime between " +
                "  (select MAX(AccEnd) from T_ACCOUNT_DATE) " +
                "    and   '" + dt.ToString("s") + "' " +
                "   and tName='吧台堂食' and ob.opDeleteFlag='0' ) as " +
                " newtable group by tName   ";
            dr = sqlh.RQuery(sql, null, CommandType.Text);
            // GROUP BY tName returns no row when no bill matches, so reading column 0 throws
            // inside the try and the method returns 0.
            dr.Read();
            decimal n = 0;
            try
            {
                n = Convert.ToDecimal(dr[0].ToString());
            }
            catch (Exception)
            {

            }
            dr.Close();
            return n;
        }
        /// <summary>
        /// 统计外带合计的人数
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        public decimal DBOpenBilCountWaidaiAcount(DateTime dt)
        {
            // Counts '外带' bills, one per bill after the inner distinct, with items timed between
            // the latest AccEnd and dt.
            sql = " select count(tName) as 'tName'  from ( select distinct f.tId , ob.tName  from evnotra_KC_OpenBills ob" +
                "  join evnotra_KC_Front f  " +
                "on f.tId=ob.obId where f.msTime between " +
                "  (select MAX(AccEnd) from T_ACCOUNT_DATE) " +
                "    and   '" + dt.ToString("s") + "' " +
                "   and tName='外带' and ob.opDeleteFlag='0' ) as " +
                " newtable group by tName   ";
            dr = sqlh.RQuery(sql, null, CommandType.Text);
            dr.Read();
            decimal n = 0;
            try
            {
                // No matching bill means no grouped row; the read of column 0 fails inside the try
                // and 0 is returned.
                n = Convert.ToDecimal(dr[0].ToString());
            }
            catch (Exception)
            {

            }
            dr.Close();
            return n;
        }
        /// <summary>
        /// 统计堂食历史数据方法
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        public decimal DBOpenBilCountBaTaiAcountHistory(DateTime dt)
        {
            // Counts bills from the inner distinct over tId and tName, using the accounting-day
            // bounds looked up by AccountDay equal to dt as yyMMdd.
            sql = "select count(tName) as 'tName'  from ( select distinct f.tId , ob.tName  from evnotra_KC_OpenBills ob" +
                "  join evnotra_KC_Front f " +
                " on f.tId=ob.obId where f.msTime between" +
                " (select min(AccountStart) from T_ACCOUNT_DATE where AccountDay='" + dt.ToString("yyMMdd") + "') " +
                " and (select min(AccEnd) from T_ACCOUNT_DATE where AccountDay='" + dt.ToString("yyMMdd") + "' " +
                "  and tName='吧台堂食' and ob.opDeleteFlag='0' )) as " +
                " newtable group by tName";
            dr = sqlh.RQuery(sql, null, CommandType.Text);
            dr.Read();
            decimal n = 0;
            try
            {
                // An empty result set makes the column read throw inside the try, giving 0.
                n = Convert.ToDecimal(dr[0].ToString());
            }
            catch (Exception)
            {

            }
            dr.Close();
            return n;
        }
        /// <summary>
        /// 统计外带历史数据方法
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        public decimal DBOpenBilCountWaidaiAcountHistory(DateTime dt)
        {
            // Bill count built the same way as DBOpenBilCountBaTaiAcountHistory, with the '外带'
            // literal in the query.
            sql = "select count(tName) as 'tName'  from ( select distinct f.tId , ob.tName  from evnotra_KC_OpenBills ob" +
                "  join evnotra_KC_Front f  " +
                "on f.tId=ob.obId where f.msTime between " +
                "(select min(AccountStart) from T_ACCOUNT_DATE where AccountDay='" + dt.ToString("yyMMdd") + "') " +
                " and (select min(AccEnd) from T_ACCOUNT_DATE where AccountDay='" + dt.ToString("yyMMdd") + "' " +
                "  and tName='外带' and ob.opDeleteFlag='0' )) as " +
                " newtable group by tName";
            dr = sqlh.RQuery(sql, null, CommandType.Text);

            dr.Read();
            decimal n = 0;
            try
            {
                // Returns 0 whenever the grouped query yields no row.
                n = Convert.ToDecimal(dr[0].ToString());
            }
            catch (Exception)
            {

            }
            dr.Close();
            return n;
        }
        /// <summary>
        /// 统计外卖总计金额
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        public decimal DBOpenBilTypeWaiMaiAcount(DateTime dt)
        {
            // Open-shift total of payment rows on '吧台外卖' bills, timed by PTTime from the latest
            // AccEnd to dt.
            sql = "select SUM(PTMoney) from evnotra_KC_OpPayType as op join evnotra_KC_OpenBills as o on op.obID=o.obID" +
                "  where PTTime between" +
                "   (select MAX(AccEnd) from T_ACCOUNT_DATE)" +
                "      and '" + dt.ToString("s") + "'" +
                "          and tName='吧台外卖' and o.opDeleteFlag='0'  " +
                " ";
            dr = sqlh.RQuery(sql, null, CommandType.Text);
            dr.Read();
            decimal n = 0;
            try
            {
                // Empty shift gives NULL, the conversion throws inside the try, and 0 is returned.
                n = Convert.ToDecimal(dr[0].ToString());
            }
            catch (Exception)
            {

            }
            dr.Close();
            return n;
        }

        public decimal DBOpenBilTypeWaiMaiAcountHistory(DateTime dt)
        {
            // Accounting-day total of payment rows on '吧台外卖' bills, with bounds from min() over
            // rows whose AccountDay equals dt as yyMMdd.
            sql = "select SUM(PTMoney) from evnotra_KC_OpPayType as op join evnotra_KC_OpenBills " +
                " as o on op.obID=o.obID" +
                "    where PTTime between " +
                "(select min(AccountStart)  from T_ACCOUNT_DATE where AccountDay= '" + dt.ToString("yyMMdd") + "' ) " +
                "       and (select min(AccEnd)  from T_ACCOUNT_DATE where AccountDay=  '" + dt.ToString("yyMMdd") + "'  )" +
                "            and tName='吧台外卖'   and o.opDeleteFlag='0' ";
            dr = sqlh.RQuery(sql, null, CommandType.Text);

            dr.Read();
            decimal n = 0;
            try
            {
                n = Convert.ToDecimal(dr[0].ToString());
            }
            catch (Exception)
            {

            }

            dr.Close();
            return n;

        }
        /// <summary>
        /// 统计外卖合计人数的方法
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        public decimal DBOpenBilCountWaiMaiAcountHistory(DateTime dt)
        {
            // Bill count from the inner distinct over tId and tName, with the '吧台外卖' literal and
            // accounting-day bounds looked up by dt as yyMMdd.
            sql = "select count(tName) as 'tName'  from ( select distinct f.tId , ob.tName  from evnotra_KC_OpenBills ob" +
                "  join evnotra_KC_Front f  " +
                "on f.tId=ob.obId where f.msTime between " +
                "(select min(AccountStart) from T_ACCOUNT_DATE where AccountDay='" + dt.ToString("yyMMdd") + "') " +
                " and (select min(AccEnd) from T_ACCOUNT_DATE where AccountDay='" + dt.ToString("yyMMdd") + "' " +
                "  and tName='吧台外卖' and ob.opDeleteFlag='0' )) as " +
                " newtable group by tName";
            dr = sqlh.RQuery(sql, null, CommandType.Text);
            dr.Read();
            decimal n = 0;
            try
            {
                // No grouped row means the column read throws inside the try and 0 is returned.
                n = Convert.ToDecimal(dr[0].ToString());
            }
            catch (Exception)
            {

            }
            dr.Close();
            return n;
        }


        /// <summary>
        /// 统计外卖合计的人数
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        public decimal DBOpenBillCountWaiMaiAcount(DateTime dt)
        {
            // Counts '吧台外卖' bills, one per bill after the inner distinct, with items timed between
            // the latest AccEnd and dt.
            sql = " select count(tName) as 'tName'  from ( select distinct f.tId , ob.tName  from evnotra_KC_OpenBills ob" +
             "  join evnotra_KC_Front f  " +
             "on f.tId=ob.obId where f.msTime between " +
             "  (select MAX(AccEnd) from T_ACCOUNT_DATE) " +
             "    and   '" + dt.ToString("s") + "' " +
             "   and tName='吧台外卖' and ob.opDeleteFlag='0' ) as " +
             " newtable group by tName   ";
            dr = sqlh.RQuery(sql, null, CommandType.Text);
            dr.Read();
            decimal n = 0;
            try
            {
                // An empty window yields no grouped row and therefore 0 through the catch.
                n = Convert.ToDecimal(dr[0].ToString());
            }
            catch (Exception)
            {

            }
            dr.Close();
            return n;
        }
        /// <summary>
        /// 统计当前时间段内的堂食人数
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        public decimal DBOpenBillCountBaTai(DateTime dt)
        {
            // Same count as DBOpenBilCountBaTai: '吧台堂食' bills whose obId date equals dt's day,
            // each counted once since there is no join.
            sql = "select count(tName) as SumCount from evnotra_KC_OpenBills " +
                " where convert(datetime,subString(subString(obId,3,8),1,4)+'-'+subString(subString(obId,3,8),5,2)+'-'+subString(subString(obId,3,8),7,2))" +
                ">='" + dt.ToString("yyMMdd") + "' and convert(datetime,subString(subString(obId,3,8),1,4)+'-'+subString(subString(obId,3,8),5,2)+'-'+" +
                "subString(subString(obId,3,8),7,2))<='" + dt.ToString("yyMMdd") + "' and tName='吧台堂食' and opDeleteFlag='0' ";
            dr = sqlh.RQuery(sql, null, CommandType.Text);
            dr.Read();
            decimal n = 0;
            try
            {
                n = Convert.ToDecimal(dr[0].ToString());
            }
            catch (Exception)
            {

            }

            dr.Close();
            return n;
        }

        #endregion

        /// <summary>
        /// 用来统计外卖金额
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        public decimal DBOpenBilTypeWaiMai(DateTime dt)
        {
            // Sums opMoney of '吧台外卖' bills dated by obId on dt's day, with dt passed as yyMMdd
            // text for both bounds.
            sql = "select SUM(opMoney) as SumMoney from evnotra_KC_OpenBills where convert(datetime,subString(subString(obId,3,8),1,4)+'-'+subString(subString(obId,3,8),5,2)+'-'+" +
                "subString(subString(obId,3,8),7,2))>='" + dt.ToString("yyMMdd") + "' and convert(datetime,subString(subString(obId,3,8),1,4)+'-'+" +
                "subString(subString(obId,3,8),5,2)+'-'+subString(subString(obId,3,8),7,2))<='" + dt.ToString("yyMMdd") + "' and  tName='吧台外卖' and opDeleteFlag='0' ";
            dr = sqlh.RQuery(sql, null, CommandType.Text);

            dr.Read();
            decimal n = 0;
            try
            {
                // A day without such bills gives NULL and the method returns 0.
                n = Convert.ToDecimal(dr[0].ToString());
            }
            catch (Exception)
            {

            }

            dr.Close();
            return n;
        }
        /// <summary>
        /// 用来统计外卖人数
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        public decimal DBOpenBilCountWaiMai(DateTime dt)
        {
            // Counts '吧台外卖' bills dated by obId on dt's day, one per bill since no join is
            // involved.
            sql = "select count(tName) as SumCount from evnotra_KC_OpenBills where convert(datetime,subString(subString(obId,3,8),1,4)+'-'+subString(subString(obId,3,8),5,2)+'-'+" +
                "subString(subString(obId,3,8),7,2))>='" + dt.ToString("yyMMdd") + "' and convert(datetime,subString(subString(obId,3,8),1,4)+'-'+" +
                "subString(subString(obId,3,8),5,2)+'-'+subString(subString(obId,3,8),7,2))<='" + dt.ToString("yyMMdd") + "' and  tName='吧台外卖' and opDeleteFlag='0' ";
            dr = sqlh.RQuery(sql, null, CommandType.Text);

            dr.Read();
            decimal n = 0;
            try
            {
                n = Convert.ToDecimal(dr[0].ToString());
            }
            catch (Exception)
            {

            }
            dr.Close();
            return n;
        }
        #region//统计所有疏销一次区域的菜品销售总数量//查询所有数据，算出每个小时段内每个菜品的总数量
        /// <summary>
        /// Window runs from the latest accend to the server's GETDATE(), so the end moment is taken
        /// on the database side.
        /// </summary>
        public DataSet DBFrontSumMoney(DateTime dt)
        {

            // Style 120 gives 'yyyy-mm-dd hh:mi:ss', so characters 12–13 are the hour; an item at
            // 14:35 is labelled '14--15' and one at 23:10 '23--00'. The inner query sums msMoney
            // per exact msTime, the outer adds those sums per label, and ordering the two-digit
            // labels as text puts them in hour order.
            sql = "select  SUM(SumMoney) as 'SumMoney',interval from ( select substring(CONVERT(varchar, f.mstime, 120 ),12,2)+'--'+" +
        "     substring(CONVERT(varchar, dateadd(hour,1,f.mstime), 120 ),12,2) as 'interval' ,SUM(f.msMoney) as 'SumMoney'   from evnotra_KC_Front f" +
        " join evnotra_KC_OpenBills ob on ob.obId=f.tId " +
        " where f.msTime between (select MAX(accend) from T_ACCOUNT_DATE) and GETDATE() and ob.opDeleteFlag=0   group by f.msTime) as newtable group by interval order by interval ";

            return sqlh.ExcuteSelect(sql, "NewTable", null);
        }

        public DataSet DBFrontSumMoneyPeople(DateTime dt)
        {
            // The inner distinct keeps one row per bill, person count and hour label, so a bill of
            // 4 persons whose items span 12:50 and 13:05 adds 4 to both '12--13' and '13--14'; the
            // outer query sums persons per label, from the latest AccEnd to dt.
            sql = "select SUM(SumPerson) as 'SumPerson',interval   from (      select distinct ob.obId,ob.opperson as 'SumPerson' ," +
                "            substring(CONVERT(varchar, f.mstime, 120 ),12,2)+'--'+" +
                "             substring(CONVERT(varchar, dateadd(hour,1,f.mstime), 120 ),12,2)  as 'interval'" +
                "              from evnotra_KC_OpenBills ob " +
                " join evnotra_KC_Front f on f.tId=ob.obId " +
                "    where f.msTime " +
                "                between (select max(AccEnd) from T_ACCOUNT_DATE) and " +
                "               '" + dt.ToString("s") + "' " +
                "    and ob.opDeleteFlag='0' " +
                "            group by ob.obId, f.msTime,ob.opperson,f.msMoney ) as newtable " +
                " group by interval order by interval " +
                " ";
            return sqlh.ExcuteSelect(sql, "NewTable", null);
        }
        public DataSet DBFrontSumMoneyHistoryPeople(DateTime dt)
        {
            // Accounting-day form of DBFrontSumMoneyPeople, bounded by min(AccountStart) and
            // min(AccEnd) for AccountDay equal to dt as yyMMdd.
            sql = " select SUM(SumPerson) as 'SumPerson',interval   from (      select distinct ob.obId,ob.opperson as 'SumPerson' ," +
        "            substring(CONVERT(varchar, f.mstime, 120 ),12,2)+'--'+" +
        "             substring(CONVERT(varchar, dateadd(hour,1,f.mstime), 120 ),12,2)  as 'interval'" +
        "              from evnotra_KC_OpenBills ob " +
        " join evnotra_KC_Front f on f.tId=ob.obId " +
        "              where f.msTime" +
        "       between (select min(AccountStart) from T_ACCOUNT_DATE where AccountDay= '" + dt.ToString("yyMMdd") + "'  ) " +
        "                and (select min(AccEnd) from T_ACCOUNT_DATE where  AccountDay= '" + dt.ToString("yyMMdd") + "'   ) and ob.opDeleteFlag=0    " +
        "                group by ob.obId, f.msTime,ob.opperson,f.msMoney ) as newtable " +
        " group by interval order by interval  " +
        "  ";
            return sqlh.ExcuteSelect(sql, "NewTable", null);
        }
        /// <summary>
        /// 历史方法
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        public DataSet DBFrontSumMoneyHistory(DateTime dt)
        {

            // Accounting-day form of DBFrontSumMoney: item money per hour label between the stored
            // start and end of that day, soft-deleted bills left out.
            sql = "select  SUM(SumMoney) as 'SumMoney',interval from ( select substring(CONVERT(varchar, f.mstime, 120 ),12,2)+'--'+" +
           "     substring(CONVERT(varchar, dateadd(hour,1,f.mstime), 120 ),12,2) as 'interval' ,SUM(f.msMoney) as 'SumMoney'   from evnotra_KC_Front f" +
            " join evnotra_KC_OpenBills ob on ob.obId=f.tId " +
                "   where f.msTime" +
           "       between (select min(AccountStart) from T_ACCOUNT_DATE where AccountDay= '" + dt.ToString("yyMMdd") + "'  ) " +
                 "               and (select min(AccEnd) from T_ACCOUNT_DATE where  AccountDay= '" + dt.ToString("yyMMdd") + "'   ) and ob.opDeleteFlag=0   group by f.msTime) as newtable group by interval" +
            "    order by interval   ";
            return sqlh.ExcuteSelect(sql, "NewTable", null);
        }

        /// <summary>
        /// 挑选出某段时间的的订单项目
        /// </summary>
        /// <param name="startTime"></param>
        /// <param name="endTime"></param>
        /// <returns></returns>
        public DataSet DBFrontSumMoneyByHour(DateTime startTime, DateTime endTime)
        {
            // SUBSTRING from position 0 with length 12 returns the first 11 characters of the
            // style-120 text, the date plus its trailing space, so rows are grouped per calendar
            // day and hour label. The range is half-open: items at exactly endTime are left out.
            sql = "select  substring  (CONVERT(varchar, f.msTime, 120 ),0,12) as '时间', (substring(CONVERT(varchar, f.msTime, 120 ),12,2)+'--'+substring(CONVERT(varchar, dateadd(HOUR,1,f.msTime), 120 ),12,2))" +
                "  as '时间段',  SUM(f.msMoney) as '金额' from evnotra_KC_Front f join evnotra_KC_OpenBills obs on f.tId = obs.obId where f.msTime >=@startTime" +
                "  and f.msTime <@endTime and obs.opDeleteFlag='0' group by " +
                "substring  (CONVERT(varchar, f.msTime, 120 ),0,12) ,(substring(CONVERT(varchar, f.msTime, 120 ),12,2)+'--'+substring(CONVERT(varchar, dateadd(HOUR,1,f.msTime), 120 ),12,2)) " +
                "order by  substring  (CONVERT(varchar, f.msTime, 120 ),0,12) ";
            System.Collections.Generic.List<SqlParameter> pl = new System.Collections.Generic.List<SqlParameter>();
            pl.Add(new SqlParameter("@startTime", SqlDbType.DateTime));
            pl[0].Value = startTime;
            pl.Add(new SqlParameter("@endTime", SqlDbType.DateTime));
            pl[1].Value = endTime;
            // Parameters are bound after the text is built; they are matched by name, so this
            // order is fine.
            return sqlh.ExcuteSelect(sql, "NewTable", pl);
        }
        /// <summary>
        /// 按某小时段查询堂食金额
        /// </summary>
        /// <param name="starTime"></param>
        /// <param name="endTime"></param>
        /// <returns></returns>
        public DataSet DBPeriodSum(DateTime starTime, DateTime endTime)
        {
            // Sums item money over [starTime, endTime] and echoes both bounds back as columns, so
            // the single result row carries its own period. There is no join with
            // evnotra_KC_OpenBills, so no bill filter applies; an empty period gives one row with
            // a NULL total.
            sql = "select sum(f.msMoney) as '总金额',@starTime as '开始时间',@endTime as '结束时间' from evnotra_KC_Front f where f.mstime>=@starTime and f.mstime <=@endTime";
            System.Collections.Generic.List<SqlParameter> pl = new System.Collections.Generic.List<SqlParameter>();
            pl.Add(new SqlParameter("@starTime", SqlDbType.DateTime));
            pl[0].Value = starTime;
            pl.Add(new SqlParameter("@endTime", SqlDbType.DateTime));
            pl[1].Value = endTime;
            return sqlh.ExcuteSelect(sql, "evnotra_KC_Front", pl);
        }

        #endregion
        #region 查询账单内容里的宾客信息
        /// <summary>
        /// 查询账单内容里的宾客信息
        /// </summary>
        /// <returns></returns>
        public DataSet DBOpenBillsMemberBills()
        {
            // Lists every bill linked to a member through mId, with no delete-flag filter, sorted
            // by characters 3–10 of obId read as an integer; an id with non-digits in that range
            // makes the CONVERT fail and the whole query error.
            sql = "select  m.mId,m.mName,m.mCardNum,op.obId,op.tName,op.opMoney,op.opClientPay,op.opRemark from evnotra_KC_Members m inner join evnotra_KC_OpenBills op on m.mId=op.mId order by CONVERT(int,SUBSTRING(op.obId,3,8))";
            ds = sqlh.ExcuteSelect(sql, "OM", null);
            return ds;
        }
        /// <summary>
        /// 根据宾客ID查询账单访问内容
        /// </summary>
        /// <param name="mId"></param>
        /// <returns></returns>
        public DataSet DBOpenBillsMemberIDBills(string mId)
        {
            // The 50-character size on the parameter means a longer value is cut to 50 characters
            // before the comparison.
            System.Collections.Generic.List<SqlParameter> pl = new System.Collections.Generic.List<SqlParameter>();
            pl.Add(new SqlParameter("@mId", SqlDbType.VarChar, 50));
            pl[0].Value = mId;
            // Only bills with opDeleteFlag 0 are joined to the member whose mId matches.
            sql = "select m.mId,m.mName,m.mCardNum,op.obId,op.tName,op.opMoney,op.opRemark from evnotra_KC_Members m inner join evnotra_KC_OpenBills op on m.mId=op.mId where m.mId=@mId and op.opDeleteFlag=0 ";
            ds = sqlh.ExcuteSelect(sql, "OM", pl);
            return ds;
        }
        /// <summary>
        /// 根据宾客卡号查找宾客账单访问内容
        /// </summary>
        /// <param name="mCardNum"></param>
        /// <returns></returns>
        public DataSet DBOpenBillsMemberCardNumBills(string mCardNum)
        {
            System.Collections.Generic.List<SqlParameter> pl = new System.Collections.Generic.List<SqlParameter>();
            pl.Add(new SqlParameter("@mCardNum", SqlDbType.VarChar, 50));
            pl[0].Value = mCardNum;
            // Finds bills of the member holding this card number; a member with several bills
            // yields several rows, each repeating the member columns.
            sql = "select m.mId,m.mCardNum,m.mName,op.obId,op.tName,op.opMoney,op.opClientPay,op.opRemark from evnotra_KC_Members m inner join evnotra_KC_OpenBills op on m.mId=op.mId where m.mCardNum=@mCardNum and op.opDeleteFlag=0";
            ds = sqlh.ExcuteSelect(sql, "OM", pl);
            return ds;
        }
        /// <summary>
        /// 根据宾客姓名查找宾客账单访问内容
        /// </summary>
        /// <param name="mName"></param>
        /// <returns></returns>
        public DataSet DBOpenBillsMemberNameBills(string mName)
        {
            System.Collections.Generic.List<SqlParameter> pl = new System.Collections.Generic.List<SqlParameter>();
            // Size 20 truncates longer names before they reach the query, so two names sharing
            // their first 20 characters match the same members.
            pl.Add(new SqlParameter("@mName", SqlDbType.VarChar, 20));
            pl[0].Value = mName;
            sql = "select m.mId,m.mName,m.mCardNum,op.obId,op.tName,op.opMoney,op.opClientPay,op.opRemark from evnotra_KC_Members m inner join evnotra_KC_OpenBills op on m.mId=op.mId where m.mName=@mName and op.opDeleteFlag=0";
            ds = sqlh.ExcuteSelect(sql, "OM", pl);
            return ds;
        }
        /// <summary>
        /// 根据宾客姓名拼写查找宾客账单访问内容
        /// </summary>
        /// <param name="mSpell"></param>
        /// <returns></returns>
        public DataSet DBOpenBillsMemberSpell(string mSpell)
        {
            System.Collections.Generic.List<SqlParameter> pl = new System.Collections.Generic.List<SqlParameter>();
            pl.Add(new SqlParameter("@mspell", SqlDbType.VarChar, 20));
            pl[0].Value = mSpell;
            // Prefix match: '%' is appended to the input, so 'ab' also finds 'abc'; any '%' or '_'
            // typed by the user acts as a LIKE wildcard too.
            sql = "select m.mId,m.mCardNum,m.mName,m.mSpell,op.obId," +
                "op.tName,op.opMoney,op.opClientPay,op.opRemark from evnotra_KC_Members m inner join evnotra_KC_OpenBills op on m.mId=op.mId where mSpell" +
                " like @mspell+'%' and op.opDeleteFlag=0";
            ds = sqlh.ExcuteSelect(sql, "OM", pl);
            return ds;
        }
        #endregion

        #region 查询账单内容
        /// <summary>
        /// 查询房台类账单清单
        /// </summary>
        /// <param name="zdId"></param>
        /// <returns></returns>
        public DataSet DBOpenBillsRoomsBillList(string zdId)
        {
            System.Collections.Generic.List<SqlParameter> pl = new System.Collections.Generic.List<SqlParameter>();
            pl.Add(new SqlParameter("@zdId", SqlDbType.VarChar, 20));
            pl[0].Value = zdId;
            // Room-type bills read their lines from BillConsume, joined to the menu and its type,
            // so a line whose msId has no menu or menu type is left out by the inner joins.
            sql = "select mt.mtName,m.msId,m.msName,m.msPrice,bc.msAmount,bc.msMoney from evnotra_KC_MenuType mt inner join evnotra_KC_Menus m on mt.mtId=m.mtId inner join" +
                " BillConsume bc on m.msId=bc.msId where bc.obId=@zdId";
            ds = sqlh.ExcuteSelect(sql, "MMO", pl);
            return ds;
        }
        /// <summary>
        /// 查询其他类账单清单
        /// </summary>
        /// <param name="tsId"></param>
        /// <returns></returns>
        public DataSet DBOpenBillsFrontBillList(string tsId)
        {
            System.Collections.Generic.List<SqlParameter> pl = new System.Collections.Generic.List<SqlParameter>();
            pl.Add(new SqlParameter("@tsId", SqlDbType.VarChar, 20));
            pl[0].Value = tsId;
            // Other bill types read their lines from evnotra_KC_Front instead, matched by tId,
            // with the same inner joins to menu and menu type.
            sql = "select mt.mtName,m.msId,m.msName,m.msPrice,f.msAmount,f.msMoney from evnotra_KC_MenuType mt inner join " +
                "evnotra_KC_Menus m on mt.mtId=m.mtId inner join evnotra_KC_Front f on m.msId=f.msId where f.tId=@tsId";
            ds = sqlh.ExcuteSelect(sql, "MMF", pl);
            return ds;
        }
        /// <summary>
        /// 查询其他类账单清单账单界面用的数据
        /// </summary>
        /// <param name="tsId"></param>
        /// <returns></returns>
        public DataSet DBOpenBillsFrontBillListAcount(string tsId)
        {
            System.Collections.Generic.List<SqlParameter> pl = new System.Collections.Generic.List<SqlParameter>();
            pl.Add(new SqlParameter("@tsId", SqlDbType.VarChar, 20));
            pl[0].Value = tsId;
            // Same query and result table name as DBOpenBillsFrontBillList.
            sql = "select mt.mtName,m.msId,m.msName,m.msPrice,f.msAmount,f.msMoney from evnotra_KC_MenuType mt inner join " +
                "evnotra_KC_Menus m on mt.mtId=m.mtId inner join evnotra_KC_Front f on m.msId=f.msId where f.tId=@tsId";
            ds = sqlh.ExcuteSelect(sql, "MMF", pl);
            return ds;
        }
        /// <summary>
        /// 查询房台类账单清单
        /// </summary>
        /// <param name="zdId"></param>
        /// <returns></returns>
        public DataSet DBOpenBillsRoomsBillListbb(string zdId)
        {
            // Runs pro_BillListbb on the ConnStrLaoDian connection through SqlHelper, not through
            // sqlh, with zdId as its only argument.
            return SqlHelper.ExecuteDataset(SqlDB.ConnStrLaoDian, "pro_BillListbb", zdId);
        }
        /// <summary>
        /// 查询其他类账单清单
        /// </summary>
        /// <param name="zdId"></param>
        /// <returns></returns>
        public DataSet DBOpenBillsFrontBillListbb(string zdId)
        {
            // Runs pro_QTBillListbb on the ConnStrLaoDian connection with zdId as the only
            // argument.
            return SqlHelper.ExecuteDataset(SqlDB.ConnStrLaoDian, "pro_QTBillListbb", zdId);
        }
        #endregion

        #region 4.4删除账单
        /// <summary>
        /// 已账单编号删除账单
        /// </summary>
        /// <param name="rid"></param>
        /// <returns></returns>
        public bool DBOpenBillsDelete(string rid)
        {
            // Removes the row outright; single quotes in rid are doubled before concatenation, so
            // an id O'1 is sent as the literal 'O''1', and a null rid is replaced before Replace
            // is called.
            sql = "DELETE FROM evnotra_KC_OpenBills WHERE obId ='" + (rid ?? string.Empty).Replace("'", "''") + "'";

            // Goes through SqlExecution rather than sqlh; its boolean is passed back unchanged.
            return SqlExecution.ExecuteSqlNoReturnedData(sql);
        }
        /// <summary>
        /// 给账单添加删除标识
        /// </summary>
        /// <param name="rid"></param>
        /// <returns></returns>
        public bool DBOpenBillsFlagDelete(string rid)
        {
            // Soft delete: the flag hides the bill from the queries that require opDeleteFlag '0',
            // and SingleStep picks flagged bills up as refunds.
            sql = "update evnotra_KC_OpenBills set opDeleteFlag = '1' where obId='" + (rid ?? string.Empty).Replace("'", "''") + "';";
            return SqlExecution.ExecuteSqlNoReturnedData(sql);

        }
        #endregion

        #region 5、按账单编号查询出账单
        /// <summary>
        /// 查询账单账单编号查询出账单
        /// </summary>
        /// <param name="rid"></param>
        /// <returns></returns>
        public DataSet GetById(string rid)
        {
            // Returns the bill with every column whatever its delete flag; an unknown id gives an
            // empty table named evnotra_KC_OpenBills.
            System.Collections.Generic.List<SqlParameter> pl = new System.Collections.Generic.List<SqlParameter>();
            pl.Add(new SqlParameter("@obId", SqlDbType.VarChar, 50));
            pl[0].Value = rid;
            sql = "select * from evnotra_KC_OpenBills where obId=@obId";
            ds = sqlh.ExcuteSelect(sql, "evnotra_KC_OpenBills", pl);
            return ds;
        }
        /// <summary>
        /// 查询
        /// </summary>
        /// <param name="rid"></param>
        /// <returns></returns>
        public DataSet GetByIdAcount(string rid)
        {
            // Same query, parameter and result table as GetById.
            System.Collections.Generic.List<SqlParameter> pl = new System.Collections.Generic.List<SqlParameter>();
            pl.Add(new SqlParameter("@obId", SqlDbType.VarChar, 50));
            pl[0].Value = rid;
            sql = "select * from evnotra_KC_OpenBills where obId=@obId";
            ds = sqlh.ExcuteSelect(sql, "evnotra_KC_OpenBills", pl);
            return ds;
        }
        #endregion

        #region 6、删除账单项目 业务名称：pro_DeleteBillItem 删除账单项目
        /// <summary>
        /// 删除账单项目 业务名称：pro_DeleteBillItem 删除账单项目
        /// </summary>
        /// <param name="obId">账单编号</param>
        /// <param name="mId">菜品ID</param>
        /// <param name="num">需要删除的数量</param>
        /// <param name="user"></param>
        /// <returns></returns>
        public decimal DeleteBillItem(string obId, int mId, int num, string user)
        {
            // Parameters are bound by name for the stored procedure, so their order here is free.
            System.Collections.Generic.List<SqlParameter> pl = new System.Collections.Generic.List<SqlParameter>();
            pl.Add(new SqlParameter("@obId", SqlDbType.VarChar, 50));
            pl[0].Value = obId;
            pl.Add(new SqlParameter("@msId", SqlDbType.Int));
            pl[1].Value = mId;
            pl.Add(new SqlParameter("@number", SqlDbType.Int));
            pl[2].Value = num;
            pl.Add(new SqlParameter("@operator", SqlDbType.NVarChar, 50));
            pl[3].Value = user;
            // Direction is Output, so the value assigned before the call is not sent to the
            // procedure; the method returns whatever @return holds after NonQuery, converted to
            // decimal.
            SqlParameter outpm = new SqlParameter("@return", SqlDbType.Money);
            outpm.Value = num;
            outpm.Direction = ParameterDirection.Output;
            pl.Add(outpm);
            sql = "pro_DeleteBillItem";
            sqlh.NonQuery(sql, pl, CommandType.StoredProcedure);
            return Convert.ToDecimal(outpm.Value);
        }
        #endregion
        /// <summary>
        /// 已交班前的平均消费统计
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        public DataSet DBBillAvgMsMoney(DateTime dt)
        {
            // Sums menu list prices msPrice of every item line on bills whose obId date equals
            // dt's day, divides by the summed opPerson over the same joined rows, and cuts the
            // quotient and the sum to six characters of text, so 37.50000 becomes '37.500'.
            sql = "select substring(convert(varchar,SUM(m.msPrice)/SUM(opPerSon)),1,6) as AvgMoney,substring(CONVERT(varchar, Sum(m.msPrice)),1,6) " +
                "as SumPrice,Sum(opPerson) as SumPerson from evnotra_KC_OpenBills as Ob join evnotra_KC_Front  as f on ob.obId=f.tId join evnotra_KC_Menus as" +
                " m on m.msId=f.msId where convert(datetime,subString " +
                "(subString(obId,3,8),1,4)+'-'+subString(subString(obId,3,8),5,2)+'-'+subString  " +
                "(subString(obId,3,8),7,2))>='" + dt.ToString("yyMMdd") + "' and convert(datetime,subString(subString(obId,3,8),1,4)+'-'+  " +
                "subString(subString(obId,3,8),5,2)+'-'+subString(subString(obId,3,8),7,2))<='" + dt.ToString("yyMMdd") + "' and opDeleteFlag='0'";
            return sqlh.ExcuteSelect(sql, "F", null);
        }
        /// <summary>
        /// 未交班时产生的统计数据
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        public DataSet DBBillAvgMsMoneyAcount(DateTime dt)
        {
            // Adds item money since the latest AccEnd. The join with evnotra_KC_OpPayType repeats
            // item rows per payment row, and the inner GROUP BY collapses them, so a 30 item on a
            // bill with two payment rows counts once as 30; bills without payment rows drop out.
            sql = "select  sum(SumMoney) as 'SumPrice'" +
          "  from  (  select f.msMoney as 'SumMoney'" +
          " from evnotra_KC_OpenBills ob join evnotra_KC_Front f on f.tId=ob.obId  " +
          " join evnotra_KC_OpPayType o on o.obID=ob.obId     where" +
          "  f.msTime  between (select max(AccEnd) from T_ACCOUNT_DATE ) and    '" + dt.ToString("s") + "'  and ob.opDeleteFlag='0'   " +
          " group by ob.obId, ob.opperson ,f.msMoney,f.msTime ) as newtable     ";
            return sqlh.ExcuteSelect(sql, "F", null);
        }

        public DataSet DBBillAvgMsMoneyAcountPeople(DateTime dt)
        {
            // The inner distinct keeps one row per bill and person count, so SumPerson adds each
            // paid bill's opperson once, for bills with an item since the latest AccEnd.
            sql = "select SUM( SumPerson) as 'SumPerson' from  (     select distinct ob.obId ,ob.opperson as 'SumPerson'" +
                "      from evnotra_KC_OpenBills ob join evnotra_KC_Front f on f.tId=ob.obId  join evnotra_KC_OpPayType o on o.obID=ob.obId" +
                "         where f.msTime  between (select max(AccEnd) from T_ACCOUNT_DATE ) and " +
                "   '" + dt.ToString("s") + "' " +
                "  and ob.opDeleteFlag='0'" +
                "       group by ob.obId, ob.opperson ,f.msMoney,f.msTime ) as newtable" +
                "   ";
            return sqlh.ExcuteSelect(sql, "F", null);
        }
        /// <summary>
        /// 历史平均消费统计
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        public DataSet DBBillAvgMsMoneyAcountHistory(DateTime dt)
        {
            // Accounting-day form of DBBillAvgMsMoneyAcount, bounded by min(AccountStart) and
            // min(AccEnd) for AccountDay equal to dt as yyMMdd.
            sql = "select  sum(SumMoney) as 'SumPrice'" +
            "  from  (  select f.msMoney as 'SumMoney'" +
            " from evnotra_KC_OpenBills ob join evnotra_KC_Front f on f.tId=ob.obId  " +
            " join evnotra_KC_OpPayType o on o.obID=ob.obId" +
            "        where f.msTime" +
            "       between (select min(AccountStart) from T_ACCOUNT_DATE where AccountDay= '" + dt.ToString("yyMMdd") + "'  ) " +
            "                and (select min(AccEnd) from T_ACCOUNT_DATE where  AccountDay= '" + dt.ToString("yyMMdd") + "'   ) " +
            " and ob.opDeleteFlag=0   " +
            "group by ob.obId, ob.opperson ,f.msMoney,f.msTime ) as newtable     ";
            return sqlh.ExcuteSelect(sql, "F", null);
        }

        public DataSet DBBillAvgMsMoneyAcountHistoryPeople(DateTime dt)
        {
            // Accounting-day form of DBBillAvgMsMoneyAcountPeople with the same bounds; each paid
            // bill's persons are added once.
            sql = "select SUM( SumPerson) as 'SumPerson' from  (     select distinct ob.obId ,ob.opperson as 'SumPerson'" +
                "        from evnotra_KC_OpenBills ob join evnotra_KC_Front f on f.tId=ob.obId  join evnotra_KC_OpPayType o on o.obID=ob.obId" +
                "            where f.msTime" +
                "       between (select min(AccountStart) from T_ACCOUNT_DATE where AccountDay= '" + dt.ToString("yyMMdd") + "'  ) " +
                "                and (select min(AccEnd) from T_ACCOUNT_DATE where  AccountDay= '" + dt.ToString("yyMMdd") + "'   ) " +
                "  and ob.opDeleteFlag=0            " +
                " group by ob.obId, ob.opperson ,f.msMoney,f.msTime ) as newtable            " +
                " ";
            return sqlh.ExcuteSelect(sql, "F", null);
        }
        #endregion
        #endregion
        #endregion

        #region 报表查询

        public DataSet SalesSummary(DateTime startTime, DateTime endTime)
        {
            // The date comes from characters 3–10 of obId converted to datetime, turned to
            // style-120 text and cut to the 11-character date part; comparing that text with the
            // datetime parameters converts it back, giving a half-open range where bills dated on
            // endTime's day are excluded when endTime is at midnight.
            sql = "select SUBSTRING ( convert(varchar,CONVERT(datetime, substring(obs.obid,3,8)),120),0,12)  as '时间', obs.obid as '订单号' ,obs.tName as '用餐类型'" +
            " ,obs.mid as '宾客类型',  obs.opPerson as '人数' , obs.opMoney as '金额'  " +
            "from evnotra_KC_OpenBills obs " +
            " where  SUBSTRING ( convert(varchar,CONVERT(datetime, substring(obs.obid,3,8)),120),0,12)>=@startTime" +
            " and  SUBSTRING ( convert(varchar,CONVERT(datetime, substring(obs.obid,3,8)),120),0,12)<@endTime" +
            " and obs.opDeleteFlag='0'";
            System.Collections.Generic.List<SqlParameter> pl = new System.Collections.Generic.List<SqlParameter>();
            pl.Add(new SqlParameter("@startTime", SqlDbType.DateTime));
            pl[0].Value = startTime;
            pl.Add(new SqlParameter("@endTime", SqlDbType.DateTime));
            pl[1].Value = endTime;
            return sqlh.ExcuteSelect(sql, "mms", pl);
        }

        public DataSet SingleStep(DateTime startTime, DateTime endTime)
        {
            // Refund list: only bills with opDeleteFlag 1, as set by DBOpenBillsFlagDelete, dated
            // by obId in [startTime, endTime) and with opMoney shown as the amount refunded.
            sql = "select SUBSTRING ( convert(varchar,CONVERT(datetime, substring(ops.obid,3,8)),120),0,12)  as '退单时间', ops.obid as '订单号' ,ops.tName as '用餐类型'" +
             " ,ops.mid as '用户类型' ,ops.opPerson as '人数',  ops.opMoney as '退还总金额'  from evnotra_KC_OpenBills  ops " +
            " where ops.opDeleteFlag=1 and CONVERT(datetime, substring(ops.obid,3,8))>=@startTime and CONVERT(datetime, substring(ops.obid,3,8))<@endTime ";
            System.Collections.Generic.List<SqlParameter> pl = new System.Collections.Generic.List<SqlParameter>();
            pl.Add(new SqlParameter("@startTime", SqlDbType.DateTime));
            pl[0].Value = startTime;
            pl.Add(new SqlParameter("@endTime", SqlDbType.DateTime));
            pl[1].Value = endTime;
            return sqlh.ExcuteSelect(sql, "mms", pl);
        }


        public DataSet DishesDetail(DateTime starTime, DateTime endTime)
        {
            // Because f.msMoney is itself a grouping column, each row sums equal line amounts of
            // one dish; three lines of 12 for the same dish give one row showing 12 as the line
            // amount and 36 as the total, while lines with different amounts give separate rows.
            sql = "select mt.mtName as '菜品类别', m.msName as '菜品',m.msPrice as '菜品价格',m.msVipPrice as '会员价', f.msMoney as" +
                " '菜品销售金额',SUM(f.msMoney) as '菜品类别总金额' from evnotra_KC_MenuType mt " +
                " join evnotra_KC_Menus m on m.mtId=mt.mtId join evnotra_KC_Front f on f.msId=m.msId join evnotra_KC_OpenBills obs on f.tId=obs.obId " +
                "where f.msTime>=@starTime " +
                "and f.msTime<=@endTime" +
                " and obs.opDeleteFlag='0'" +
                " group by mt.mtName,m.msName,m.msPrice,m.msVipPrice,f.msMoney  ";
            System.Collections.Generic.List<SqlParameter> pl = new System.Collections.Generic.List<SqlParameter>();
            pl.Add(new SqlParameter("@starTime", SqlDbType.DateTime));
            pl[0].Value = starTime;
            pl.Add(new SqlParameter("@endTime", SqlDbType.DateTime));
            pl[1].Value = endTime;
            return sqlh.ExcuteSelect(sql, "mms", pl);
        }
        #endregion

        #region 更新库存
        /// <summary>
        /// 在账单生成过程中,根据规则减少库存
        /// </summary>
        /// <param name="tId">账单编号</param>
        public void DBProductStockUp(string tId)
        {
            System.Collections.Generic.List<SqlParameter> pl = new System.Collections.Generic.List<SqlParameter>();
            pl.Add(new SqlParameter("@tid", SqlDbType.VarChar, 50));
            pl[0].Value = tId;
            // For each item line of bill tId, its menu's Bom and BomDetail give msAmount times the
            // recipe Qty; GrossQty sums these per product over the bill's lines and is taken off
            // productStock, floored at 0; ordering 2 of a dish needing 0.3 takes stock 5 to 4.4 and
            // stock 0.4 to 0. Lines without a Bom row change nothing.
            sql = "update  p set p.Qty= (case when p.Qty-m.GrossQty <0 then 0 else p.Qty-m.GrossQty  end)" +
                        "from productStock p inner join" +
                         "(select d.productID,sum(f.msAmount*d.Qty) GrossQty" +
                            " from evnotra_KC_Front f join Bom b on f.msId=b.menuID join BomDetail d on b.BomID=d.BomID where f.tId=@tId group by d.productID) M" +
                             " on p.ProductID =M.productID";

            // No row count is returned.
            sqlh.NonQuery(sql, pl, CommandType.Text);
        }
        #endregion
        /// <summary>
        ///  统计当前时间段内宾客的订单数量
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        public int GetOrderQuantityNow(DateTime dt)
        {

            // COUNT(distinct obid) counts each non-deleted bill once although the join repeats it
            // per item line, for items timed since the latest AccEnd.
            string query = "select COUNT( distinct obid) from evnotra_KC_OpenBills o join " +
                " evnotra_KC_Front f on o.obId=f.tId " +
                "  where f.msTime  between (select MAX(AccEnd) from T_ACCOUNT_DATE)   and  '" + dt.ToString("s") + "' and o.opDeleteFlag='0' ";
            dr = sqlh.RQuery(query, null, CommandType.Text);
            dr.Read();
            int n = 0;
            try
            {
                // The COUNT query always returns one row, so an empty window yields 0 straight
                // from the count.
                n = Convert.ToInt32(dr[0].ToString());
            }
            catch (Exception)
            {

            }
            dr.Close();
            return n;
        }
        /// <summary>
        /// 统计历史宾客的订单数量方法
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        public int GetOrderQuantityHistory(DateTime dt)
        {
            // Distinct bill count over the accounting-day window, with bounds from min() over rows
            // whose AccountDay equals dt as yyMMdd.
            string query = "select COUNT( distinct obid) from evnotra_KC_OpenBills o join " +
                " evnotra_KC_Front f on o.obId=f.tId " +
                "  where f.msTime  between (select min(AccountStart) from T_ACCOUNT_DATE where AccountDay='" + dt.ToString("yyMMdd") + "') " +
                " and (select min(AccEnd) from T_ACCOUNT_DATE where AccountDay='" + dt.ToString("yyMMdd") + "' ) and o.opDeleteFlag='0'";
            dr = sqlh.RQuery(query, null, CommandType.Text);
            dr.Read();
            int n = 0;
            try
            {
                // A missing accounting day gives NULL bounds, so the count is 0.
                n = Convert.ToInt32(dr[0].ToString());
            }
            catch (Exception)
            {

            }
            dr.Close();
            return n;
        }

    }
}
