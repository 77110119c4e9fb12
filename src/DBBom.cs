/*
 * Reads and writes Bom header rows and their BomDetail lines, and looks up dishes in tkf_KC_Menus,
 * all through one SqlHelpers instance. Each method builds its SQL text and an optional list of
 * typed SqlParameter objects. It hands them to the helper's RQuery to get a reader, or to NonQuery
 * to write. Reads join Bom to BomDetail, so each result row is one header paired with one detail
 * line, copied into CBom (all values as strings) or CBomStandard (ids, quantity and date typed).
 * Insert, update and delete each run two commands in a row, first on Bom and then on BomDetail,
 * and Dispose releases the helper.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CashRegister.Common;
using System.Data.SqlClient;
using System.Data;

namespace DA
{
    /// <summary>
    /// 操作Bom表的类
    /// </summary>
    public class DBBom : IDisposable
    {
        /// <summary>
        /// Command text of the most recent statement; each method overwrites it before use, so its
        /// value only matters within one call.
        /// </summary>
        private string sql;
        /// <summary>
        /// Text of the second statement in the two-step update, insert and delete methods, which
        /// run a Bom command and then a BomDetail command.
        /// </summary>
        private string sql1;
        /// <summary>
        /// Runs every query and command; set by the constructors and disposed by Dispose.
        /// </summary>
        private SqlHelpers sqlh;
        /// <summary>
        /// Reader returned by the most recent RQuery call; every read method reassigns this shared
        /// field rather than using a local.
        /// </summary>
        SqlDataReader dr;
        #region 构造函数
        /// <summary>
        /// 无参数构造函数,初始化sqlh
        /// </summary>
        public DBBom()
        {
            // Creates a helper that only this instance holds.
            sqlh = new SqlHelpers();
        }

        /// <summary>
        /// 有参数构造函数,初始化sqlh
        /// </summary>
        /// <param name="sh">实例化sqlhelper类</param>
        public DBBom(SqlHelpers sh)
        {
            // Uses the caller's helper, so several data-access objects can share one; Dispose
            // below still disposes it, which ends it for every holder.
            sqlh = sh;
        }

        #endregion

        /// <summary>
        ///  释放托管和非托管资源
        /// </summary>
        public void Dispose()
        {
            // Disposes the helper whichever constructor supplied it, so after Dispose neither this
            // object nor any other holder of a passed-in helper should use it.
            sqlh.Dispose();
        }

        /// <summary>
        /// 查询BOM表
        /// </summary>
        /// <returns>BOM类型List</returns>
        public List<CBom> DBBomQuery()
        {
            // Lists every Bom header with its detail lines; returns an empty list when no header
            // has a matching detail row.
            List<CBom> bomList = new List<CBom>();
            // The comma join with a.BomID=b.BomID acts as an inner join: a Bom with no BomDetail
            // rows is left out, and a Bom with three detail rows yields three rows repeating the
            // same header. BomID is aliased to bid so the column can be read by one unambiguous
            // name.
            sql = "select a.BomID as bid,a.BomName,a.BomVersion,a.menuName,a.menuID,a.storeID,a.comments,a.createUserID,a.userName,a.createDateTime,b.BomDetailID,b.productID,b.unit,b.Qty from Bom as a,BomDetail as b where a.BomID=b.BomID";
            // No parameters are needed, so null is passed as the parameter list.
            dr = sqlh.RQuery(sql, null, CommandType.Text);
            while (dr.Read())
            {
                CBom bomListNode = new CBom();
                // ToString turns a database NULL (DBNull) into an empty string, so this
                // string-only mapping does not throw on missing values.
                bomListNode.BomID = dr["bid"].ToString();
                bomListNode.BomName = dr["BomName"].ToString();
                bomListNode.BomVersion = dr["BomVersion"].ToString();
                bomListNode.MenuName = dr["menuName"].ToString();
                bomListNode.MenuId = dr["menuID"].ToString();
                bomListNode.StoreId = dr["storeID"].ToString();
                bomListNode.Comments = dr["comments"].ToString();
                bomListNode.CreateUserId = dr["createUserID"].ToString();
                bomListNode.CreatDateTime = dr["createDateTime"].ToString();
                bomListNode.BomDetailId = dr["BomDetailID"].ToString();
                bomListNode.ProductId = dr["productID"].ToString();
                bomListNode.userName = dr["userName"].ToString();
                bomListNode.Unit = dr["unit"].ToString();
                bomListNode.Qty = dr["Qty"].ToString();
                // One list element per joined row, not per Bom.
                bomList.Add(bomListNode);
            }
            // The reader is closed before returning so the helper can run its next command.
            dr.Close();
            return bomList;
        }

        /// <summary>
        /// 通过单个条件查询Bom表
        /// </summary>
        /// <param name="bomid">bom编号</param>
        /// <returns>标准Bom类</returns>
        public CBomStandard DBBomQuery(string bomid)
        {
            // Returns a single CBomStandard; when no row matches, the defaults of a new instance
            // come back unchanged.
            CBomStandard cbomS = new CBomStandard();
            List<SqlParameter> ls = new List<SqlParameter>();
            ls.Add(new SqlParameter("@bomid", SqlDbType.Int));
            // Convert.ToInt32 throws FormatException for non-numeric text before any database
            // call, and turns null into 0, which is then queried as BomID 0.
            ls[0].Value = Convert.ToInt32(bomid);
            sql = "select a.BomID as bid,a.BomName,a.BomVersion,a.menuName,a.menuID,a.storeID,a.comments,a.createUserID,a.userName,a.createDateTime,a.menuName,b.BomDetailID,b.productID,b.unit,b.Qty from Bom as a,BomDetail as b where a.BomID=@bomid and a.BomID=b.BomID";
            dr = sqlh.RQuery(sql, ls, CommandType.Text);
            // Each row overwrites the same object, so the header fields stay the same while
            // BomDetailId, ProductId, Unit and Qty end up holding the last row read; for example,
            // detail lines read with Qty 2 then 5 return Qty 5.
            while (dr.Read())
            {
                // A NULL in bid, menuID, createUserID or BomDetailID makes Convert.ToInt32 throw
                // InvalidCastException, and a NULL date or Qty becomes an empty string that
                // Convert rejects with FormatException, failing the whole call.
                cbomS.BomID = Convert.ToInt32(dr["bid"]);
                cbomS.BomName = dr["BomName"].ToString();
                cbomS.BomVersion = dr["BomVersion"].ToString();
                cbomS.MenuName = dr["menuName"].ToString();
                cbomS.MenuId = Convert.ToInt32(dr["menuID"]);
                cbomS.StoreId = dr["storeID"].ToString();
                cbomS.Comments = dr["comments"].ToString();
                cbomS.CreateUserId = Convert.ToInt32(dr["createUserID"]);
                cbomS.userName = dr["userName"].ToString();
                // The date goes through its string form and is parsed back using the current
                // culture's rules.
                cbomS.CreatDateTime = Convert.ToDateTime(dr["createDateTime"].ToString());
                cbomS.BomDetailId = Convert.ToInt32(dr["BomDetailID"]);
                cbomS.ProductId = dr["productID"].ToString();
                cbomS.Unit = dr["unit"].ToString();
                cbomS.Qty = Convert.ToInt32(dr["Qty"].ToString());
            }
            dr.Close();
            return cbomS;
        }

        /// <summary>
        /// 通过单个条件查询Bom表,TextBox查询BOM
        /// </summary>
        /// <param name="bomid">bom编号</param>
        /// <returns>标准Bom类</returns>
        public CBom DBNormalQuery(string bomid)
        {
            // String-only counterpart of DBBomQuery(string): same filter and last-row-wins loop,
            // but NULLs become empty strings instead of exceptions.
            CBom cbomS = new CBom();
            List<SqlParameter> ls = new List<SqlParameter>();
            ls.Add(new SqlParameter("@bomid", SqlDbType.Int));
            // The id is converted before any database call, so bad text fails here with nothing
            // sent.
            ls[0].Value = Convert.ToInt32(bomid);
            sql = "select a.BomID as bid,a.BomName,a.BomVersion,a.menuName,a.menuID,a.storeID,a.comments,a.createUserID,a.userName,a.createDateTime,b.BomDetailID,b.productID,b.unit,b.Qty from Bom as a,BomDetail as b where a.BomID=@bomid and a.BomID=b.BomID";
            dr = sqlh.RQuery(sql, ls, CommandType.Text);
            // With no matching row the loop never runs and a new CBom with no fields set is
            // returned.
            while (dr.Read())
            {
                cbomS.BomID = dr["bid"].ToString();
                cbomS.BomName = dr["BomName"].ToString();
                cbomS.BomVersion = dr["BomVersion"].ToString();
                cbomS.MenuName = dr["menuName"].ToString();
                cbomS.MenuId = dr["menuID"].ToString();
                cbomS.StoreId = dr["storeID"].ToString();
                cbomS.Comments = dr["comments"].ToString();
                cbomS.CreateUserId = dr["createUserID"].ToString();
                cbomS.CreatDateTime = dr["createDateTime"].ToString();
                cbomS.BomDetailId = dr["BomDetailID"].ToString();
                cbomS.ProductId = dr["productID"].ToString();
                cbomS.userName = dr["userName"].ToString();
                cbomS.Unit = dr["unit"].ToString();
                cbomS.Qty = dr["Qty"].ToString();
            }
            dr.Close();
            return cbomS;
        }


        /// <summary>
        /// 修改Bom
        /// </summary>
        /// <param name="cB">Bom类</param>
        public void DBBomUpdate(CBomStandard cB)
        {
            // Writes the header fields of cB to Bom, then its detail values to BomDetail, as two
            // separate commands.
            List<SqlParameter> ls = new List<SqlParameter>();
            ls.Add(new SqlParameter("@bomname", SqlDbType.VarChar, 50));
            ls[0].Value = cB.BomName;
            ls.Add(new SqlParameter("@bomversion", SqlDbType.VarChar, 50));
            ls[1].Value = cB.BomVersion;
            ls.Add(new SqlParameter("@menuid", SqlDbType.Int));
            ls[2].Value = cB.MenuId;
            ls.Add(new SqlParameter("@menuName", SqlDbType.VarChar, 50));
            ls[3].Value = cB.MenuName;
            ls.Add(new SqlParameter("@comments", SqlDbType.VarChar, 50));
            ls[4].Value = cB.Comments;
            ls.Add(new SqlParameter("@bomid", SqlDbType.Int));
            ls[5].Value = cB.BomID;
            // storeID, createUserID, userName and createDateTime are not in the SET list, so they
            // keep the values written at insert.
            sql = "update Bom set BomName=@bomname,BomVersion=@bomversion,menuID=@menuid,menuName=@menuName,comments=@comments where BomID=@bomid";
            sqlh.NonQuery(sql, ls, CommandType.Text);

            List<SqlParameter> ls1 = new List<SqlParameter>();
            ls1.Add(new SqlParameter("@productid", SqlDbType.VarChar, 50));
            ls1[0].Value = cB.ProductId;
            ls1.Add(new SqlParameter("@unit", SqlDbType.VarChar, 50));
            ls1[1].Value = cB.Unit;
            ls1.Add(new SqlParameter("@qty", SqlDbType.Int));
            ls1[2].Value = cB.Qty;
            ls1.Add(new SqlParameter("@bomid2", SqlDbType.Int));
            ls1[3].Value = cB.BomID;
            // The WHERE matches on BomID only, so every BomDetail row of this Bom receives the
            // same product, unit and quantity; with two detail lines under BomID 7, both become
            // cB's ProductId, Unit and Qty.
            sql1 = "update BomDetail set productId=@productid,unit=@unit,Qty=@qty where BomID=@bomid2";
            sqlh.NonQuery(sql1, ls1, CommandType.Text);
        }

        /// <summary>
        /// 添加Bom
        /// </summary>
        /// <param name="cB">Bom类</param>
        public void DBBomInsert(CBomStandard cB)
        {
            // Placeholder id; it stays -1 only if the max query returns no row.
            int intbomid = -1;
            List<SqlParameter> ls = new List<SqlParameter>();
            // The declared size limits how many characters are sent: at most 20 for name and
            // version here, against 50 in the update.
            ls.Add(new SqlParameter("@bomname", SqlDbType.VarChar, 20));
            ls[0].Value = cB.BomName;
            ls.Add(new SqlParameter("@bomversion", SqlDbType.VarChar, 20));
            ls[1].Value = cB.BomVersion;
            ls.Add(new SqlParameter("@menuid", SqlDbType.Int));
            ls[2].Value = cB.MenuId;
            ls.Add(new SqlParameter("@storeid", SqlDbType.VarChar, 30));
            ls[3].Value = cB.StoreId;
            ls.Add(new SqlParameter("@comments", SqlDbType.VarChar, 30));
            ls[4].Value = cB.Comments;
            ls.Add(new SqlParameter("@createuserid",SqlDbType.Int));
            ls[5].Value = cB.CreateUserId;
            ls.Add(new SqlParameter("@createDateTime", SqlDbType.VarChar, 50));
            // The creation time is the local clock at insert; any CreatDateTime already on cB is
            // not used.
            ls[6].Value = DateTime.Now;
            ls.Add(new SqlParameter("@username", SqlDbType.VarChar, 50));
            ls[7].Value = cB.userName;
            ls.Add(new SqlParameter("@menuName", SqlDbType.VarChar, 30));
            ls[8].Value = cB.MenuName;
            // BomID is not supplied in the column list; the next step reads it back from the
            // table.
            sql = "insert into Bom(BomName,BomVersion,menuID,storeID,comments,createUserID,createDateTime,userName,menuName) values(@bomname,@bomversion,@menuid,@storeid,@comments,@createuserid,@createDateTime,@userName,@menuName)";
            sqlh.NonQuery(sql, ls, CommandType.Text);
            // Takes the identity that this connection's insert just made as the id of the row just
            // inserted, so a Bom that another user inserts at the same time is not taken.
            dr = sqlh.RQuery("select @@identity", null, CommandType.Text);
            // The select always returns one row, so this branch runs whenever the query succeeds.
            if (dr.Read())
            {
                intbomid = Convert.ToInt32(dr[0]);
            }
            dr.Close();

            // Writes the single detail line from cB under the id just read.
            List<SqlParameter> ls1 = new List<SqlParameter>();
            ls1.Add(new SqlParameter("@bomid2", SqlDbType.Int));
            ls1[0].Value = intbomid;
            ls1.Add(new SqlParameter("@productid", SqlDbType.VarChar, 30));
            ls1[1].Value = cB.ProductId;
            ls1.Add(new SqlParameter("@unit", SqlDbType.VarChar, 30));
            ls1[2].Value = cB.Unit;
            ls1.Add(new SqlParameter("@qty", SqlDbType.Int));
            ls1[3].Value = cB.Qty;
            sql1 = "insert into BomDetail(BomID,productID,unit,Qty) values(@bomid2,@productid,@unit,@qty)";
            sqlh.NonQuery(sql1, ls1, CommandType.Text);
        }
 
        /// <summary>
        /// 删除Bom表中的一行以及BomDetail中的一行
        /// </summary>
        /// <param name="bomid">Bom编号</param>
        public void DBBomDelete(string bomid)
        {
            // Removes the header and then all its detail lines, each matched by BomID.
            List<SqlParameter> ls = new List<SqlParameter>();
            ls.Add(new SqlParameter("@bomid", SqlDbType.Int));
            // Non-numeric text throws here, before either delete runs.
            ls[0].Value = Convert.ToInt32(bomid);
            sql = "delete from Bom where BomID=@bomid";
            // A BomID with no Bom row deletes nothing and raises no error.
            sqlh.NonQuery(sql, ls, CommandType.Text);

            List<SqlParameter> ls1 = new List<SqlParameter>();
            ls1.Add(new SqlParameter("@detailBomid", SqlDbType.Int));
            ls1[0].Value=Convert.ToInt32(bomid);
            // Every BomDetail row with this BomID is removed, not just one.
            sql1 = "delete from BomDetail where BomID=@detailBomid";
            sqlh.NonQuery(sql1, ls1, CommandType.Text);
        }

        /// <summary>
        /// 从tkf_KC_Menus中搜索要插入的menuName是否已经存在
        /// </summary>
        /// <param name="insertedMenuName">插入的菜名</param>
        /// <returns>true or false</returns>
        public bool DBBomMenuQuery(string insertedMenuName)
        {
            // Returns true as soon as a row's msName equals the given name, and false if none
            // does.
            bool isexist = false;
            // The whole menu table is read and compared in C# rather than filtered in SQL.
            sql = "select * from tkf_KC_Menus";
            dr = sqlh.RQuery(sql, null, CommandType.Text);
            while (dr.Read())
            {
                // String == is an ordinal, case-sensitive comparison, so it can disagree with a
                // SQL equality under a case-insensitive collation.
                if (insertedMenuName == dr["msName"].ToString())
                {
                    isexist = true;
                    break;
                }
            }
            dr.Close();
            return isexist;
        }

        /// <summary>
        /// 获取对应MenuName的MsId
        /// </summary>
        /// <param name="insertedMenuName">输入要插入的菜单名称</param>
        /// <returns>对应菜单名称的msid</returns>
        public int DBMenuMsIdQuery(string insertedMenuName)
        {
            // Returns -1 when no menu has this name.
            int msid=-1;
            sql = "select * from tkf_KC_Menus";
            dr = sqlh.RQuery(sql, null, CommandType.Text);
            while (dr.Read())
            {
                // Same exact, case-sensitive comparison as DBBomMenuQuery; with duplicate names
                // the first row read wins.
                if (insertedMenuName == dr["msName"].ToString())
                {
                    // Convert.ToInt32 throws if msId is NULL on the matching row.
                    msid = Convert.ToInt32(dr["msId"]);
                    break;
                }
            }
            dr.Close();
            return msid;
        }

        /// <summary>
        /// 传一个msId,查询Bom和BomDetail
        /// </summary>
        /// <param name="msId">菜单编号</param>
        /// <returns>CBomStandard BomID,ProductID,Qty</returns>
        public List<CBomStandard> DBBomQtyQuery(int msId)
        {
            // Returns one CBomStandard per detail line of every Bom tied to this menu id; only
            // BomID, ProductId and Qty are filled, and the rest keep their defaults.
            List<CBomStandard> bomList = new List<CBomStandard>();
            List<SqlParameter> ls = new List<SqlParameter>();
            ls.Add(new SqlParameter("@p", SqlDbType.Int));
            ls[0].Value = msId;
            // If a dish has two Boms with two lines each, four entries come back, so a sum of Qty
            // per product over the result counts every Bom.
            sql = "select b.BomID as bid,b.productID,b.Qty from Bom as a,BomDetail as b where a.menuID=@p and b.BomID=a.BomID";
            dr = sqlh.RQuery(sql, ls, CommandType.Text);
            while (dr.Read())
            {
                CBomStandard cbs = new CBomStandard();
                cbs.BomID = Convert.ToInt32(dr["bid"]);
                cbs.ProductId = dr["productID"].ToString();
                // A NULL Qty throws InvalidCastException here.
                cbs.Qty = Convert.ToInt32(dr["Qty"]);
                bomList.Add(cbs);
            }
            dr.Close();
            return bomList;
        }

        /// <summary>
        /// 通过menuName查询
        /// </summary>
        /// <param name="s0">%s2%</param>
        /// <param name="s1">s1%</param>
        /// <param name="s2">s2</param>
        /// <returns>w CBom</returns>
        public List<CBom> DBMenuNameLike(string s0, string s1, string s2)
        {
            // Returns every Bom/detail row whose menuName matches any of the three LIKE patterns.
            List<CBom> bomList = new List<CBom>();
            List<SqlParameter> ls = new List<SqlParameter>();
            ls.Add(new SqlParameter("@s0", SqlDbType.VarChar, 50));
            // Values are passed as given, so the caller supplies the wildcards; for example
            // "%beef%", "beef%" and "beef" match a name containing beef, starting with it, or
            // equal to it.
            ls[0].Value = s0;
            ls.Add(new SqlParameter("@s1", SqlDbType.VarChar, 50));
            ls[1].Value = s1;
            ls.Add(new SqlParameter("@s2", SqlDbType.VarChar, 50));
            ls[2].Value = s2;
            // The OR group is parenthesized because AND binds tighter than OR; without the
            // parentheses, rows matching only a later pattern would pair every Bom with every
            // detail line.
            sql = "select a.BomID as bid,a.BomName,a.BomVersion,a.menuName,a.menuID,a.storeID,a.comments,a.createUserID,a.userName,a.createDateTime,b.BomDetailID,b.productID,b.unit,b.Qty from Bom as a,BomDetail as b where a.BomID=b.BomID AND (menuName like @s0 or menuName like @s1 or menuName like @s2)";
            dr = sqlh.RQuery(sql, ls, CommandType.Text);
            while (dr.Read())
            {
                CBom bomListNode = new CBom();
                bomListNode.BomID = dr["bid"].ToString();
                bomListNode.BomName = dr["BomName"].ToString();
                bomListNode.BomVersion = dr["BomVersion"].ToString();
                bomListNode.MenuName = dr["menuName"].ToString();
                bomListNode.MenuId = dr["menuID"].ToString();
                bomListNode.StoreId = dr["storeID"].ToString();
                bomListNode.Comments = dr["comments"].ToString();
                bomListNode.CreateUserId = dr["createUserID"].ToString();
                bomListNode.CreatDateTime = dr["createDateTime"].ToString();
                bomListNode.BomDetailId = dr["BomDetailID"].ToString();
                bomListNode.ProductId = dr["productID"].ToString();
                bomListNode.userName = dr["userName"].ToString();
                bomListNode.Unit = dr["unit"].ToString();
                bomListNode.Qty = dr["Qty"].ToString();
                // As in the full listing, a Bom appears once per detail line.
                bomList.Add(bomListNode);
            }
            dr.Close();
            return bomList;
        }

        /// <summary>
        /// 通过bomName查询
        /// </summary>
        /// <param name="a0">%s2%</param>
        /// <param name="a1">s1%</param>
        /// <param name="a2">s2</param>
        /// <returns>w CBom</returns>
        public List<CBom> DBBomNameLike(string a0, string a1, string a2)
        {
            // Same search as DBMenuNameLike, but the patterns are matched against BomName.
            List<CBom> bomList = new List<CBom>();
            List<SqlParameter> ls = new List<SqlParameter>();
            ls.Add(new SqlParameter("@a0", SqlDbType.VarChar, 50));
            ls[0].Value = a0;
            ls.Add(new SqlParameter("@a1", SqlDbType.VarChar, 50));
            ls[1].Value = a1;
            ls.Add(new SqlParameter("@a2", SqlDbType.VarChar, 50));
            ls[2].Value = a2;
            // Parentheses keep the join condition applied to all three alternatives.
            sql = "select a.BomID as bid,a.BomName,a.BomVersion,a.menuName,a.menuID,a.storeID,a.comments,a.createUserID,a.userName,a.createDateTime,b.BomDetailID,b.productID,b.unit,b.Qty from Bom as a,BomDetail as b where a.BomID=b.BomID AND (BomName like @a0 or BomName like @a1 or BomName like @a2)";
            dr = sqlh.RQuery(sql, ls, CommandType.Text);
            while (dr.Read())
            {
                CBom bomListNode = new CBom();
                bomListNode.BomID = dr["bid"].ToString();
                bomListNode.BomName = dr["BomName"].ToString();
                bomListNode.BomVersion = dr["BomVersion"].ToString();
                bomListNode.MenuName = dr["menuName"].ToString();
                bomListNode.MenuId = dr["menuID"].ToString();
                bomListNode.StoreId = dr["storeID"].ToString();
                bomListNode.Comments = dr["comments"].ToString();
                bomListNode.CreateUserId = dr["createUserID"].ToString();
                bomListNode.CreatDateTime = dr["createDateTime"].ToString();
                bomListNode.BomDetailId = dr["BomDetailID"].ToString();
                bomListNode.ProductId = dr["productID"].ToString();
                bomListNode.userName = dr["userName"].ToString();
                bomListNode.Unit = dr["unit"].ToString();
                bomListNode.Qty = dr["Qty"].ToString();
                bomList.Add(bomListNode);
            }
            dr.Close();
            return bomList;
        }
       
        /// <summary>
        /// 通过menuName,bomName查询
        /// </summary>
        /// <param name="s0">%s2%</param>
        /// <param name="s1">s1%</param>
        /// <param name="s2">s2</param>
        /// <param name="a0">%s2%</param>
        /// <param name="a1">s1%</param>
        /// <param name="a2">s2</param>
        /// <returns>w CBom</returns>
        public List<CBom> DB_BM_NameLike(string s0, string s1, string s2, string a0, string a1, string a2)
        {
            // Combines both searches: a row is returned only if menuName matches one of s0 to s2
            // and BomName also matches one of a0 to a2.
            List<CBom> bomList = new List<CBom>();
            List<SqlParameter> ls = new List<SqlParameter>();
            ls.Add(new SqlParameter("@s0", SqlDbType.VarChar, 50));
            ls[0].Value = s0;
            ls.Add(new SqlParameter("@s1", SqlDbType.VarChar, 50));
            ls[1].Value = s1;
            ls.Add(new SqlParameter("@s2", SqlDbType.VarChar, 50));
            ls[2].Value = s2;
            ls.Add(new SqlParameter("@a0", SqlDbType.VarChar, 50));
            ls[3].Value = a0;
            ls.Add(new SqlParameter("@a1", SqlDbType.VarChar, 50));
            ls[4].Value = a1;
            ls.Add(new SqlParameter("@a2", SqlDbType.VarChar, 50));
            ls[5].Value = a2;
            // For example, s patterns of "%beef%" with a patterns of "%v2%" return only rows whose
            // dish name contains beef and whose Bom name contains v2.
            sql = "select a.BomID as bid,a.BomName,a.BomVersion,a.menuName,a.menuID,a.storeID,a.comments,a.createUserID,a.userName,a.createDateTime,b.BomDetailID,b.productID,b.unit,b.Qty from Bom as a,BomDetail as b where a.BomID=b.BomID AND (menuName like @s0 or menuName like @s1 or menuName like @s2) AND (BomName like @a0 or BomName like @a1 or BomName like @a2)";
            dr = sqlh.RQuery(sql, ls, CommandType.Text);
            while (dr.Read())
            {
                CBom bomListNode = new CBom();
                bomListNode.BomID = dr["bid"].ToString();
                bomListNode.BomName = dr["BomName"].ToString();
                bomListNode.BomVersion = dr["BomVersion"].ToString();
                bomListNode.MenuName = dr["menuName"].ToString();
                bomListNode.MenuId = dr["menuID"].ToString();
                bomListNode.StoreId = dr["storeID"].ToString();
                bomListNode.Comments = dr["comments"].ToString();
                bomListNode.CreateUserId = dr["createUserID"].ToString();
                bomListNode.CreatDateTime = dr["createDateTime"].ToString();
                bomListNode.BomDetailId = dr["BomDetailID"].ToString();
                bomListNode.ProductId = dr["productID"].ToString();
                bomListNode.userName = dr["userName"].ToString();
                bomListNode.Unit = dr["unit"].ToString();
                bomListNode.Qty = dr["Qty"].ToString();
                bomList.Add(bomListNode);
            }
            dr.Close();
            return bomList;
        }

        /// <summary>
        /// 通过MenuID查询BomName
        /// </summary>
        /// <param name="menuid">menu id</param>
        /// <returns>BomName</returns>
        public List<CBom> DBBomNamebyMenuId(int menuid)
        {
            // Returns full CBom rows, one per detail line, for every Bom whose menuID equals the
            // argument; the list is empty when none does.
            List<CBom> bomList = new List<CBom>();
            List<SqlParameter> ls = new List<SqlParameter>();
            // The size argument has no effect on a fixed-length Int parameter.
            ls.Add(new SqlParameter("@menuid", SqlDbType.Int ,50));
            ls[0].Value = menuid;
            sql = "select a.BomID as bid,a.BomName,a.BomVersion,a.menuName,a.menuID,a.storeID,a.comments,a.createUserID,a.userName,a.createDateTime,b.BomDetailID,b.productID,b.unit,b.Qty from Bom as a,BomDetail as b where a.BomID=b.BomID AND a.menuID=@menuid";
            dr = sqlh.RQuery(sql, ls, CommandType.Text);
            while (dr.Read())
            {
                CBom bomListNode = new CBom();
                bomListNode.BomID = dr["bid"].ToString();
                bomListNode.BomName = dr["BomName"].ToString();
                bomListNode.BomVersion = dr["BomVersion"].ToString();
                bomListNode.MenuName = dr["menuName"].ToString();
                bomListNode.MenuId = dr["menuID"].ToString();
                bomListNode.StoreId = dr["storeID"].ToString();
                bomListNode.Comments = dr["comments"].ToString();
                bomListNode.CreateUserId = dr["createUserID"].ToString();
                bomListNode.CreatDateTime = dr["createDateTime"].ToString();
                bomListNode.BomDetailId = dr["BomDetailID"].ToString();
                bomListNode.ProductId = dr["productID"].ToString();
                bomListNode.userName = dr["userName"].ToString();
                bomListNode.Unit = dr["unit"].ToString();
                bomListNode.Qty = dr["Qty"].ToString();
                bomList.Add(bomListNode);
            }
            // The reader is closed before returning, as in the other list queries.
            dr.Close();
            return bomList;
        }
    }
}
