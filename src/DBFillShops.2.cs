/*
 * Maps the FillShops table to CFillShops objects and back. The three read methods run a select
 * through the shared SqlHelpers instance, copy each reader row into a new CFillShops and return
 * the list. The delete, insert and update methods instead build a typed SqlParameter list and hand
 * it to NonQuery. The sql and dr fields are overwritten by every method, so calls on one instance
 * should not overlap. Dispose passes through to the SqlHelpers, whether it was created here or
 * supplied by the caller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common;
using System.Data.SqlClient;
using System.Data;

namespace DA
{
    public class DBFillShops : IDisposable
    {
        /// <summary>
        /// Holds the command text of the current call; each method sets it before use, so nothing
        /// carries over between calls.
        /// </summary>
        private string sql;
        private SqlHelpers sqlh;
        /// <summary>
        /// Reader from the latest query, shared by all three read methods; a new query on this
        /// instance replaces it.
        /// </summary>
        private SqlDataReader dr;

        //声明数据库访问帮助类对象，默认通过配置文件来访问数据库
        public DBFillShops()
        {
            sqlh = new SqlHelpers();
        }
        /// <summary>
        /// Lets several data classes share one helper, but Dispose below disposes it as well, so it
        /// goes away with this object.
        /// </summary>
        public DBFillShops(SqlHelpers sh)
        {
            this.sqlh = sh;
        }
        //实现接口
        public void Dispose()
        {
            sqlh.Dispose();
        }

        //门店资料查询
        public List<CFillShops> DBFillShopsQuery()
        {
            List<CFillShops> list = new List<CFillShops>();
            // Selects every column; rows are read back by column name, so column order does not
            // matter, but each named column must exist.
            sql = "select * from FillShops";
            dr = sqlh.RQuery(sql, null, CommandType.Text);
            while (dr.Read())
            {
                CFillShops fs = new CFillShops();
                // Convert.ToInt32 throws if fsId is DBNull, while the string columns below turn
                // DBNull into an empty string through ToString.
                fs.CfsId1 = System.Convert.ToInt32(dr["fsId"]);
                fs.CfsName1 = dr["fsName"].ToString();
                fs.FsSpell = dr["fsSpell"].ToString();
                fs.CfsLinkman1 = dr["fsLinkman"].ToString();
                fs.CfsLinkphone1 = dr["fsLinkphone"].ToString();
                fs.CfsAddress1 = dr["fsAddress"].ToString();
                fs.CfsRemark1 = dr["fsRemark"].ToString();
                list.Add(fs);

            }
            // Closed once every row has been copied, so callers get a finished in-memory list and
            // never touch the reader.
            dr.Close();
            return list;
        }
        //按拼音查询门店资料
        public List<CFillShops> DBFillShopsSpell(string spell)
        {
            List<CFillShops> list = new List<CFillShops>();
            List<SqlParameter> para = new List<SqlParameter>();
            // Size 30 matches the @fsSpell parameter used by insert and update.
            para.Add(new SqlParameter("@spell", SqlDbType.VarChar, 30));
            para[0].Value = spell;
            // Prefix match: spell "ab" becomes the pattern "ab%", which matches "abc" but not
            // "cab"; a % or _ typed into spell also acts as a wildcard.
            sql = "select * from FillShops where fsSpell like @spell+'%'";
            dr = sqlh.RQuery(sql, para, CommandType.Text);
            while (dr.Read())
            {
                CFillShops fs = new CFillShops();
                fs.CfsId1 = System.Convert.ToInt32(dr["fsId"]);
                fs.CfsName1 = dr["fsName"].ToString();
                fs.FsSpell = dr["fsSpell"].ToString();
                fs.CfsLinkman1 = dr["fsLinkman"].ToString();
                fs.CfsLinkphone1 = dr["fsLinkphone"].ToString();
                fs.CfsAddress1 = dr["fsAddress"].ToString();
                fs.CfsRemark1 = dr["fsRemark"].ToString();
                list.Add(fs);

            }
            dr.Close();
            return list;
        }
        //按联系人查询门店
        public List<CFillShops> DBFillShopXX(string lName)
        {
            List<CFillShops> list = new List<CFillShops>();
            List<SqlParameter> para = new List<SqlParameter>();
            para.Add(new SqlParameter("@lName", SqlDbType.VarChar, 20));
            para[0].Value = lName;
            // Exact match on the contact name, so the list can hold zero, one or several shops.
            sql = "select * from FillShops where fsLinkman=@lName";
            dr = sqlh.RQuery(sql, para, CommandType.Text);
            while (dr.Read())
            {
                CFillShops fs = new CFillShops();
                fs.CfsId1 = System.Convert.ToInt32(dr["fsId"]);
                fs.CfsName1 = dr["fsName"].ToString();
                fs.FsSpell = dr["fsSpell"].ToString();
                fs.CfsLinkman1 = dr["fsLinkman"].ToString();
                fs.CfsLinkphone1 = dr["fsLinkphone"].ToString();
                fs.CfsAddress1 = dr["fsAddress"].ToString();
                fs.CfsRemark1 = dr["fsRemark"].ToString();
                list.Add(fs);

            }
            dr.Close();
            return list;
        }
        //根据门店编号进行删除
        public void DBFillShopIdDelete(int fsId)
        {
            List<SqlParameter> para = new List<SqlParameter>();
            para.Add(new SqlParameter("@fsId", SqlDbType.Int));
            para[0].Value = fsId;
            // An id with no matching row affects no rows; the statement itself does not fail.
            sql = "delete from FillShops where fsId=@fsId";
            sqlh.NonQuery(sql, para, CommandType.Text);
        }
        //插入门店资料
        public void DBFillShopsInsert(CFillShops fs)
        {
            List<SqlParameter> para = new List<SqlParameter>();
            para.Add(new SqlParameter("@fsName", SqlDbType.VarChar, 40));
            para[0].Value = fs.CfsName1;
            para.Add(new SqlParameter("@fsSpell", SqlDbType.VarChar, 30));
            para[1].Value = fs.FsSpell;
            para.Add(new SqlParameter("@fsLinkman", SqlDbType.VarChar, 10));
            para[2].Value = fs.CfsLinkman1;
            para.Add(new SqlParameter("@fsLinkphone", SqlDbType.VarChar, 30));
            para[3].Value = fs.CfsLinkphone1;
            para.Add(new SqlParameter("@fsAddress", SqlDbType.VarChar, 50));
            para[4].Value = fs.CfsAddress1;
            para.Add(new SqlParameter("@fsRemark", SqlDbType.VarChar, 50));
            para[5].Value = fs.CfsRemark1;
            // No column list, so the six values must line up in order with the table's columns
            // other than fsId, which the database supplies.
            sql = "insert into FillShops values(@fsName,@fsSpell,@fsLinkman,@fsLinkphone,@fsAddress,@fsRemark)";
            sqlh.NonQuery(sql, para, CommandType.Text);

        }
        //更新门店资料
        public void DBFillShopsUpdate(CFillShops fs)
        {
            List<SqlParameter> para = new List<SqlParameter>();
            para.Add(new SqlParameter("@fsName", SqlDbType.VarChar,40));
            para[0].Value = fs.CfsName1;
            para.Add(new SqlParameter("@fsSpell", SqlDbType.VarChar,30));
            para[1].Value = fs.FsSpell;
            para.Add(new SqlParameter("@fsLinkman", SqlDbType.VarChar,10));
            para[2].Value = fs.CfsLinkman1;
            para.Add(new SqlParameter("@fsLinkphone", SqlDbType.VarChar,30));
            para[3].Value = fs.CfsLinkphone1;
            para.Add(new SqlParameter("@fsAddress", SqlDbType.VarChar,50));
            para[4].Value = fs.CfsAddress1;
            para.Add(new SqlParameter("@fsRemark", SqlDbType.VarChar,50));
            para[5].Value = fs.CfsRemark1;
            // @fsId is added last, at index 6, and only picks the row; the other six parameters
            // overwrite every editable column, so the CFillShops passed in must be fully filled.
            para.Add(new SqlParameter("@fsId", SqlDbType.Int));
            para[6].Value = fs.CfsId1;
            sql = "update FillShops set fsName=@fsName,fsSpell=@fsSpell,fsLinkman=@fsLinkman,fsLinkphone=@fsLinkphone,fsAddress=@fsAddress,fsRemark=@fsRemark where fsId=@fsId";
            sqlh.NonQuery(sql, para, CommandType.Text);
        }
    }
}
