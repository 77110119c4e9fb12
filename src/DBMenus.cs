/*
 * Reads and writes rows of the tkf_KC_Menus table and turns them into ProductSpu objects,
 * ProductSpu lists or DataSets. Most calls go through the SqlHelpers instance held in sqlh. The
 * insert goes through CommonSql and the supplier calls go through SqlHelper, both with
 * SqlDB.ConnStrLaoDian. The list queries share one pattern: open the shared reader dr, copy each
 * row's columns into a new ProductSpu, then close the reader. Every method except the three that
 * declare their own local sql writes the sql field, and the list queries also reuse dr, so one
 * instance should serve one call at a time. Sales figures come from tkf_KC_Front rows joined to
 * menus, menu types and sometimes bills, filtered either by a date cut out of the tid column or by
 * windows stored in T_ACCOUNT_DATE.
 */
using CashRegister.Common.Product;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using Pub.Common;
using EVNOTRA.DataAccess;

namespace DA
{
    /// <summary>
    /// Holds one SqlHelpers that is used for all plain queries and updates, and releases it in
    /// Dispose.
    /// </summary>
    public class DBMenus : IDisposable
    {
        /// <summary>
        /// Keeps the SQL text of the latest call. DBMenuInsert, DBMenusQuery and
        /// DBMenusQueryMsSpell declare a local of the same name that hides this field, so they
        /// leave it unchanged.
        /// </summary>
        string sql = "";
        SqlHelpers sqlh;
        /// <summary>
        /// Only DBMenuAndStore and DBMenuAndStoreBySpell assign this; they both store the DataSet
        /// here and return it.
        /// </summary>
        DataSet ds;
        /// <summary>
        /// Each list query opens this reader with sqlh.RQuery, reads it to the end and closes it
        /// before returning, so the next call finds it closed.
        /// </summary>
        SqlDataReader dr;

        /// <summary>
        /// Creates its own helper. Dispose will release it.
        /// </summary>
        public DBMenus()
        {
            sqlh = new SqlHelpers();
        }

        /// <summary>
        /// Uses a helper supplied by the caller. Dispose still calls sh.Dispose, so the caller must
        /// not use sh after this object is disposed.
        /// </summary>
        public DBMenus(SqlHelpers sh)
        {
            sqlh = sh;
        }

        /// <summary>
        /// Releases only the helper. The reader in dr is closed by the methods that open it.
        /// </summary>
        public void Dispose()
        {
            sqlh.Dispose();
        }

        #region 新增商品

        /// <summary>
        /// Inserts one product row and returns the int that CommonSql.ExecuteInsertSqlReturnNewId
        /// gives back. msId is not in the column list, and sId is always written as 0.
        /// </summary>
        public int DBMenuInsert(ProductSpu m)
        {
            // The current TokenId and MachineId from PageBase are stored on the new row.
            // DBMenusQuery and DBMenusQueryMsSpell filter by the same pair, so a row inserted
            // under one pair does not appear in those two lists under another pair.
            int tokenid = PageBase.baseTokenId;
            int machineid = PageBase.baseMachineId;
            SqlParameter[] sqlp ={
                                XDbHelper.MakeInParam("@msId", SqlDbType.Int, 0, 0),
                                XDbHelper.MakeInParam("@TokenId", SqlDbType.Int, 0,tokenid),
                                XDbHelper.MakeInParam("@MachineId", SqlDbType.Int, 0, machineid),
                                XDbHelper.MakeInParam("@mtId", SqlDbType.Int, 0, m.ProductClassId),
                                XDbHelper.MakeInParam("@msName", SqlDbType.NVarChar, 0, m.ProductSpuTitle),
                                XDbHelper.MakeInParam("@msSpell", SqlDbType.NVarChar, 0,m.CmsSpell1),
                                XDbHelper.MakeInParam("@msUnit", SqlDbType.NVarChar, 0,m.CmsUnit1),
                                XDbHelper.MakeInParam("@msPrice", SqlDbType.Decimal, 0, m.CmsPrice1),
                                XDbHelper.MakeInParam("@msScalar", SqlDbType.Int, 0,m.CmsScalar1),
                                XDbHelper.MakeInParam("@msCost", SqlDbType.Decimal, 0, m.CmsCost1),
                                XDbHelper.MakeInParam("@msMoney", SqlDbType.Decimal, 0, m.CmsMoney1),
                                XDbHelper.MakeInParam("@stId", SqlDbType.Int, 0,m.CstId1),
                                XDbHelper.MakeInParam("@sId", SqlDbType.Int, 0,0),
                                XDbHelper.MakeInParam("@msGuQing", SqlDbType.Int, 0,m.CmsGuQing1),
                                XDbHelper.MakeInParam("@Taste", SqlDbType.NVarChar, 0,m.Taste),
                                XDbHelper.MakeInParam("@msVipPrice", SqlDbType.Decimal, 0, m.CmsVipPrice1)
		    };
            // The column list and the values list must stay in the same order. The parameter array
            // is matched by name, so its order does not matter.
            string sql = @"insert into tkf_KC_Menus(TokenId,MachineId,mtId,msName,msSpell,msUnit,msPrice,msScalar,msCost,msMoney,stId,sId,msGuQing,"
                           + "Taste,msVipPrice)\r\nvalues(@TokenId,@MachineId,@mtId,@msName,@msSpell,@msUnit,@msPrice,@msScalar,@msCost,@msMoney,@stId,@sId,@msGuQing,@Taste,@msVipPrice); \r\n";
            // Uses the ConnStrLaoDian connection directly rather than sqlh, so the insert runs
            // outside any command the helper may be running.
            return CommonSql.ExecuteInsertSqlReturnNewId(SqlDB.ConnStrLaoDian, sql, sqlp);
        }

        #endregion 新增商品

        /// <summary>
        /// 商品信息
        /// </summary>
        /// <returns></returns>
        public List<ProductSpu> DBMenusQuery()
        {
            // Returns every row for the current TokenId and MachineId. If no row matches, the list
            // is empty.
            List<ProductSpu> m = new List<ProductSpu>();
            int tokenid = PageBase.baseTokenId;
            int machineid = PageBase.baseMachineId;
            //菜单信息<菜单>
            string sql = "select * from tkf_KC_Menus where TokenId=" + tokenid.ToString() + " and MachineId=" + machineid.ToString();
            // The filter values are already in the text, so no parameter list is passed.
            dr = sqlh.RQuery(sql, null, CommandType.Text);
            while (dr.Read())
            {
                ProductSpu mm = new ProductSpu();
                // Convert.ToInt32 and Convert.ToDecimal throw on a DBNull column, so a NULL in any
                // numeric column stops the whole read. Text columns read from DBNull become "".
                mm.DefaultSkuId = Convert.ToInt32(dr["msId"]);
                mm.ProductClassId = Convert.ToInt32(dr["mtId"]);
                mm.ProductSpuTitle = dr["msName"].ToString();
                mm.CmsSpell1 = dr["msSpell"].ToString();
                mm.CmsUnit1 = dr["msUnit"].ToString();
                mm.CmsPrice1 = Convert.ToDecimal(dr["msPrice"]);
                mm.CmsScalar1 = Convert.ToInt32(dr["msScalar"]);
                mm.CmsCost1 = Convert.ToDecimal(dr["msCost"]);
                mm.CmsMoney1 = Convert.ToDecimal(dr["msMoney"]);
                mm.CstId1 = Convert.ToInt32(dr["stId"]);
                // msGuQing becomes a bool. A bit value maps directly, and a nonzero integer would
                // give true.
                mm.CmsGuQing1 = Convert.ToBoolean(dr["msGuQing"]);
                mm.CmsVipPrice1 = Convert.ToDecimal(dr["msVipPrice"]);
                mm.Taste = dr["Taste"].ToString();
                m.Add(mm);
            }
            // Closing the reader frees the helper for the next command. All rows have already been
            // copied into m by this point.
            dr.Close();
            return m;
        }

        /// <summary>
        /// 根据拼音码查菜名
        /// </summary>
        /// <param name="spell"></param>
        /// <returns></returns>
        public List<ProductSpu> DBMenusQueryMsSpell(string spell)
        {
            // Like DBMenusQuery, but keeps only rows whose msSpell contains spell anywhere. For
            // example, "gb" matches "agbc", and an empty spell matches every row for the current
            // TokenId and MachineId.
            List<ProductSpu> m = new List<ProductSpu>();

            int tokenid = PageBase.baseTokenId;
            int machineid = PageBase.baseMachineId;

            List<SqlParameter> sqlp = new List<SqlParameter>();
            // The parameter size is 20, so a longer spell is cut to 20 characters when it is sent.
            sqlp.Add(new SqlParameter("@spell", SqlDbType.VarChar, 20));

            sqlp[0].Value = spell;
            //菜单信息<菜单>
            string sql = "select * from tkf_KC_Menus where TokenId=" + tokenid.ToString() + " and MachineId=" + machineid.ToString() +
                " and msSpell like '%'+@spell+'%'";
            dr = sqlh.RQuery(sql, sqlp, CommandType.Text);
            while (dr.Read())
            {
                ProductSpu mm = new ProductSpu();
                mm.DefaultSkuId = Convert.ToInt32(dr["msId"]);
                mm.ProductClassId = Convert.ToInt32(dr["mtId"]);
                mm.ProductSpuTitle = dr["msName"].ToString();
                mm.CmsSpell1 = dr["msSpell"].ToString();
                mm.CmsUnit1 = dr["msUnit"].ToString();
                mm.CmsPrice1 = Convert.ToDecimal(dr["msPrice"]);
                mm.CmsScalar1 = Convert.ToInt32(dr["msScalar"]);
                mm.CmsCost1 = Convert.ToDecimal(dr["msCost"]);
                mm.CmsMoney1 = Convert.ToDecimal(dr["msMoney"]);
                mm.CstId1 = Convert.ToInt32(dr["stId"]);
                mm.CmsGuQing1 = Convert.ToBoolean(dr["msGuQing"]);
                mm.Taste = dr["Taste"].ToString();
                mm.CmsVipPrice1 = Convert.ToDecimal(dr["msVipPrice"]);
                m.Add(mm);
            }
            dr.Close();
            return m;
        }

        #region 根据名称查询id

        /// <summary>
        /// 根据名称查询id
        /// </summary>
        /// <param name="typeid"></param>
        /// <param name="msName"></param>
        /// <returns></returns>
        public int DBMenusNameQueryID(int typeid, string msName)
        {
            // typeid picks the column. 0 selects msid and 1 selects msPrice. Any other value
            // leaves the sql field holding whatever the previous call on this instance put there,
            // and that statement runs instead.
            List<SqlParameter> sqlp = new List<SqlParameter>();
            // The name is sent as VarChar of size 20, so longer names are cut before the
            // comparison.
            sqlp.Add(new SqlParameter("@msName", SqlDbType.VarChar, 20));
            sqlp[0].Value = msName;
            if (typeid == 0)
            {
                sql = "select msid from tkf_KC_Menus where msName=@msName";
            }
            if (typeid == 1)
            {
                sql = "select msPrice from tkf_KC_Menus where msName=@msName";
            }
            // The method returns whatever int sqlh.ExcuteInsert produces for this select.
            return sqlh.ExcuteInsert(sql, sqlp);
        }

        #endregion 根据名称查询id

        #region	查询菜单基本信息:菜单列

        /// <summary>
        /// 仓库
        /// </summary>
        /// <param name="stid"></param>
        /// <returns></returns>
        public List<ProductSpu> DBMenusStoreType(int stid)
        {
            // Returns all rows in storehouse stid, across every TokenId and MachineId. msVipPrice
            // is not read here, so CmsVipPrice1 keeps ProductSpu's default value.
            List<ProductSpu> m = new List<ProductSpu>();
            List<SqlParameter> sqlp = new List<SqlParameter>();
            sqlp.Add(new SqlParameter("@stId", SqlDbType.Int));
            sqlp[0].Value = stid;
            sql = "select * from tkf_KC_Menus where stId=@stId";
            dr = sqlh.RQuery(sql, sqlp, CommandType.Text);
            while (dr.Read())
            {
                ProductSpu mm = new ProductSpu();
                mm.DefaultSkuId = Convert.ToInt32(dr["msId"]);
                mm.ProductClassId = Convert.ToInt32(dr["mtId"]);
                mm.ProductSpuTitle = dr["msName"].ToString();
                mm.CmsSpell1 = dr["msSpell"].ToString();
                mm.CmsUnit1 = dr["msUnit"].ToString();
                mm.CmsPrice1 = Convert.ToDecimal(dr["msPrice"]);
                mm.CmsScalar1 = Convert.ToInt32(dr["msScalar"]);
                mm.CmsCost1 = Convert.ToDecimal(dr["msCost"]);
                mm.CmsMoney1 = Convert.ToDecimal(dr["msMoney"]);
                mm.CstId1 = Convert.ToInt32(dr["stId"]);
                mm.CmsGuQing1 = Convert.ToBoolean(dr["msGuQing"]);
                mm.Taste = dr["Taste"].ToString();
                m.Add(mm);
            }
            dr.Close();
            return m;
        }

        /// <summary>
        /// 菜品种类查询菜单
        /// </summary>
        /// <param name="mtId"></param>
        /// <returns></returns>
        public List<ProductSpu> DBMenusTypeQueryID(int mtId)
        {
            // Returns all rows of menu type mtId, across every TokenId and MachineId, with the
            // full column mapping.
            List<ProductSpu> m = new List<ProductSpu>();
            List<SqlParameter> sqlp = new List<SqlParameter>();
            sqlp.Add(new SqlParameter("@mtId", SqlDbType.Int));
            sqlp[0].Value = mtId;
            sql = "select * from tkf_KC_Menus where mtId=@mtId";
            dr = sqlh.RQuery(sql, sqlp, CommandType.Text);
            while (dr.Read())
            {
                ProductSpu mm = new ProductSpu();
                mm.DefaultSkuId = Convert.ToInt32(dr["msId"]);
                mm.ProductClassId = Convert.ToInt32(dr["mtId"]);
                mm.ProductSpuTitle = dr["msName"].ToString();
                mm.CmsSpell1 = dr["msSpell"].ToString();
                mm.CmsUnit1 = dr["msUnit"].ToString();
                mm.CmsPrice1 = Convert.ToDecimal(dr["msPrice"]);
                mm.CmsScalar1 = Convert.ToInt32(dr["msScalar"]);
                mm.CmsCost1 = Convert.ToDecimal(dr["msCost"]);
                mm.CmsMoney1 = Convert.ToDecimal(dr["msMoney"]);
                mm.CstId1 = Convert.ToInt32(dr["stId"]);
                mm.CmsGuQing1 = Convert.ToBoolean(dr["msGuQing"]);
                mm.Taste = dr["Taste"].ToString();
                mm.CmsVipPrice1 = Convert.ToDecimal(dr["msVipPrice"]);
                m.Add(mm);
            }
            dr.Close();
            return m;
        }

        /// <summary>
        /// 菜单ID查菜单
        /// </summary>
        /// <param name="msId"></param>
        /// <returns></returns>
        public List<ProductSpu> DBMenusIDQueryID(int msId)
        {
            // Returns the rows whose msId matches, or an empty list if none match. stId is not
            // read here, so CstId1 keeps its default value.
            List<ProductSpu> m = new List<ProductSpu>();
            List<SqlParameter> sqlp = new List<SqlParameter>();
            sqlp.Add(new SqlParameter("@msId", SqlDbType.Int));
            sqlp[0].Value = msId;
            sql = "select * from tkf_KC_Menus where msId=@msId";
            dr = sqlh.RQuery(sql, sqlp, CommandType.Text);
            while (dr.Read())
            {
                ProductSpu mm = new ProductSpu();
                mm.DefaultSkuId = Convert.ToInt32(dr["msId"]);
                mm.ProductClassId = Convert.ToInt32(dr["mtId"]);
                mm.ProductSpuTitle = dr["msName"].ToString();
                mm.CmsSpell1 = dr["msSpell"].ToString();
                mm.CmsUnit1 = dr["msUnit"].ToString();
                mm.CmsPrice1 = Convert.ToDecimal(dr["msPrice"]);
                mm.CmsScalar1 = Convert.ToInt32(dr["msScalar"]);
                mm.CmsCost1 = Convert.ToDecimal(dr["msCost"]);
                mm.CmsMoney1 = Convert.ToDecimal(dr["msMoney"]);
                mm.CmsGuQing1 = Convert.ToBoolean(dr["msGuQing"]);
                mm.CmsVipPrice1 = Convert.ToDecimal(dr["msVipPrice"]);
                mm.Taste = dr["Taste"].ToString();
                m.Add(mm);
            }
            dr.Close();
            return m;
        }

        #endregion 查询菜单基本信息:菜单列

        #region	删除菜单

        /// <summary>
        /// 菜单信息
        /// </summary>
        /// <param name="msId"></param>
        public void DBMenusDelete(int msId)
        {
            // Deletes by msId only. Stock and sales rows that refer to it are not touched here.
            List<SqlParameter> sqlp = new List<SqlParameter>();
            sqlp.Add(new SqlParameter("@msId", SqlDbType.Int));
            sqlp[0].Value = msId;
            sql = "delete from tkf_KC_Menus where msId=@msId";
            sqlh.NonQuery(sql, sqlp, CommandType.Text);
        }

        #endregion 删除菜单

        #region	菜品数量销售统计

        /// <summary>
        /// 菜品种类菜种销售统计
        /// </summary>
        /// <param name="start"></param>
        /// <param name="end"></param>
        /// <returns></returns>
        public DataSet DBMenusTypeQuery(DateTime start, DateTime end)
        {
            // Sums money and msAmount for each menu type over front rows whose date falls within
            // start and end, both ends included.
            List<SqlParameter> sqlp = new List<SqlParameter>();
            sqlp.Add(new SqlParameter("@start", SqlDbType.DateTime));
            sqlp[0].Value = start;
            sqlp.Add(new SqlParameter("@end", SqlDbType.DateTime));
            sqlp[1].Value = end;
            // The date comes from f.tid. The code takes 8 characters starting at position 3,
            // splits them into 4, 2 and 2 characters, and joins them with dashes into yyyy-MM-dd
            // at midnight. Because that midnight value is compared with the full DateTime, a start
            // of 10:00 on some day leaves that day's own rows out.
            sql = @"select mt.mtid ,mtName,sum(f.msMoney) as SumMoney,sum(msAmount) as SumScalar from tkf_KC_Menus as m join tkf_KC_MenuType as mt
on m.mtId=mt.mtId join tkf_KC_Front as f on  f.msid=m.msid where convert(datetime,subString(subString(f.tid,3,8),1,4)+'-'
+subString(subString(f.tid,3,8),5,2)+'-'
+subString(subString(f.tid,3,8),7,2))>=@start
and convert(datetime,subString(subString(f.tid,3,8),1,4)+'-'
+subString(subString(f.tid,3,8),5,2)+'-'
+subString(subString(f.tid,3,8),7,2))<=@end  group by mt.mtid ,mt.mtName";
            // The DataSet's table is named "tkf_KC_Menus" even though its rows are per-type
            // totals.
            return sqlh.ExcuteSelect(sql, "tkf_KC_Menus", sqlp);
        }

        /// <summary>
        /// 菜品种类销售统计
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        public DataSet DBMenusTypeQueryACount(DateTime dt)
        {
            // The window runs from the latest accend in T_ACCOUNT_DATE up to GETDATE(), which is
            // sales since the last recorded end. Only rows whose bill in tkf_KC_OpenBills has
            // opDeleteFlag=0 count, and the totals are grouped by type name.
            sql = @"select mt.mtName as 'mtName' ,sum(f.msAmount) as 'SumScalar',sum(f.msMoney) as 'SumMoney' from tkf_KC_Front f join tkf_KC_Menus m on m.msId=f.msId
                join tkf_KC_MenuType mt on mt.mtId=m.mtId join tkf_KC_OpenBills ob on ob.obId=f.tId
                where f.msTime between (select MAX(accend) from T_ACCOUNT_DATE) and GETDATE() and ob.opDeleteFlag=0  group by mt.mtName ";
            return sqlh.ExcuteSelect(sql, "MM");
        }

        /// <summary>
        /// 菜品种类历史销售统计
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        public DataSet DBMenusTypeQueryAcountHisTory(DateTime dt)
        {
            // dt is written as yyMMdd and matched against AccountDay. The window runs from that
            // day's earliest AccountStart to its earliest AccEnd, both ends included. If that day
            // has no row, both subqueries give NULL and the result table is empty.
            sql = @"select mt.mtName ,sum(f.msAmount) as 'SumScalar',SUM(f.msMoney) as 'SumMoney' from tkf_KC_Front f join tkf_KC_Menus m on m.msId=f.msId
                join tkf_KC_MenuType mt on mt.mtId =m.mtId join tkf_KC_OpenBills ob on ob.obId=f.tId
                 where f.msTime between (select min(AccountStart) from T_ACCOUNT_DATE where AccountDay='" + dt.ToString("yyMMdd") + @"')
                 and (select min(AccEnd) from T_ACCOUNT_DATE where AccountDay='" + dt.ToString("yyMMdd") + @"')
                 and ob.opDeleteFlag=0   group by mt.mtName    ";
            return sqlh.ExcuteSelect(sql, "MN");
        }

        /// <summary>
        /// 菜品种类菜种销售统计
        /// </summary>
        /// <param name="mtid"></param>
        /// <param name="start"></param>
        /// <param name="end"></param>
        /// <returns></returns>
        public DataSet DBMenusTypeQueryCaiPin(int mtid, DateTime start, DateTime end)
        {
            // Gives per-dish totals for one menu type. The converted tid date is compared with
            // start and end written as yyMMdd text, which SQL Server reads as midnight. Time parts
            // are therefore dropped, and both boundary days count in full: an end at 18:00 still
            // includes all of that day.
            List<SqlParameter> sqlp = new List<SqlParameter>();
            sqlp.Add(new SqlParameter("@mtid", SqlDbType.Int));
            sqlp[0].Value = mtid;
            sqlp.Add(new SqlParameter("@start", SqlDbType.DateTime));
            sqlp[1].Value = start;
            sqlp.Add(new SqlParameter("@end", SqlDbType.DateTime));
            sqlp[2].Value = end;
            sql = @"select m.mtId,m.msName,SUM(f.msAmount) as SumAmount,sum(f.msMoney)  as Money 
                    from tkf_KC_Menus as m join tkf_KC_Front as f on m.msId=f.msId 
                    where mtId=@mtid and  convert(datetime,subString(subString(f.tid,3,8),1,4)+'-'+subString(subString(f.tid,3,8),5,2)+'-'+subString(subString(f.tid,3,8),7,2))>='" + start.ToString("yyMMdd") + @"' 
                     and convert(datetime,subString(subString(f.tid,3,8),1,4)+'-'+subString(subString(f.tid,3,8),5,2)+'-'+subString(subString(f.tid,3,8),7,2))<='" + end.ToString("yyMMdd") + @"'
                    group by m.mtId,m.msName";
            return sqlh.ExcuteSelect(sql, "tkf_KC_Menus", sqlp);
        }

        /// <summary>
        /// 菜品种类菜种销售统计
        /// </summary>
        /// <param name="mtid"></param>
        /// <param name="dt"></param>
        /// <returns></returns>
        public DataSet DBMenusTypeQueryCaiPinAcount(int mtid, DateTime dt)
        {
            // Gives per-dish totals for one type from the latest updatetime in T_ACCOUNT_DATE up
            // to dt. dt is written in the sortable "s" format (yyyy-MM-ddTHH:mm:ss). Deleted bills
            // are not filtered out here, because tkf_KC_OpenBills is not joined.
            List<SqlParameter> sqlp = new List<SqlParameter>();
            sqlp.Add(new SqlParameter("@mtid", SqlDbType.Int));
            sqlp[0].Value = mtid;
            sql = @"select m.mtId,m.msName,SUM(f.msAmount) as SumAmount,sum(f.msMoney)  as Money 
                  from tkf_KC_Menus  as m join tkf_KC_Front as f on m.msId=f.msId
                  where mtId=@mtid and  msTime between (select MAX(updatetime) from T_ACCOUNT_DATE) and '" + dt.ToString("s") + @"' 
                  group by m.mtId,m.msName";
            return sqlh.ExcuteSelect(sql, "tkf_KC_Menus", sqlp);
        }

        /// <summary>
        /// 菜品种类菜种销售统计
        /// </summary>
        /// <param name="mtid"></param>
        /// <param name="dt"></param>
        /// <returns></returns>
        public DataSet DBMenusTypeQueryCaiPinAcountHistory(int mtid, DateTime dt)
        {
            // The subqueries have no MIN, so this expects at most one T_ACCOUNT_DATE row for the
            // day. With two rows, SQL Server rejects the subquery. With none, the result is empty.
            List<SqlParameter> sqlp = new List<SqlParameter>();
            sqlp.Add(new SqlParameter("@mtid", SqlDbType.Int));
            sqlp[0].Value = mtid;
            sql = @"select m.mtId,m.msName,SUM(f.msAmount) as SumAmount,sum(f.msMoney)  as Money 
                    from tkf_KC_Menus as m join tkf_KC_Front as f on m.msId=f.msId 
                    where mtId=@mtid and  msTime   between (select AccountStart from T_ACCOUNT_DATE where AccountDay='" + dt.ToString("yyMMdd") + @"' ) 
                     and (select AccEnd from T_ACCOUNT_DATE where AccountDay='" + dt.ToString("yyMMdd") + @"')
                    group by m.mtId,m.msName";
            return sqlh.ExcuteSelect(sql, "tkf_KC_Menus", sqlp);
        }

        /// <summary>
        /// 查询菜品种类总的销售菜品
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        public DataSet DBALLMenusTypeQueryCaipin(DateTime dt)
        {
            // Gives per-dish totals for front rows whose tid date equals dt's day, with the
            // largest quantity first.
            sql = @"select m.msName,SUM(f.msAmount) as SumAmount,sum(f.msMoney)  as SumMoney from tkf_KC_Menus as m join tkf_KC_Front as f on m.msId=f.msId where  " +
                  " convert(datetime,subString(subString(f.tid,3,8),1,4)+'-'+subString(subString(f.tid,3,8),5,2)+'-'+ " +
                  " subString(subString(f.tid,3,8),7,2))='" + dt.ToString("yyMMdd") +
                  @"'   group by m.msName order by SUM(f.msAmount) desc";
            return sqlh.ExcuteSelect(sql, "tkf_KC_Menus");
        }

        /// <summary>
        /// 查询菜品种类总的销售菜品
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        public DataSet DBALLMenusTypeQueryCaipinAcount(DateTime dt)
        {
            // Gives per-dish totals since the latest accend, counting only bills with
            // opDeleteFlag=0. The dt argument does not enter the query text.
            sql = @"select m.msName,sum(f.msAmount) as 'SumScalar',sum(f.msMoney) as 'SumMoney' from tkf_KC_Front f join tkf_KC_Menus m on m.msId=f.msId
                join tkf_KC_OpenBills ob on ob.obId=f.tId where f.msTime between (select MAX(accend) from T_ACCOUNT_DATE ) and GETDATE() and ob.opDeleteFlag=0 group by m.msName     ";
            return sqlh.ExcuteSelect(sql, "tkf_KC_Menus");
        }

        /// <summary>
        /// 查询菜品种类总的销售菜品
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        public DataSet DBALLMenusTypeQueryCaipinAcountHistory(DateTime dt)
        {
            // Gives per-dish totals for the account day dt, written as yyMMdd, using the earliest
            // AccountStart and AccEnd stored for that day. Deleted bills are excluded.
            sql = @"select m.msName,SUM(f.msAmount) as 'SumAmount',SUM(f.msMoney) as 'SumMoney'  from tkf_KC_Front f join tkf_KC_Menus m on m.msId=f.msId
                join tkf_KC_OpenBills ob on ob.obId=f.tId   where f.msTime  between (select min(AccountStart) from T_ACCOUNT_DATE where AccountDay='" + dt.ToString("yyMMdd") + @"')
                    and (select min(AccEnd) from T_ACCOUNT_DATE where AccountDay='" + dt.ToString("yyMMdd") + @"' )
                    and ob.opDeleteFlag=0   group by m.msName      ";
            return sqlh.ExcuteSelect(sql, "tkf_KC_Menus");
        }

        #endregion 菜品数量销售统计

        /// <summary>
        /// 查询仓库和菜单的全部信息
        /// </summary>
        public DataSet DBMenuAndStore()
        {
            // The inner join drops any menu whose stId has no row in tkf_KC_StorehouseType.
            sql = "select ms.msId,ms.msName,st.stName from tkf_KC_Menus ms inner join tkf_KC_StorehouseType st on ms.stId=st.stId";
            ds = sqlh.ExcuteSelect(sql, "MST");
            return ds;
        }

        /// <summary>
        /// 根据拼音码查询仓库和菜单的全部信息
        /// </summary>
        public DataSet DBMenuAndStoreBySpell(string spell)
        {
            List<SqlParameter> sqlp = new List<SqlParameter>();
            sqlp.Add(new SqlParameter("@spell", SqlDbType.VarChar, 20));
            sqlp[0].Value = spell;
            // Matches msSpell by prefix only ("gb" matches "gbx" but not "agb"), unlike the
            // contains match in DBMenusQueryMsSpell.
            sql = "select ms.msId,ms.msName,st.stName from tkf_KC_Menus ms inner join tkf_KC_StorehouseType st on ms.stId=st.stId where ms.msSpell like @spell+'%'";
            ds = sqlh.ExcuteSelect(sql, "MST", sqlp);
            return ds;
        }

        #region 菜单管理

        /// <summary>
        /// 購貨庫存數量
        /// </summary>
        public void DBMenusJXGStock(ProductSpu cm)
        {
            // Adds the purchased quantity and money to the row's stock.
            List<SqlParameter> sqlp = new List<SqlParameter>();
            sqlp.Add(new SqlParameter("@msId", SqlDbType.Int));
            sqlp[0].Value = cm.DefaultSkuId;
            sqlp.Add(new SqlParameter("@msScalar", SqlDbType.Int));
            sqlp[1].Value = cm.CmsScalar1;
            sqlp.Add(new SqlParameter("@msCost", SqlDbType.Decimal));
            sqlp[2].Value = cm.CmsCost1;
            sqlp.Add(new SqlParameter("@msMoney", SqlDbType.Decimal));
            sqlp[3].Value = cm.CmsMoney1;
            // Convert.ToInt32 rounds the decimal cost to the nearest whole number, with ties going
            // to the even number. So 0.4 and 0.5 take the first branch and 1.5 does not.
            if (Convert.ToInt32(sqlp[2].Value) == 0)
            {
                // In this branch the stored cost is replaced by the incoming cost.
                sql = "update tkf_KC_Menus set msScalar=msScalar+@msScalar,msCost=@msCost,msMoney=msMoney+@msMoney where msId=@msId";
            }
            else
            {
                // Cost becomes total money over total quantity. SQL Server evaluates the
                // right-hand sides with the old values, so a stock of 10 worth 50 plus 5 worth 40
                // gives 90/15 = 6. A combined quantity of 0 makes SQL Server raise a
                // divide-by-zero error.
                sql = "update tkf_KC_Menus set msScalar=msScalar+@msScalar,msCost=(msMoney+@msMoney)/(msScalar+@msScalar),msMoney=msMoney+@msMoney where msId=@msId";
            }

            sqlh.NonQuery(sql, sqlp, CommandType.Text);
        }

        /// <summary>
        /// 更新庫存數量
        /// </summary>
        public void DBMenusUpdataStock(ProductSpu cm)
        {
            // Subtracts quantity and money and leaves msCost as it is. Nothing here stops either
            // value from going below zero.
            List<SqlParameter> sqlp = new List<SqlParameter>();
            sqlp.Add(new SqlParameter("@msIdd", SqlDbType.Int));
            sqlp[0].Value = cm.DefaultSkuId;
            sqlp.Add(new SqlParameter("@msScalarr", SqlDbType.Int));
            sqlp[1].Value = cm.CmsScalar1;
            sqlp.Add(new SqlParameter("@msMoneyy", SqlDbType.Decimal));
            sqlp[2].Value = cm.CmsMoney1;
            sql = "update tkf_KC_Menus set msScalar=msScalar-@msScalarr,msMoney=msMoney-@msMoneyy where msId=@msIdd";
            sqlh.NonQuery(sql, sqlp, CommandType.Text);
        }

        /// <summary>
        /// 删除时扣减库存数量和金额
        /// </summary>
        /// <param name="cm"></param>
        public void DBMenusDeleteUpdataMoney(ProductSpu cm)
        {
            // Subtracts the given quantity and money from the row, and also rewrites msCost from
            // the stored and given costs.
            List<SqlParameter> sqlp = new List<SqlParameter>();
            sqlp.Add(new SqlParameter("@msId", SqlDbType.Int));
            sqlp[0].Value = cm.DefaultSkuId;
            sqlp.Add(new SqlParameter("@msScalar", SqlDbType.Int));
            sqlp[1].Value = cm.CmsScalar1;
            sqlp.Add(new SqlParameter("@msCost", SqlDbType.Decimal));
            sqlp[2].Value = cm.CmsCost1;
            sqlp.Add(new SqlParameter("@msMoney", SqlDbType.Decimal));
            sqlp[3].Value = cm.CmsMoney1;

            sql = "update tkf_KC_Menus set msScalar=msScalar-@msScalar,msCost=msCost*2-@msCost,msMoney=msMoney-@msMoney where msId=@msId";
            sqlh.NonQuery(sql, sqlp, CommandType.Text);
        }

        /// <summary>
        /// 更新菜品
        /// </summary>
        /// <param name="m"></param>
        /// <returns></returns>
        public int DBMenusUpdate(ProductSpu m)
        {
            // Overwrites the editable columns of row msId. msScalar, stId, TokenId and MachineId
            // are kept.
            List<SqlParameter> sqlp = new List<SqlParameter>();
            sqlp.Add(new SqlParameter("@msId", SqlDbType.Int));
            sqlp[0].Value = m.DefaultSkuId;
            sqlp.Add(new SqlParameter("@mtId", SqlDbType.Int));
            sqlp[1].Value = m.ProductClassId;
            // Name and spell are sent as VarChar of size 20, unit as size 10 and Taste as size
            // 100, so longer text is cut before it is stored.
            sqlp.Add(new SqlParameter("@msName", SqlDbType.VarChar, 20));
            sqlp[2].Value = m.ProductSpuTitle;
            sqlp.Add(new SqlParameter("@msSpell", SqlDbType.VarChar, 20));
            sqlp[3].Value = m.CmsSpell1;
            sqlp.Add(new SqlParameter("@msUnit", SqlDbType.VarChar, 10));
            sqlp[4].Value = m.CmsUnit1;
            sqlp.Add(new SqlParameter("@msPrice", SqlDbType.Decimal));
            sqlp[5].Value = m.CmsPrice1;
            sqlp.Add(new SqlParameter("@msCost", SqlDbType.Decimal));
            sqlp[6].Value = m.CmsCost1;
            sqlp.Add(new SqlParameter("@msMoney", SqlDbType.Decimal));
            sqlp[7].Value = m.CmsMoney1;
            sqlp.Add(new SqlParameter("@msGuQing", SqlDbType.Bit));
            sqlp[8].Value = m.CmsGuQing1;
            sqlp.Add(new SqlParameter("@Taste", SqlDbType.VarChar, 100));
            sqlp[9].Value = m.Taste;
            sqlp.Add(new SqlParameter("@msVipPrice", SqlDbType.VarChar, 100));
            sqlp[10].Value = m.CmsVipPrice1;
            sql = "update tkf_KC_Menus set mtId=@mtId,msName=@msName,msSpell=@msSpell,msUnit=@msUnit,msPrice=@msPrice,msCost=@msCost,msMoney=@msMoney,msGuQing=@msGuQing,Taste=@Taste,msVipPrice=@msVipPrice where msId=@msId";
            sqlh.NonQuery(sql, sqlp, CommandType.Text);
            // Always returns 1, whether or not a row with that msId existed.
            return 1;
        }

        /// <summary>
        /// Moves a menu item to storehouse stId, changing only that column.
        /// </summary>
        public void DBMenusUpdateCK(int msId, int stId)
        {
            List<SqlParameter> sqlp = new List<SqlParameter>();
            sqlp.Add(new SqlParameter("@msId", SqlDbType.Int));
            sqlp[0].Value = msId;
            sqlp.Add(new SqlParameter("@stId", SqlDbType.Int));
            sqlp[1].Value = stId;
            sql = "update tkf_KC_Menus set stId=@stId where msId=@msId";
            sqlh.ExcuteInsertUpdateDelete(sql, sqlp);
        }

        /// <summary>
        /// 查询口味
        /// </summary>
        public DataSet DBTasteQueryID(int msid)
        {
            // Returns a one-column DataSet with the taste text. It is empty if msid does not
            // exist.
            List<SqlParameter> sqlp = new List<SqlParameter>();
            sqlp.Add(new SqlParameter("@msid", SqlDbType.Int));
            sqlp[0].Value = msid;
            sql = "select taste from tkf_KC_Menus where msid=@msid";
            return sqlh.ExcuteSelect(sql, "tkf_KC_Menus", sqlp);
        }

        /// <summary>
        /// 判断菜单该菜品是否存在
        /// </summary>
        /// <param name="msid"></param>
        /// <returns></returns>
        public int DBTestQueryIdCheck(int msid)
        {
            // Runs a count of rows with this msid through sqlh.ExcuteInsert and returns the int it
            // produces.
            List<SqlParameter> sqlp = new List<SqlParameter>();
            sqlp.Add(new SqlParameter("@msid", SqlDbType.Int));
            sqlp[0].Value = msid;
            sql = "select count(*) from tkf_KC_Menus where msid=@msid";
            return sqlh.ExcuteInsert(sql, sqlp);
        }

        #endregion 菜单管理

        /// <summary>
        /// 查询供应商
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public DataSet QueryGys(string name)
        {
            // Calls stored procedure pro_QueryGys with name as its only value, on the
            // ConnStrLaoDian connection.
            return SqlHelper.ExecuteDataset(SqlDB.ConnStrLaoDian, "pro_QueryGys", name);
        }

        public void DelGys(int fsid)
        {
            // Calls stored procedure DelGys with fsid as its only value.
            SqlHelper.ExecuteNonQuery(SqlDB.ConnStrLaoDian, "DelGys", fsid);
        }

        /// <summary>
        /// 新供应商
        /// </summary>
        /// <param name="fsName"></param>
        /// <param name="fsLinkman"></param>
        /// <param name="fsLinkphone"></param>
        /// <param name="fsAddress"></param>
        /// <param name="fsRemark"></param>
        public void InsertNewGys(string fsName, string fsLinkman, string fsLinkphone, string fsAddress, string fsRemark)
        {
            // The five values are passed in this order after the procedure name, so they must
            // match the order of pro_InsertNewGys's parameters.
            SqlHelper.ExecuteNonQuery(SqlDB.ConnStrLaoDian, "pro_InsertNewGys", fsName, fsLinkman, fsLinkphone, fsAddress, fsRemark);
        }

        /// <summary>
        /// Appends sqlwhere directly after the table name, so it must be empty or a complete clause
        /// such as "where mtId=3" or "order by msName". An empty string returns every row.
        /// </summary>
        public List<ProductSpu> DBMenusQueryBySqlwhere(string sqlwhere)
        {
            List<ProductSpu> m = new List<ProductSpu>();

            //菜单信息<菜单>
            sql = "select * from tkf_KC_Menus " + sqlwhere;
            dr = sqlh.RQuery(sql, null, CommandType.Text);
            while (dr.Read())
            {
                ProductSpu mm = new ProductSpu();
                mm.DefaultSkuId = Convert.ToInt32(dr["msId"]);
                mm.ProductClassId = Convert.ToInt32(dr["mtId"]);
                mm.ProductSpuTitle = dr["msName"].ToString();
                mm.CmsSpell1 = dr["msSpell"].ToString();
                mm.CmsUnit1 = dr["msUnit"].ToString();
                mm.CmsPrice1 = Convert.ToDecimal(dr["msPrice"]);
                mm.CmsScalar1 = Convert.ToInt32(dr["msScalar"]);
                mm.CmsCost1 = Convert.ToDecimal(dr["msCost"]);
                mm.CmsMoney1 = Convert.ToDecimal(dr["msMoney"]);
                mm.CstId1 = Convert.ToInt32(dr["stId"]);
                mm.CmsGuQing1 = Convert.ToBoolean(dr["msGuQing"]);
                mm.CmsVipPrice1 = Convert.ToDecimal(dr["msVipPrice"]);
                mm.Taste = dr["Taste"].ToString();
                m.Add(mm);
            }
            dr.Close();
            return m;
        }
    }
}
