/*
 * Reads and writes the Menus table and builds sales summaries from Front joined with Menus,
 * MenuType and OpenBills, all through the one SqlHelpers instance the object holds. List queries
 * stream rows from a SqlDataReader into CMenus objects, report queries return DataSets filled by
 * ExcuteSelect, and writes go through NonQuery, ExcuteInsert or ExcuteInsertUpdateDelete with
 * typed SqlParameter lists. Every method first overwrites the shared sql field, and the reader
 * methods also overwrite dr, so calls on one instance must not overlap. The supplier methods call
 * static SqlHelper stored procedures on SqlHelper.strconn and never touch sqlh. Disposing the
 * object disposes its SqlHelpers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common;
using System.Data;
using System.Data.SqlClient;

namespace DA
{
    /// <summary>
    /// Data access for menu items, stock changes and sales reports; one instance owns one
    /// SqlHelpers and keeps per-call scratch state in fields.
    /// </summary>
    public class DBMenus:IDisposable
    {
        #region 字段属性
        /// <summary>
        /// Text of the statement being run; every method assigns it before use, so its value never
        /// carries meaning from one call to the next.
        /// </summary>
        string sql;
        /// <summary>
        /// Helper that runs every non-supplier statement; it is disposed in Dispose even when it
        /// was passed in from outside.
        /// </summary>
        SqlHelpers sqlh;
        /// <summary>
        /// Holds the last DataSet returned by the two store lookups; other report methods return
        /// their DataSet directly without storing it.
        /// </summary>
        DataSet ds;
        /// <summary>
        /// Reader of the current list query; each reading method closes it after its loop, so a new
        /// reader can be opened on the next call.
        /// </summary>
        SqlDataReader dr;
        #endregion

        #region 构造函数
        /// <summary>
        /// Creates its own helper, so Dispose closes a connection this object alone uses.
        /// </summary>
        public DBMenus() { sqlh = new SqlHelpers();   }
        /// <summary>
        /// Shares a caller's helper; because Dispose disposes sqlh, disposing this object also
        /// disposes the helper the caller passed in.
        /// </summary>
        public DBMenus(SqlHelpers sh) { sqlh = sh; }
        #endregion

        /// <summary>
        /// 关闭数据库连接
        /// </summary>
        public void Dispose() { sqlh.Dispose();}

        /// <summary>
        /// 菜品信息查询
        /// </summary>
        /// <returns>菜品信息List集合</returns>
        public List<CMenus> DBMenusQuery()
        {
            // Starts empty, so a table with no rows yields an empty list rather than null.
            List<CMenus> li = new List<CMenus>();
            // select * means the loop below reads columns by name, so column order in the table
            // does not matter, but every named column must exist.
            sql = "select * from Menus";
            dr = sqlh.RQuery(sql, null, CommandType.Text);
            // Read returns false after the last row; each pass maps one row to a new CMenus.
            while (dr.Read())
            {
                CMenus cs = new CMenus();
                // Convert.ToInt32 and Convert.ToDecimal throw on a DBNull value, so a null in any
                // numeric column aborts the whole query, while DBNull.ToString() gives an empty
                // string for the text columns.
                cs.CmsId1 = Convert.ToInt32(dr["msId"]);
                cs.CmtId1 = Convert.ToInt32(dr["mtId"]);
                cs.CmsName1 = dr["msName"].ToString();
                cs.CmsSpell1 = dr["msSpell"].ToString();
                cs.CmsUnit1 = dr["msUnit"].ToString();
                cs.CmsPrice1 = Convert.ToDecimal(dr["msPrice"]);
                cs.CmsScalar1 = Convert.ToInt32(dr["msScalar"]);
                cs.CmsCost1 = Convert.ToDecimal(dr["msCost"]);
                cs.CmsMoney1 = Convert.ToDecimal(dr["msMoney"]);
                cs.CstId1 = Convert.ToInt32(dr["stId"]);
                // Convert.ToBoolean accepts a bit column value or any nonzero number as true.
                cs.CmsGuQing1= Convert.ToBoolean(dr["msGuQing"]);
                cs.CmsVipPrice1 = Convert.ToDecimal(dr["msVipPrice"]);
                cs.Taste = dr["Taste"].ToString();
                li.Add(cs);
            }
            // Closing the reader releases the connection for the next statement run through sqlh.
            dr.Close();
            return li;
        }

        /// <summary>
        /// 根据菜品名字拼音查询菜品信息
        /// </summary>
        /// <param name="spell">菜品名字拼音</param>
        /// <returns>菜品信息List集合</returns>
        public List<CMenus> DBMenusQueryMsSpell(string spell)
        {
            // Same row mapping as DBMenusQuery, filtered to items whose spelling starts with the
            // given text.
            List<CMenus> li = new List<CMenus>();
            List<SqlParameter> lis = new List<SqlParameter>();
            lis.Add(new SqlParameter("@spell",SqlDbType.VarChar,20));
            lis[0].Value = spell;
            // Prefix match: an empty spell becomes '%' and returns every row, and % or _ typed by
            // the user act as LIKE wildcards.
            sql = "select * from Menus where msSpell like @spell+'%'";
            dr = sqlh.RQuery(sql, lis, CommandType.Text);
            while (dr.Read())
            {
                CMenus cs = new CMenus();
                cs.CmsId1 = Convert.ToInt32(dr["msId"]);
                cs.CmtId1 = Convert.ToInt32(dr["mtId"]);
                cs.CmsName1 = dr["msName"].ToString();
                cs.CmsSpell1 = dr["msSpell"].ToString();
                cs.CmsUnit1 = dr["msUnit"].ToString();
                cs.CmsPrice1 = Convert.ToDecimal(dr["msPrice"]);
                cs.CmsScalar1 = Convert.ToInt32(dr["msScalar"]);
                cs.CmsCost1 = Convert.ToDecimal(dr["msCost"]);
                cs.CmsMoney1 = Convert.ToDecimal(dr["msMoney"]);
                cs.CstId1 = Convert.ToInt32(dr["stId"]);
                cs.CmsGuQing1 = Convert.ToBoolean(dr["msGuQing"]);
                cs.Taste = dr["Taste"].ToString();
                cs.CmsVipPrice1 = Convert.ToDecimal(dr["msVipPrice"]);
                li.Add(cs);
            }
            dr.Close();
            return li;
        }

        /// <summary>
        /// 根据菜品名称查询菜品ID
        /// </summary>
        /// <param name="typeid">返回类型，0，返回ID;1，返回价格</param>
        /// <param name="msName">菜品名称</param>
        /// <returns>菜品ID</returns>
        public int DBMenusNameQueryID(int typeid,string msName)
        {
            // The same @msName parameter serves both statements; typeid picks which column comes
            // back.
            List<SqlParameter> lis = new List<SqlParameter>();
            lis.Add(new SqlParameter("@msName", SqlDbType.VarChar, 20));
            lis[0].Value =msName;
            // typeid 0 asks for the item id, typeid 1 for its price.
            if(typeid==0)
            {
                 sql = "select msid from Menus where msName=@msName";
            }
            if (typeid == 1)
            {
                sql = "select msPrice from Menus where msName=@msName";
            }
            // The scalar comes back through ExcuteInsert as an int, so the price of typeid 1
            // arrives as a whole number to the caller.
            return sqlh.ExcuteInsert(sql, lis);
        }

        /// <summary>
        /// 根据仓库类型查询菜品（查询库存）
        /// </summary>
        /// <param name="stid">仓库类型</param>
        /// <returns>菜品类型List集合</returns>
        public List<CMenus> DBMenusStoreType(int stid)
        {
            // Returns every item stocked in the given storehouse; unlike the other list readers it
            // does not fill CmsVipPrice1.
            List<CMenus> li = new List<CMenus>();
            List<SqlParameter> lis = new List<SqlParameter>();
            lis.Add(new SqlParameter("@stId",SqlDbType.Int));
            lis[0].Value = stid;
            // An stid matching no row gives an empty list.
            sql = "select * from Menus where stId=@stId";
            dr = sqlh.RQuery(sql,lis, CommandType.Text);
            while (dr.Read())
            {
                CMenus cs = new CMenus();
                cs.CmsId1 = Convert.ToInt32(dr["msId"]);
                cs.CmtId1 = Convert.ToInt32(dr["mtId"]);
                cs.CmsName1 = dr["msName"].ToString();
                cs.CmsSpell1 = dr["msSpell"].ToString();
                cs.CmsUnit1 = dr["msUnit"].ToString();
                cs.CmsPrice1 = Convert.ToDecimal(dr["msPrice"]);
                cs.CmsScalar1 = Convert.ToInt32(dr["msScalar"]);
                cs.CmsCost1 = Convert.ToDecimal(dr["msCost"]);
                cs.CmsMoney1 = Convert.ToDecimal(dr["msMoney"]);
                cs.CstId1 = Convert.ToInt32(dr["stId"]);
                cs.CmsGuQing1 = Convert.ToBoolean(dr["msGuQing"]);
                cs.Taste = dr["Taste"].ToString();
                li.Add(cs);
            }
            dr.Close();
            return li;
        }

        /// <summary>
        /// 根据菜品类型查询菜品
        /// </summary>
        /// <param name="mtId">菜品类型</param>
        /// <returns>菜品信息List集合</returns>
        public List<CMenus> DBMenusTypeQueryID(int mtId)
        {
            // Lists the items of one menu type, with the same column mapping as DBMenusQuery.
            List<CMenus> li = new List<CMenus>();
            List<SqlParameter> lis = new List<SqlParameter>();
            lis.Add(new SqlParameter("@mtId",SqlDbType.Int));
            lis[0].Value = mtId;
            sql = "select * from Menus where mtId=@mtId";
            dr = sqlh.RQuery(sql, lis, CommandType.Text);
            while (dr.Read())
            {
                CMenus cs = new CMenus();
                cs.CmsId1 = Convert.ToInt32(dr["msId"]);
                cs.CmtId1 = Convert.ToInt32(dr["mtId"]);
                cs.CmsName1 = dr["msName"].ToString();
                cs.CmsSpell1 = dr["msSpell"].ToString();
                cs.CmsUnit1 = dr["msUnit"].ToString();
                cs.CmsPrice1 = Convert.ToDecimal(dr["msPrice"]);
                cs.CmsScalar1 = Convert.ToInt32(dr["msScalar"]);
                cs.CmsCost1 = Convert.ToDecimal(dr["msCost"]);
                cs.CmsMoney1 = Convert.ToDecimal(dr["msMoney"]);
                cs.CstId1 = Convert.ToInt32(dr["stId"]);
                cs.CmsGuQing1 = Convert.ToBoolean(dr["msGuQing"]);
                cs.Taste = dr["Taste"].ToString();
                cs.CmsVipPrice1 = Convert.ToDecimal(dr["msVipPrice"]);
                li.Add(cs);
            }
            dr.Close();
            return li;
        }

        /// <summary>
        /// 根据菜品ID查询菜品
        /// </summary>
        /// <param name="msId">菜品ID</param>
        /// <returns>菜品信息List集合</returns>
        public List<CMenus> DBMenusIDQueryID(int msId)
        {
            // Looks up by primary id, so the list normally holds one item, or none when the id is
            // absent; CstId1 is left unset here.
            List<CMenus> li = new List<CMenus>();
            List<SqlParameter> lis = new List<SqlParameter>();
            lis.Add(new SqlParameter("@msId", SqlDbType.Int));
            lis[0].Value = msId;
            sql = "select * from Menus where msId=@msId";
            dr = sqlh.RQuery(sql, lis, CommandType.Text);
            while (dr.Read())
            {
                CMenus cs = new CMenus();
                cs.CmsId1 = Convert.ToInt32(dr["msId"]);
                cs.CmtId1 = Convert.ToInt32(dr["mtId"]);
                cs.CmsName1 = dr["msName"].ToString();
                cs.CmsSpell1 = dr["msSpell"].ToString();
                cs.CmsUnit1 = dr["msUnit"].ToString();
                cs.CmsPrice1 = Convert.ToDecimal(dr["msPrice"]);
                cs.CmsScalar1 = Convert.ToInt32(dr["msScalar"]);
                cs.CmsCost1 = Convert.ToDecimal(dr["msCost"]);
                cs.CmsMoney1 = Convert.ToDecimal(dr["msMoney"]);
                cs.CmsGuQing1 = Convert.ToBoolean(dr["msGuQing"]);
                cs.CmsVipPrice1 = Convert.ToDecimal(dr["msVipPrice"]);
                cs.Taste = dr["Taste"].ToString();
                li.Add(cs);
            }
            dr.Close();
            return li;
        }

        /// <summary>
        /// 根据菜品编号删除菜品
        /// </summary>
        /// <param name="msId">菜品编号</param>
        public void DBMenusDelete(int msId)
        {
            // Removes the row outright; an id that matches nothing changes no rows and raises no
            // error from the SQL itself.
            List<SqlParameter> lis = new List<SqlParameter>();
            lis.Add(new SqlParameter("@msId", SqlDbType.Int));
            lis[0].Value = msId;
            sql = "delete from Menus where msId=@msId";
            sqlh.NonQuery(sql, lis, CommandType.Text);
        }

        /// <summary>
        /// 根据时间段查询菜品类型销售
        /// </summary>
        /// <param name="start">开始日期</param>
        /// <param name="end">结束日期</param>
        /// <returns>DataSet集合</returns>
        public DataSet DBMenusTypeQuery(DateTime start, DateTime end)
        {
            // Totals money and quantity per menu type for orders whose date, taken from the bill
            // number, lies between start and end.
            List<SqlParameter> lis = new List<SqlParameter>();
            lis.Add(new SqlParameter("@start", SqlDbType.DateTime));
            lis[0].Value = start;
            lis.Add(new SqlParameter("@end", SqlDbType.DateTime));
            lis[1].Value = end;
            // The eight characters from position 3 of f.tid are split as four-digit year,
            // two-digit month and two-digit day, joined with hyphens and converted to a midnight
            // datetime. Because that value is midnight, a start with a time after midnight
            // excludes the start day itself (start at noon drops that day), while any time on the
            // end day keeps the end day.
            sql = "select mt.mtid ,mtName,sum(f.msMoney) as SumMoney,sum(msAmount) as SumScalar from Menus as m join MenuType as mt on m.mtId=mt.mtId join Front as f on  f.msid=m.msid where convert(datetime,subString(subString(f.tid,3,8),1,4)+'-'+subString(subString(f.tid,3,8),5,2)+'-'+subString(subString(f.tid,3,8),7,2))>=@start and convert(datetime,subString(subString(f.tid,3,8),1,4)+'-'+subString(subString(f.tid,3,8),5,2)+'-'+subString(subString(f.tid,3,8),7,2))<=@end  group by mt.mtid ,mt.mtName";
            // The result table in the returned DataSet is named Menus.
            return sqlh.ExcuteSelect(sql, "Menus", lis);
        }

        /// <summary>
        /// 根据菜品类型查询菜品销售(当天)
        /// </summary>
        /// <param name="dt">当天日期</param>
        /// <returns>DataSet集合</returns>
        public DataSet DBMenusTypeQueryACount(DateTime dt)
        {
            // Covers the open business period: from the latest accend in T_ACCOUNT_DATE up to the
            // server's current time, counting only bills whose opDeleteFlag is 0, grouped by menu
            // type name.
            sql = "select mt.mtName as 'mtName' ,sum(f.msAmount) as 'SumScalar',sum(f.msMoney) as 'SumMoney' from Front f join Menus m on m.msId=f.msId join MenuType mt on mt.mtId=m.mtId join OpenBills ob on ob.obId=f.tId  where f.msTime between (select MAX(accend) from T_ACCOUNT_DATE) and GETDATE() and ob.opDeleteFlag=0  group by mt.mtName "; 
            // Result table is named MM; no parameters are sent.
            return sqlh.ExcuteSelect(sql, "MM", null);
        }

        /// <summary>
        /// 根据菜品类型查询菜品销售(历史)
        /// </summary>
        /// <param name="dt">当天日期</param>
        /// <returns>DataSet集合</returns>
        public DataSet DBMenusTypeQueryAcountHisTory(DateTime dt)
        {
            // Totals sales per menu type for one past business day identified by a yyMMdd key in
            // T_ACCOUNT_DATE.
            List<SqlParameter> lis = new List<SqlParameter>();
            lis.Add(new SqlParameter("@dt", SqlDbType.VarChar, 50));
            // The key is a six-digit yyMMdd string, so the date part only is used and the time of
            // dt is dropped.
            lis[0].Value = dt.ToString("yyMMdd");
            // min() keeps each subquery to a single value even when several rows share the day; if
            // no row matches, both bounds are NULL, BETWEEN is never true and the result is empty.
            sql = "select mt.mtName ,sum(f.msAmount) as 'SumScalar',SUM(f.msMoney) as 'SumMoney' from Front f join Menus m on m.msId=f.msId join MenuType mt on mt.mtId =m.mtId join OpenBills ob on ob.obId=f.tId " +
                  "  where f.msTime between (select min(AccountStart) from T_ACCOUNT_DATE where AccountDay=@dt) "+ 
                  "  and (select min(AccEnd) from T_ACCOUNT_DATE where AccountDay=@dt) "+
                  "  and ob.opDeleteFlag=0 " +
                  "   group by mt.mtName    ";
            // Result table is named MN.
            return sqlh.ExcuteSelect(sql, "MN", lis);
        }

        /// <summary>
        /// 根据菜品类型查询菜品销售情况
        /// </summary>
        /// <param name="mtid">菜品类型ID</param>
        /// <param name="start">开始日期</param>
        /// <param name="end">结束日期</param>
        /// <returns>DataSet集合</returns>
        public DataSet DBMenusTypeQueryCaiPin(int mtid, DateTime start, DateTime end)
        {
            // Totals quantity and money per item of one menu type over a range of days read from
            // the bill number.
            List<SqlParameter> lis = new List<SqlParameter>();
            lis.Add(new SqlParameter("@mtid", SqlDbType.Int));
            lis[0].Value = mtid;
            lis.Add(new SqlParameter("@start", SqlDbType.DateTime));
            lis[1].Value = start;
            lis.Add(new SqlParameter("@end", SqlDbType.DateTime));
            lis[2].Value = end;
            lis.Add(new SqlParameter("@startDay", SqlDbType.VarChar, 20));
            // Day bounds are sent as yyMMdd strings, so the time of day in start and end does not
            // affect the range.
            lis[3].Value = start.ToString("yyMMdd");
            lis.Add(new SqlParameter("@endDay", SqlDbType.VarChar, 20));
            lis[4].Value = end.ToString("yyMMdd");
            // The bill-number date (built as in DBMenusTypeQuery) is compared with the yyMMdd
            // strings, which SQL Server converts to dates; both ends are inclusive.
            sql = "select m.mtId,m.msName,SUM(f.msAmount) as SumAmount,sum(f.msMoney)  as Money from Menus as m join Front as f on m.msId=f.msId where mtId=@mtid and  convert(datetime,subString(subString(f.tid,3,8),1,4)+'-'+subString(subString(f.tid,3,8),5,2)+'-'+subString(subString(f.tid,3,8),7,2))>=" +
                  "@startDay  and convert(datetime,subString(subString(f.tid,3,8),1,4)+'-'+subString(subString(f.tid,3,8),5,2)+'-'+subString(subString(f.tid,3,8),7,2))<=" +
                  "@endDay group by m.mtId,m.msName";
            return sqlh.ExcuteSelect(sql, "Menus", lis);
        }

        /// <summary>
        /// 根据菜品类型查询菜品销售情况(当天)
        /// </summary>
        /// <param name="mtid">菜品类型ID</param>
        /// <param name="dt">截止时间</param>
        /// <returns>DataSet集合</returns>
        public DataSet DBMenusTypeQueryCaiPinAcount(int mtid, DateTime dt)
        {
            // Per-item totals for one menu type in the current period, from the latest updatetime
            // in T_ACCOUNT_DATE up to dt.
            List<SqlParameter> lis = new List<SqlParameter>();
            lis.Add(new SqlParameter("@mtid", SqlDbType.Int));
            lis[0].Value = mtid;
            lis.Add(new SqlParameter("@dt", SqlDbType.VarChar, 50));
            // Format s yields a sortable text timestamp with date and time, which SQL Server
            // converts when comparing with msTime.
            lis[1].Value = dt.ToString("s");
            sql = "select m.mtId,m.msName,SUM(f.msAmount) as SumAmount,sum(f.msMoney)  as Money from Menus " +
                  " as m join Front as f on m.msId=f.msId where mtId=@mtid and  msTime between (select MAX(updatetime) from T_ACCOUNT_DATE) and @dt group by m.mtId,m.msName";
            return sqlh.ExcuteSelect(sql, "Menus", lis);
        }

        /// <summary>
        /// 根据菜品类型查询菜品销售情况(历史)
        /// </summary>
        /// <param name="mtid">菜品类型ID</param>
        /// <param name="dt">营业日期</param>
        /// <returns>DataSet集合</returns>
        public DataSet DBMenusTypeQueryCaiPinAcountHistory(int mtid, DateTime dt)
        {
            // Per-item totals for one menu type within the stored start and end of a past business
            // day.
            List<SqlParameter> lis = new List<SqlParameter>();
            lis.Add(new SqlParameter("@mtid", SqlDbType.Int));
            lis[0].Value = mtid;
            lis.Add(new SqlParameter("@day", SqlDbType.VarChar, 20));
            // The day key is yyMMdd, matching AccountDay in T_ACCOUNT_DATE.
            lis[1].Value = dt.ToString("yyMMdd");
            
            // These subqueries have no aggregate, so the day must have at most one T_ACCOUNT_DATE
            // row; more than one makes SQL Server raise an error, and none yields NULL bounds and
            // an empty result.
            sql = "select m.mtId,m.msName,SUM(f.msAmount) as SumAmount,sum(f.msMoney)  as Money from Menus " +
                 " as m join Front as f on m.msId=f.msId where mtId=@mtid and  msTime   between (select AccountStart from T_ACCOUNT_DATE where AccountDay=@day" +
                 " ) and (select AccEnd from T_ACCOUNT_DATE where AccountDay=@day)  group by m.mtId,m.msName";
                 
            return sqlh.ExcuteSelect(sql, "Menus", lis);
        }

        /// <summary>
        /// 查询某天所有菜品类型销售的菜品
        /// </summary>
        /// <param name="dt">当天日期</param>
        /// <returns>DataSet集合</returns>
        public DataSet DBALLMenusTypeQueryCaipin(DateTime dt)
        {
            // Totals every item sold on one day, regardless of menu type, with the best-selling
            // quantity first.
            List<SqlParameter> lis = new List<SqlParameter>();
            lis.Add(new SqlParameter("@dt", SqlDbType.VarChar, 50));
            lis[0].Value = dt.ToString("yyMMdd");
            // The bill-number date is compared for equality with the yyMMdd string; since the
            // built date is always midnight, every order of that day matches.
            sql = "select m.msName,SUM(f.msAmount) as SumAmount,sum(f.msMoney)  as SumMoney from Menus as m join Front as f on m.msId=f.msId where    convert(datetime,subString(subString(f.tid,3,8),1,4)+'-'+subString(subString(f.tid,3,8),5,2)+'-'+  subString(subString(f.tid,3,8),7,2))=@dt   group by m.msName order by SUM(f.msAmount) desc";
            return sqlh.ExcuteSelect(sql, "Menus", lis);
        }

        /// <summary>
        /// 查询某天所有菜品类型销售的菜品(当天)
        /// </summary>
        /// <param name="dt">当天日期</param>
        /// <returns>DataSet集合</returns>
        public DataSet DBALLMenusTypeQueryCaipinAcount(DateTime dt)
        {
            // Per-item totals for the open period, from the latest accend to the server's current
            // time, skipping deleted bills; no parameters are sent.
            sql = "select m.msName,sum(f.msAmount) as 'SumScalar',sum(f.msMoney) as 'SumMoney' from Front f join Menus m on m.msId=f.msId join OpenBills ob on ob.obId=f.tId where f.msTime between (select MAX(accend) from T_ACCOUNT_DATE " +
                  ") and GETDATE() and ob.opDeleteFlag=0 group by m.msName     ";
            return sqlh.ExcuteSelect(sql, "Menus", null);
        }

        /// <summary>
        /// 查询某天所有菜品类型销售的菜品(历史)
        /// </summary>
        /// <param name="dt">当天日期</param>
        /// <returns>DataSet集合</returns>
        public DataSet DBALLMenusTypeQueryCaipinAcountHistory(DateTime dt)
        {
            // Per-item totals for a past business day, using the same min() bounds and
            // deleted-bill filter as DBMenusTypeQueryAcountHisTory.
            List<SqlParameter> lis = new List<SqlParameter>();
            lis.Add(new SqlParameter("@dt", SqlDbType.VarChar, 50));
            // yyMMdd key matches AccountDay; a day with no T_ACCOUNT_DATE row returns an empty
            // table.
            lis[0].Value = dt.ToString("yyMMdd");
            sql = "select m.msName,SUM(f.msAmount) as 'SumAmount',SUM(f.msMoney) as 'SumMoney' " +
                  " from Front f join Menus m on m.msId=f.msId join OpenBills ob on ob.obId=f.tId " +
                  "  where f.msTime  between (select min(AccountStart) from T_ACCOUNT_DATE where AccountDay=@dt) "+
                  "    and (select min(AccEnd) from T_ACCOUNT_DATE where AccountDay=@dt ) "+
                  "    and ob.opDeleteFlag=0 " +
                  "  group by m.msName      ";
            return sqlh.ExcuteSelect(sql, "Menus", lis);
        }

        /// <summary>
        /// 查询菜品对应的仓库
        /// </summary>
        /// <returns>DataSet集合</returns>
        public DataSet DBMenuAndStore()
        {
            // The inner join leaves out any item whose stId has no StorehouseType row.
            sql = "select ms.msId,ms.msName,st.stName from Menus ms inner join StorehouseType st on ms.stId=st.stId";
            ds = sqlh.ExcuteSelect(sql,"MST",null);
            return ds;
        }

        /// <summary>
        /// 根据拼音查询菜品对应的仓库
        /// </summary>
        /// <param name="spell">菜品名字拼音</param>
        /// <returns>DataSet集合</returns>
        public DataSet DBMenuAndStoreBySpell(string spell)
        {
            List<SqlParameter> lis = new List<SqlParameter>();
            lis.Add(new SqlParameter("@spell",SqlDbType.VarChar,20));
            lis[0].Value = spell;
            // Same store listing narrowed by spelling prefix; an empty spell matches every item.
            sql = "select ms.msId,ms.msName,st.stName from Menus ms inner join StorehouseType st on ms.stId=st.stId where ms.msSpell like @spell+'%'";
            ds = sqlh.ExcuteSelect(sql, "MST", lis);
            return ds;
        }

        /// <summary>
        /// 进销管理（菜品入库时修改菜品库存数量，成本价，金额）
        /// </summary>
        /// <param name="cm">菜品对象</param>
        public void DBMenusJXGStock(CMenus cm)
        {
            // Applies a stock receipt: adds quantity and money to the item and sets its cost, all
            // in one UPDATE.
            List<SqlParameter> lis = new List<SqlParameter>();
            lis.Add(new SqlParameter("@msId", SqlDbType.Int));
            lis[0].Value = cm.CmsId1;
            lis.Add(new SqlParameter("@msScalar", SqlDbType.Int));
            lis[1].Value = cm.CmsScalar1;
            lis.Add(new SqlParameter("@msCost", SqlDbType.Decimal));
            lis[2].Value = cm.CmsCost1;
            lis.Add(new SqlParameter("@msMoney",SqlDbType.Decimal));
            lis[3].Value = cm.CmsMoney1;
            // The test rounds the decimal cost to an int first, so a cost of 0.4 also takes this
            // branch.
            if (Convert.ToInt32(lis[2].Value) == 0)//如果菜品的成本是零，那么实现初始化
            {
                // The incoming cost is written as-is while quantity and money are still added.
                sql = "update Menus set msScalar=msScalar+@msScalar,msCost=@msCost,msMoney=msMoney+@msMoney where msId=@msId";
            }
            else//否则，核算成本
            {
                // Weighted average: with stock 10 worth 100 and a receipt of 5 worth 60, cost
                // becomes (100+60)/(10+5) ≈ 10.67. All SET expressions read the old row values, so
                // the division uses pre-update msScalar and msMoney.
                sql = "update Menus set msScalar=msScalar+@msScalar,msCost=(msMoney+@msMoney)/(msScalar+@msScalar),msMoney=msMoney+@msMoney where msId=@msId";
            }
                
            sqlh.NonQuery(sql, lis, CommandType.Text);
        }

        /// <summary>
        /// 进销管理（菜品出库或退库时修改菜品库存数量，金额）
        /// </summary>
        /// <param name="cm">菜品对象</param>
        public void DBMenusUpdataStock(CMenus cm)
        {
            // Applies an issue or return by subtracting quantity and money; cost is left unchanged
            // and no lower bound is checked.
            List<SqlParameter> lis = new List<SqlParameter>();
            lis.Add(new SqlParameter("@msIdd", SqlDbType.Int));
            lis[0].Value = cm.CmsId1;
            lis.Add(new SqlParameter("@msScalarr", SqlDbType.Int));
            lis[1].Value = cm.CmsScalar1;
            lis.Add(new SqlParameter("@msMoneyy", SqlDbType.Decimal));
            lis[2].Value = cm.CmsMoney1;
            // Parameter names differ from the other methods only in spelling; each name just has
            // to match its placeholder in this statement.
            sql = "update Menus set msScalar=msScalar-@msScalarr,msMoney=msMoney-@msMoneyy where msId=@msIdd";
            
            sqlh.NonQuery(sql, lis, CommandType.Text);
        }

        /// <summary>
        /// 进销管理（盘点时修改菜品库存数量和金额）
        /// </summary>
        /// <param name="cm">菜品对象</param>
        public void DBMenusDeleteUpdataMoney(CMenus cm)
        {
            // Adjusts stock after a count by subtracting quantity and money and rewriting cost in
            // the same statement.
            List<SqlParameter> lis = new List<SqlParameter>();
            lis.Add(new SqlParameter("@msId", SqlDbType.Int));
            lis[0].Value = cm.CmsId1;
            lis.Add(new SqlParameter("@msScalar", SqlDbType.Int));
            lis[1].Value = cm.CmsScalar1;
            lis.Add(new SqlParameter("@msCost",SqlDbType.Decimal));
            lis[2].Value = cm.CmsCost1;
            lis.Add(new SqlParameter("@msMoney", SqlDbType.Decimal));
            lis[3].Value = cm.CmsMoney1;
            sql = "update Menus set msScalar=msScalar-@msScalar,msCost=msCost*2-@msCost,msMoney=msMoney-@msMoney where msId=@msId";
            
            sqlh.NonQuery(sql, lis, CommandType.Text);
        }

        /// <summary>
        /// 菜品添加
        /// </summary>
        /// <param name="m">菜品对象</param>
        /// <returns>添加菜品ID</returns>
        public int DBMenusInsert(CMenus m)
        {
            // Parameters are added in the same order as the VALUES list below.
            List<SqlParameter> lis = new List<SqlParameter>();
            lis.Add(new SqlParameter("@mtId",SqlDbType.Int));
            lis[0].Value = m.CmtId1;
            lis.Add(new SqlParameter("@msName", SqlDbType.VarChar, 20));
            lis[1].Value = m.CmsName1;
            lis.Add(new SqlParameter("@msSpell", SqlDbType.VarChar, 20));
            lis[2].Value = m.CmsSpell1;
            lis.Add(new SqlParameter("@msUnit", SqlDbType.VarChar, 10));
            lis[3].Value = m.CmsUnit1;
            lis.Add(new SqlParameter("@msPrice", SqlDbType.Decimal));
            lis[4].Value = m.CmsPrice1;
            lis.Add(new SqlParameter("@msScalar", SqlDbType.Int));
            lis[5].Value = m.CmsScalar1;
            lis.Add(new SqlParameter("@msCost", SqlDbType.Decimal));
            lis[6].Value = m.CmsCost1;
            lis.Add(new SqlParameter("@msMoney",SqlDbType.Decimal));
            lis[7].Value = m.CmsMoney1;
            lis.Add(new SqlParameter("@stId", SqlDbType.Int));
            lis[8].Value = m.CstId1;
            lis.Add(new SqlParameter("@sId", SqlDbType.Int));
            // sId is always inserted as 0.
            lis[9].Value = 0;
            lis.Add(new SqlParameter("@msGuQing", SqlDbType.Int));
            lis[10].Value = m.CmsGuQing1;
            lis.Add(new SqlParameter("@Taste", SqlDbType.VarChar, 100));
            lis[11].Value = m.Taste;
            lis.Add(new SqlParameter("@msVipPrice", SqlDbType.VarChar, 100));
            lis[12].Value = m.CmsVipPrice1;
            // VALUES is positional, so these 13 values must match the Menus column order with the
            // identity column skipped. The trailing SCOPE_IDENTITY() makes the batch's scalar the
            // new item's id.
            sql = "insert into Menus values(@mtId,@msName,@msSpell,@msUnit,@msPrice,@msScalar,@msCost,@msMoney,@stId,@sId,@msGuQing,@Taste,@msVipPrice); select SCOPE_IDENTITY()";

            // The new id is returned as an int through ExcuteInsert.
            return sqlh.ExcuteInsert(sql, lis);
        }

        /// <summary>
        /// 菜品修改
        /// </summary>
        /// <param name="m">菜品对象</param>
        /// <returns>1</returns>
        public int DBMenusUpdate(CMenus m)
        {
            // Rewrites the editable fields of one item by id; quantity and storehouse are not
            // touched here, storehouse being changed through DBMenusUpdateCK.
            List<SqlParameter> lis = new List<SqlParameter>();
            lis.Add(new SqlParameter("@msId", SqlDbType.Int));
            lis[0].Value = m.CmsId1;
            lis.Add(new SqlParameter("@mtId", SqlDbType.Int));
            lis[1].Value = m.CmtId1;
            lis.Add(new SqlParameter("@msName", SqlDbType.VarChar, 20));
            lis[2].Value = m.CmsName1;
            lis.Add(new SqlParameter("@msSpell", SqlDbType.VarChar, 20));
            lis[3].Value = m.CmsSpell1;
            lis.Add(new SqlParameter("@msUnit", SqlDbType.VarChar, 10));
            lis[4].Value = m.CmsUnit1;
            lis.Add(new SqlParameter("@msPrice", SqlDbType.Decimal));
            lis[5].Value = m.CmsPrice1;
            lis.Add(new SqlParameter("@msCost", SqlDbType.Decimal));
            lis[6].Value = m.CmsCost1;
            lis.Add(new SqlParameter("@msMoney", SqlDbType.Decimal));
            lis[7].Value = m.CmsMoney1;
            lis.Add(new SqlParameter("@msGuQing", SqlDbType.Bit));
            lis[8].Value = m.CmsGuQing1;
            lis.Add(new SqlParameter("@Taste", SqlDbType.VarChar, 100));
            lis[9].Value = m.Taste;

            lis.Add(new SqlParameter("@msVipPrice", SqlDbType.VarChar, 100));
            lis[10].Value = m.CmsVipPrice1;

            // An id that matches no row changes nothing.
            sql = "update Menus set mtId=@mtId,msName=@msName,msSpell=@msSpell,msUnit=@msUnit,msPrice=@msPrice,msCost=@msCost,msMoney=@msMoney,msGuQing=@msGuQing,Taste=@Taste,msVipPrice=@msVipPrice where msId=@msId";
            sqlh.NonQuery(sql,lis,CommandType.Text);
            // The return value is fixed at 1 and does not reflect how many rows changed.
            return 1;
        }

        /// <summary>
        /// 修改仓库ID（根据菜品ID修改仓库）
        /// </summary>
        /// <param name="msId">菜品ID</param>
        /// <param name="stId">仓库ID</param>
        public void DBMenusUpdateCK(int msId, int stId)
        {
            // Moves an item to another storehouse.
            List<SqlParameter> lis = new List<SqlParameter>();
            lis.Add(new SqlParameter("@msId", SqlDbType.Int));
            lis[0].Value = msId;
            lis.Add(new SqlParameter("@stId", SqlDbType.Int));
            lis[1].Value = stId;
            sql = "update Menus set stId=@stId where msId=@msId";
            sqlh.ExcuteInsertUpdateDelete(sql, lis);
        }
        
        /// <summary>
        /// 口味查询
        /// </summary>
        /// <param name="msid">菜品ID</param>
        /// <returns>DataSet集合</returns>
        public DataSet DBTasteQueryID(int msid)
        {
            // Returns a DataSet whose Menus table has just the taste column for the item, empty
            // when the id is absent.
            List<SqlParameter> lis = new List<SqlParameter>();
            lis.Add(new SqlParameter("@msid", SqlDbType.Int));
            lis[0].Value = msid;
             sql = "select taste from Menus where msid=@msid";
            return sqlh.ExcuteSelect(sql, "Menus", lis);
        }

        /// <summary>
        /// 根据菜品ID查询菜品是否存在
        /// </summary>
        /// <param name="msid">菜品ID</param>
        /// <returns>1：存在；0:不存在</returns>
        public int DBTestQueryIdCheck(int msid)
        {
            // Counts rows with this id: 0 means absent, and any other value means it exists.
            List<SqlParameter> lis = new List<SqlParameter>();
            lis.Add(new SqlParameter("@msid", SqlDbType.Int));
            lis[0].Value = msid;
            sql = "select count(*) from menus where msid=@msid";
            // The count comes back as an int through ExcuteInsert.
            return sqlh.ExcuteInsert(sql, lis);
        }

        #region  供应商相关


        /// <summary>
        /// Runs the pro_QueryGys procedure with name as its only argument, through the static
        /// SqlHelper and SqlHelper.strconn rather than sqlh.
        /// </summary>
        public DataSet QueryGys(string name)
        {
            return SqlHelper.ExecuteDataset(SqlHelper.strconn, "pro_QueryGys", new object[] { name });
        }

        /// <summary>
        /// Runs the DelGys procedure for one supplier id.
        /// </summary>
        public void DelGys(int fsid)
        {
            // The object array supplies procedure arguments in order, so it has to match the
            // procedure's parameter order.
            SqlHelper.ExecuteNonQuery(SqlHelper.strconn, "DelGys", new object[] { fsid });
        }

        /// <summary>
        /// Runs pro_InsertNewGys; the five values are passed positionally in the order shown.
        /// </summary>
        public void InsertNewGys(string fsName, string fsLinkman, string fsLinkphone, string fsAddress, string fsRemark)
        {
            SqlHelper.ExecuteNonQuery(SqlHelper.strconn, "pro_InsertNewGys", new object[] { fsName, fsLinkman, fsLinkphone, fsAddress, fsRemark });
        }
        #endregion

        #region
        /// <summary>
        ///  菜品信息查询
        /// </summary>
        /// <returns>菜品信息List集合</returns>
        public List<CMenus> DBMenusQueryBySqlwhere(string sqlwhere)
        {
            // Same row mapping as DBMenusQuery, with the caller's text appended after the table
            // name.
            List<CMenus> li = new List<CMenus>();
            // sqlwhere is appended verbatim, so it must be empty or a complete clause such as a
            // where or order by; an empty string returns every row.
            sql = "select * from Menus "+sqlwhere;
            dr = sqlh.RQuery(sql, null, CommandType.Text);
            while (dr.Read())
            {
                CMenus cs = new CMenus();
                cs.CmsId1 = Convert.ToInt32(dr["msId"]);
                cs.CmtId1 = Convert.ToInt32(dr["mtId"]);
                cs.CmsName1 = dr["msName"].ToString();
                cs.CmsSpell1 = dr["msSpell"].ToString();
                cs.CmsUnit1 = dr["msUnit"].ToString();
                cs.CmsPrice1 = Convert.ToDecimal(dr["msPrice"]);
                cs.CmsScalar1 = Convert.ToInt32(dr["msScalar"]);
                cs.CmsCost1 = Convert.ToDecimal(dr["msCost"]);
                cs.CmsMoney1 = Convert.ToDecimal(dr["msMoney"]);
                cs.CstId1 = Convert.ToInt32(dr["stId"]);
                cs.CmsGuQing1 = Convert.ToBoolean(dr["msGuQing"]);
                cs.CmsVipPrice1 = Convert.ToDecimal(dr["msVipPrice"]);
                cs.Taste = dr["Taste"].ToString();
                li.Add(cs);
            }
            // Closed here just as in the other reading methods, so sqlh can run its next
            // statement.
            dr.Close();
            return li;
        }
        #endregion
    }
}
