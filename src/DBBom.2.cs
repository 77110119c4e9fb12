/*
 * Reads and writes bills of materials stored as a Bom header table joined to BomDetail rows by
 * BomID, and looks up dish names in the Menus table. Queries run through the shared SqlHelpers
 * into the dr reader field, which is read row by row and closed before returning, while inserts,
 * updates and deletes go through NonQuery. The sql, sql1 and dr fields are reused by every method,
 * so calls on one instance must not overlap. An insert writes the header, reads back its identity
 * and then writes the detail row with that id, and a delete removes the header and then its
 * details.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.SqlClient;
using System.Data;
using Common;

namespace DA
{
    public class DBBom:IDisposable 
    {
        /// <summary>
        /// These SQL text and reader fields are shared, and each method overwrites them before use.
        /// </summary>
        string sql;
        string sql1;
        SqlHelpers sqlh;
        SqlDataReader dr;
        
        /// <summary>
        /// Creates its own helper, which Dispose later releases.
        /// </summary>
        public DBBom()
	    {sqlh = new SqlHelpers();
	    }
                /// <summary>
                /// Dispose also disposes the supplied helper, so sharing the helper with other
                /// objects ties its lifetime to this one.
                /// </summary>
                public DBBom(SqlHelpers sh)
	    {
         sqlh=sh;
	    }
                public void Dispose()
                {
                    sqlh.Dispose();
                }
        ///<summary>
        ///采用List零碎方法
        /// </summary>
        /// <returns></returns>
        public List<CBom> DBBomQuery()
        {
            // Lists every Bom with its details as one CBom per detail row, with all fields as
            // strings.
            List<CBom> li = new List<CBom>();
            // This is an inner join written as a comma join, so a Bom with three detail rows
            // yields three entries that repeat the header fields, and a Bom with no detail rows
            // yields none.
            sql = "select a.BomID as bid,a.BomName,a.BomVersion,a.menuName,a.menuID,a.storeID,a.comments,a.createUserID,a.userName,a.createDateTime,b.BomDetailID,b.productID,b.unit,b.Qty from Bom as a,BomDetail as b where a.BomID=b.BomID";
            dr = sqlh.RQuery(sql, null, CommandType.Text);
            while (dr.Read())
            {
                CBom bom = new CBom();
                // Every column is turned into a string with ToString, so a NULL column becomes an
                // empty string instead of throwing.
                bom.BomID = dr["bid"].ToString();
                bom.BomName = dr["BomName"].ToString();
                bom.BomVersion = dr["BomVersion"].ToString();
                bom.MenuName = dr["menuName"].ToString();
                bom.MenuId = dr["menuID"].ToString();
                bom.StoreId = dr["storeID"].ToString();
                bom.Comments = dr["comments"].ToString();
                bom.CreateUserId = dr["createUserID"].ToString();
                bom.CreatDateTime = dr["createDateTime"].ToString();
                bom.BomDetailId = dr["BomDetailID"].ToString();
                bom.ProductId = dr["productID"].ToString();
                bom.userName = dr["userName"].ToString();
                bom.Unit = dr["unit"].ToString();
                bom.Qty = dr["Qty"].ToString();
                li.Add(bom);
            }
            // An open reader keeps its connection busy, so it is closed before the next method
            // reuses dr.
            dr.Close();
            return li;
        }
        /// <summary>
        /// Fills one CBomStandard with typed fields for one BomID. Convert.ToInt32 throws on a
        /// non-numeric bomid and turns a null bomid into 0.
        /// </summary>
        public CBomStandard DBBomQuery(string bomid)
        {
            CBomStandard bom = new CBomStandard();
            List<SqlParameter> lisp = new List<SqlParameter>();
            lisp.Add(new SqlParameter("@bomid",SqlDbType.Int ));
            lisp[0].Value = Convert.ToInt32 (bomid);
            sql = "select a.BomID as bid,a.BomName,a.BomVersion,a.menuName,a.menuID,a.storeID,a.comments,a.createUserID,a.userName,a.createDateTime,a.menuName,b.BomDetailID,b.productID,b.unit,b.Qty from Bom as a,BomDetail as b where a.BomID=@bomid and a.BomID=b.BomID";
            dr = sqlh.RQuery(sql, lisp , CommandType.Text);
            // The same object is overwritten on each row, so when the Bom has several detail rows
            // only the last row's detail fields remain. With no rows, the object is returned as
            // constructed.
            while (dr.Read())
            {
                // Unlike the string-based queries, these Convert calls throw if a column such as
                // menuID, createUserID or BomDetailID is NULL. CreatDateTime is parsed back from
                // its string form using the current culture.
                bom.BomID = Convert.ToInt32 (dr["bid"]);
                bom.BomName = dr["BomName"].ToString();
                bom.BomVersion = dr["BomVersion"].ToString();
                bom.MenuName = dr["menuName"].ToString();
                bom.MenuId = Convert.ToInt32 (dr["menuID"]);
                bom.StoreId = dr["storeID"].ToString();
                bom.Comments = dr["comments"].ToString();
                bom.CreateUserId = Convert.ToInt32 (dr["createUserID"]);
                bom.userName = dr["userName"].ToString();
                bom.CreatDateTime = Convert.ToDateTime(dr["createDateTime"].ToString());
                bom.BomDetailId = Convert.ToInt32 (dr["BomDetailID"]);
                bom.ProductId = dr["productID"].ToString();
                bom.Unit = dr["unit"].ToString();
                // Qty is parsed from its string form, so a value such as 1.5 makes Convert.ToInt32
                // throw.
                bom.Qty = Convert.ToInt32(dr["Qty"].ToString());
            }
            dr.Close();
            return bom;
        }
        /// <summary>
        /// 通过BomID 查找Bom一整套数据
        /// </summary>
        /// <returns></returns>
        public CBom DBNormalQuery(string bomid)
        {
            // Performs the same lookup as the CBomStandard overload, but all fields stay strings,
            // so NULL columns become empty strings. Several detail rows again leave only the last
            // one's values.
            CBom bom=new CBom();
            List<SqlParameter> li = new List<SqlParameter>();
            li.Add(new SqlParameter("@bomid",SqlDbType.Int));
            li[0].Value = Convert.ToInt32(bomid);
            sql = "select a.BomID as bid,a.BomName,a.BomVersion,a.menuName,a.menuID,a.storeID,a.comments,a.createUserID,a.userName,a.createDateTime,b.BomDetailID,b.productID,b.unit,b.Qty from Bom as a,BomDetail as b where a.BomID=@bomid and a.BomID=b.BomID";
            dr = sqlh.RQuery(sql, li, CommandType.Text);
            while (dr.Read())
            {
                bom.BomID = dr["bid"].ToString();
                bom.BomName = dr["BomName"].ToString();
                bom.BomVersion = dr["BomVersion"].ToString();
                bom.MenuName = dr["menuName"].ToString();
                bom.MenuId = dr["menuID"].ToString();
                bom.StoreId = dr["storeID"].ToString();
                bom.Comments = dr["comments"].ToString();
                bom.CreateUserId = dr["createUserID"].ToString();
                bom.CreatDateTime = dr["createDateTime"].ToString();
                bom.BomDetailId = dr["BomDetailID"].ToString();
                bom.ProductId = dr["productID"].ToString();
                bom.userName=dr["userName"].ToString();
                bom.Unit = dr["unit"].ToString();
                bom.Qty = dr["Qty"].ToString();
            }
            dr.Close();
            return bom;
        }
        /// <summary>
        /// 采用类方法实现
        /// </summary>
        /// <param name="c"></param>
        public void DBBomUpdate(CBomStandard c)
        {
                      
            // Parameters are appended in order and set by index, and their names must match the
            // placeholders in the UPDATE text.
            List<SqlParameter> li = new List<SqlParameter>();
            li.Add(new SqlParameter("@bomname",SqlDbType.VarChar,50));
            li[0].Value = c.BomName;
            li.Add(new SqlParameter("@bomversion",SqlDbType.VarChar,50));
            li[1].Value = c.BomVersion ;
            li.Add(new SqlParameter("@menuid",SqlDbType.Int));
            li[2].Value = c.MenuId;
            li.Add(new SqlParameter("@menuName",SqlDbType.VarChar,50));
            li[3].Value = c.MenuName;
            li.Add(new SqlParameter("@comments",SqlDbType.VarChar,50));
            li[4].Value = c.Comments;
            li.Add(new SqlParameter("@bomid",SqlDbType.Int));
            li[5].Value = c.BomID ;
            sql = "update Bom set BomName=@bomname,BomVersion=@bomversion,menuID=@menuid,menuName=@menuName,comments=@comments where BomID=@bomid";
            // The header update runs on its own before the detail update, so a failure in the
            // second call leaves the header change in place.
            sqlh.NonQuery(sql, li, CommandType.Text);

            List<SqlParameter> li1=new List<SqlParameter>();
            li1.Add(new SqlParameter("@productid",SqlDbType.VarChar ,50));
            li1[0].Value = c.ProductId ;
            li1.Add(new SqlParameter("@unit",SqlDbType.VarChar ,50));
            li1[1].Value = c.Unit;
            li1.Add(new SqlParameter("@qty",SqlDbType.Int ));
            li1[2].Value = c.Qty ;
            li1.Add(new SqlParameter("@bomid2",SqlDbType.Int ));
            li1[3].Value = c.BomID ;
            // The WHERE clause keys on BomID only, so every detail row of that Bom receives the
            // same productId, unit and Qty.
            sql1 = "update BomDetail set productId=@productid,unit=@unit,Qty=@qty where BomID=@bomid2";
            sqlh.NonQuery(sql1, li1, CommandType.Text);
        }
        /// <summary>
        /// 采用类方法实现
        /// </summary>
        /// <param name="c"></param>
        public void DBBomInsert(CBomStandard c)
        {
            // Stays -1 if the identity query returns no row, and that value is then written as the
            // detail's BomID.
            int BomId =-1;
            List<SqlParameter> li = new List<SqlParameter>();
            // The sizes here are smaller than in DBBomUpdate, so a BomName longer than 20
            // characters is cut to 20 when sent.
            li.Add(new SqlParameter("@bomname",SqlDbType.VarChar ,20));
            li[0].Value = c.BomName ;
            li.Add(new SqlParameter("@bomversion",SqlDbType.VarChar ,20));
            li[1].Value = c.BomVersion ;
            li.Add(new SqlParameter("@menuid",SqlDbType.Int ));
            li[2].Value = c.MenuId ;
            li.Add(new SqlParameter("@storeid",SqlDbType.VarChar ,30));
            li[3].Value = c.StoreId ;
            li.Add(new SqlParameter("@comments",SqlDbType.VarChar ,30));
            li[4].Value = c.Comments ;
            li.Add(new SqlParameter("@createuserid",SqlDbType.Int ));
            li[5].Value = c.CreateUserId ;
            li.Add(new SqlParameter("@createDateTime", SqlDbType.VarChar, 50)); 
            // The creation time comes from the local clock at insert time, not from c.
            li[6].Value = DateTime.Now;
            li.Add(new SqlParameter("@username", SqlDbType.VarChar, 50));
            li[7].Value = c.userName;
            li.Add(new SqlParameter("@menuName", SqlDbType.VarChar, 30));
            li[8].Value = c.MenuName;
            sql = "insert into Bom(BomName,BomVersion,menuID,storeID,comments,createUserID,createDateTime,userName,menuName) values(@bomname,@bomversion,@menuid,@storeid,@comments,@createuserid,@createDateTime,@userName,@menuName)";
            //保存数据到主表Bom
            sqlh.NonQuery(sql, li, CommandType.Text);
            //捕获刚才插入数据行的主键
            string sql2 = "select @@identity as BomID";
            // @@identity gives the last identity value produced in the current session, so this
            // read relies on the helper running it in the same session as the insert above.
            dr = sqlh.RQuery(sql2, null,CommandType.Text);
            if (dr.Read())
            {
             // The identity comes back as a numeric value and is converted to int, and a NULL
             // result here would make the conversion throw.
             BomId= Convert.ToInt32 (dr["BomID"]);   
            }
            dr.Close();
            //准备插入详细表BomDetail内容
            List<SqlParameter> li1 = new List<SqlParameter>();
            li1.Add(new SqlParameter("@bomid2",SqlDbType.Int ));
            li1[0].Value = BomId;
            li1.Add(new SqlParameter("@productid",SqlDbType.VarChar ,30));
            li1[1].Value = c.ProductId ;
            li1.Add(new SqlParameter("@unit",SqlDbType.VarChar ,30));
            li1[2].Value = c.Unit ;
            li1.Add(new SqlParameter("@qty",SqlDbType.Int ));
            li1[3].Value = c.Qty ;
            // Only one detail row is written per call, built from the single ProductId, Unit and
            // Qty on c.
            sql1 = "insert into BomDetail(BomID,productID,unit,Qty) values(@bomid2,@productid,@unit,@qty)";
             sqlh.NonQuery(sql1, li1, CommandType.Text);
        }
        /// <summary>
        /// 老方法
        /// </summary>
        /// <param name="bomid"></param>
        public void DBBomDelete(string bomid)
        {
            // A non-numeric bomid throws before any delete runs, while a null one becomes 0
            // through Convert.ToInt32.
            List<SqlParameter> li = new List<SqlParameter>();
            li.Add(new SqlParameter("@bomid",SqlDbType.Int));
            li[0].Value = Convert.ToInt32(bomid);
            sql = "delete from Bom where BomID=@bomid";
            //删除主表Bom
            sqlh.NonQuery(sql, li, CommandType.Text);
            //准备删除BomDetail详细表
            List<SqlParameter> li2 = new List<SqlParameter>();
            li2.Add(new SqlParameter("@detailBomid",SqlDbType.Int ));
            li2[0].Value = Convert.ToInt32 (bomid);
            // Detail rows are removed after the header, by the same id, in a separate statement.
            sql1 = "delete from BomDetail where BomID=@detailBomid";
            sqlh.NonQuery(sql1, li2, CommandType.Text);
           
        }
         /// <summary>
         /// 判断数据库中所有的菜名，有输入框进来的菜名也在其中，
         /// </summary>
         /// <param name="insertedMenuName"></param>
         /// <returns></returns>
        public bool DBBomMenuQuery(string insertedMenuName)
        {
            bool flag = false;
            // Reads the whole Menus table and compares in C#, so the match is exact and
            // case-sensitive, and the loop stops at the first equal msName.
            sql = "select * from Menus";
            dr = sqlh.RQuery(sql, null, CommandType.Text);
            while (dr.Read())
            {
                // A NULL msName reads as an empty string, so an empty input matches it, while a
                // null input never matches anything.
                if (insertedMenuName == dr["msName"].ToString())
                {
                    flag = true;
                    break;
                }
            }
            dr.Close();
            return flag;
        }
        /// <summary>
        /// 这行输入进来的菜名在Menus表中msName所对应的菜号msId
        /// </summary>
        /// <param name="insertedMenuName"></param>
        /// <returns></returns>
        public int DBMenuMsIdQuery(string insertedMenuName)
        {
            // -1 is returned when no msName equals the input, and if names repeat, the first row
            // read wins.
            int msId=-1;
            sql = "select * from Menus";
            dr = sqlh.RQuery(sql, null, CommandType.Text);
            while (dr.Read())
            {
                if (insertedMenuName == dr["msName"].ToString())
                {
                    msId = Convert.ToInt32(dr["msId"]);
                    break;
                }
            }
            dr.Close();
           return msId;
        }
        /// <summary>
        /// 输入菜号，可以查出其所用的bomId、productId和Qty
        /// </summary>
        /// <param name="msId"></param>
        /// <returns></returns>
        public List<CBomStandard> DBBomQtyQuery(int msId)
        {
            // Returns one entry per detail row of every Bom whose menuID equals msId. Only BomID,
            // ProductId and Qty are filled, and a NULL Qty makes Convert.ToInt32 throw.
            List<CBomStandard> li = new List<CBomStandard>();

            List<SqlParameter> li1 = new List<SqlParameter>();
            li1.Add(new SqlParameter("@p",SqlDbType.Int ));
            li1[0].Value = msId ;
            sql = "select b.BomID as bid,b.productID,b.Qty from Bom as a,BomDetail as b where a.menuID=@p and b.BomID=a.BomID";
            dr = sqlh.RQuery(sql, li1, CommandType.Text);
            while (dr.Read())
            {
                CBomStandard bs = new CBomStandard();
                // Here bid is the alias of b.BomID, the detail side of the join.
                bs.BomID = Convert.ToInt32 (dr["bid"]);
                bs.ProductId = dr["productID"].ToString();
                bs.Qty = Convert.ToInt32 (dr["Qty"]);
                li.Add(bs);
            }
            dr.Close();
            return li;
        }
        /// <summary>
        /// 后台输入菜名关键字 
        /// </summary>
        /// <param name="s0"></param>
        /// <param name="s1"></param>
        /// <param name="s2"></param>
        /// <returns></returns>
        public List<CBom> DBMenuNameLike(string s0, string s1, string s2)
        {
            List<CBom> li = new List<CBom>();

            // Each parameter has a Size of 50, so a longer pattern is cut to 50 characters when
            // sent.
            List<SqlParameter> li1 = new List<SqlParameter>();
            li1.Add(new SqlParameter("@s0",SqlDbType.VarChar ,50));
            li1[0].Value = s0;
            li1.Add(new SqlParameter("@s1",SqlDbType.VarChar ,50));
            li1[1].Value = s1 ;
            li1.Add(new SqlParameter("@s2",SqlDbType.VarChar ,50));
            li1[2].Value = s2 ;
            // The three patterns are ORed and passed straight to LIKE, so callers must add their
            // own wildcards; for example, s0 = "%fish%" matches any menuName containing fish. Each
            // match is returned once per detail row.
            sql = "select a.BomID as bid,a.BomName,a.BomVersion,a.menuName,a.menuID,a.storeID,a.comments,a.createUserID,a.userName,a.createDateTime,b.BomDetailID,b.productID,b.unit,b.Qty from Bom as a,BomDetail as b where a.BomID=b.BomID AND (menuName like @s0 or menuName like @s1 or menuName like @s2)";
            dr = sqlh.RQuery(sql, li1, CommandType.Text);
            while (dr.Read())
            {
                CBom cb = new CBom();
                cb.BomID = dr["bid"].ToString();
                cb.BomName = dr["BomName"].ToString();
                cb.BomVersion = dr["BomVersion"].ToString();
                cb.MenuName = dr["menuName"].ToString();
                cb.MenuId = dr["menuID"].ToString();
                cb.StoreId = dr["storeID"].ToString();
                cb.Comments = dr["comments"].ToString();
                cb.CreateUserId = dr["createUserID"].ToString();
                cb.CreatDateTime = dr["createDateTime"].ToString();
                cb.BomDetailId = dr["BomDetailID"].ToString();
                cb.ProductId = dr["productID"].ToString();
                cb.userName = dr["userName"].ToString();
                cb.Unit = dr["unit"].ToString();
                cb.Qty = dr["Qty"].ToString();
                li.Add(cb);
            }
            dr.Close();
            return li;
        }

        public List<CBom> DBBomNameLike(string a0, string a1, string a2)
        {
            List<CBom> li = new List<CBom>();;
            List<SqlParameter> li1 = new List<SqlParameter>();
            li1.Add(new SqlParameter("@a0",SqlDbType.VarChar,50));
            li1[0].Value = a0 ;
            li1.Add(new SqlParameter("@a1",SqlDbType.VarChar ,50));
            li1[1].Value = a1;
            li1.Add(new SqlParameter("@a2",SqlDbType.VarChar ,50));
            li1[2].Value = a2;
            // Works like DBMenuNameLike, but the three patterns are tested against BomName.
            sql = "select a.BomID as bid,a.BomName,a.BomVersion,a.menuName,a.menuID,a.storeID,a.comments,a.createUserID,a.userName,a.createDateTime,b.BomDetailID,b.productID,b.unit,b.Qty from Bom as a,BomDetail as b where a.BomID=b.BomID AND (BomName like @a0 or BomName like @a1 or BomName like @a2)";
            dr = sqlh.RQuery(sql, li1, CommandType.Text);
            while (dr.Read())
            {
                CBom cb = new CBom();
                cb.BomID = dr["bid"].ToString();
                cb.BomName = dr["BomName"].ToString();
                cb.BomVersion = dr["BomVersion"].ToString();
                cb.MenuName = dr["menuName"].ToString();
                cb.MenuId = dr["menuID"].ToString();
                cb.StoreId = dr["storeID"].ToString();
                cb.Comments = dr["comments"].ToString();
                cb.CreateUserId = dr["createUserID"].ToString();
                cb.CreatDateTime = dr["createDateTime"].ToString();
                cb.BomDetailId = dr["BomDetailID"].ToString();
                cb.ProductId = dr["productID"].ToString();
                cb.userName = dr["userName"].ToString();
                cb.Unit = dr["unit"].ToString();
                cb.Qty = dr["Qty"].ToString();
                li.Add(cb);
            }
            dr.Close();
            return li;
        }
        /// <summary>
        /// 查询菜名和配方名都有的配方
        /// </summary>
        /// <param name="s0"></param>
        /// <param name="s1"></param>
        /// <param name="s2"></param>
        /// <param name="a0"></param>
        /// <param name="a1"></param>
        /// <param name="a2"></param>
        /// <returns></returns>
        public List<CBom> DB_BM_NameLike(string s0, string s1, string s2,string a0, string a1, string a2)
        {
            List<CBom> li = new List<CBom>();
            List<SqlParameter> li1 = new List<SqlParameter>();
            li1.Add(new SqlParameter("@s0",SqlDbType.VarChar ,50));
            li1[0].Value = s0;
            li1.Add(new SqlParameter("@s1",SqlDbType.VarChar ,50));
            li1[1].Value = s1 ;
            li1.Add(new SqlParameter("@s2",SqlDbType.VarChar ,50));
            li1[2].Value = s2 ;
            li1.Add(new SqlParameter("@a0",SqlDbType.VarChar ,50));
            li1[3].Value = a0 ;
            li1.Add(new SqlParameter("@a1", SqlDbType.VarChar, 50));
            li1[4].Value = a1 ;
            li1.Add(new SqlParameter("@a2",SqlDbType.VarChar ,50));
            li1[5].Value = a2 ;
            // Both groups must match: a row is kept only if menuName matches one of s0 to s2 and
            // BomName matches one of a0 to a2.
            sql = "select a.BomID as bid,a.BomName,a.BomVersion,a.menuName,a.menuID,a.storeID,a.comments,a.createUserID,a.userName,a.createDateTime,b.BomDetailID,b.productID,b.unit,b.Qty from Bom as a,BomDetail as b where a.BomID=b.BomID AND (menuName like @s0 or menuName like @s1 or menuName like @s2) AND (BomName like @a0 or BomName like @a1 or BomName like @a2)";
            dr = sqlh.RQuery(sql, li1, CommandType.Text);
            while (dr.Read())
            {
                CBom cb = new CBom();
                cb.BomID = dr["bid"].ToString();
                cb.BomName = dr["BomName"].ToString();
                cb.BomVersion = dr["BomVersion"].ToString();
                cb.MenuName = dr["menuName"].ToString();
                cb.MenuId = dr["menuID"].ToString();
                cb.StoreId = dr["storeID"].ToString();
                cb.Comments = dr["comments"].ToString();
                cb.CreateUserId = dr["createUserID"].ToString();
                cb.CreatDateTime = dr["createDateTime"].ToString();
                cb.BomDetailId = dr["BomDetailID"].ToString();
                cb.ProductId = dr["productID"].ToString();
                cb.userName = dr["userName"].ToString();
                cb.Unit = dr["unit"].ToString();
                cb.Qty = dr["Qty"].ToString();
                li.Add(cb);
            }
            dr.Close();
            return li;
        }

        public List<CBom> DBBomNamebyMenuId(int menuid)
        {
            List<CBom> li = new List<CBom>();
            List<SqlParameter> li1 = new List<SqlParameter>();
            li1.Add(new SqlParameter("@menuid",SqlDbType.Int ,50));
            li1[0].Value = menuid;
            // Returns every Bom and detail row for one menuID as string fields, with one entry per
            // detail row.
            sql = "select a.BomID as bid,a.BomName,a.BomVersion,a.menuName,a.menuID,a.storeID,a.comments,a.createUserID,a.userName,a.createDateTime,b.BomDetailID,b.productID,b.unit,b.Qty from Bom as a,BomDetail as b where a.BomID=b.BomID AND a.menuID=@menuid";
            dr = sqlh.RQuery(sql, li1, CommandType.Text);
            while (dr.Read())
            {
                CBom cb = new CBom();
                cb.BomID = dr["bid"].ToString();
                cb.BomName = dr["BomName"].ToString();
                cb.BomVersion = dr["BomVersion"].ToString();
                cb.MenuName = dr["menuName"].ToString();
                cb.MenuId = dr["menuID"].ToString();
                cb.StoreId = dr["storeID"].ToString();
                cb.Comments = dr["comments"].ToString();
                cb.CreateUserId = dr["createUserID"].ToString();
                cb.CreatDateTime = dr["createDateTime"].ToString();
                cb.BomDetailId = dr["BomDetailID"].ToString();
                cb.ProductId = dr["productID"].ToString();
                cb.userName = dr["userName"].ToString();
                cb.Unit = dr["unit"].ToString();
                cb.Qty = dr["Qty"].ToString();
                li.Add(cb);
            }
            dr.Close();
            return li;
        }
    }
}
