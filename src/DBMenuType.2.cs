/*
 * Maintains menu categories in the MenuType table through a SqlHelpers instance: it lists them,
 * looks up a name by id, inserts, renames and deletes them, and counts the Menus rows that still
 * use a category. Readers come from RQuery and are closed after their loop. The sql and dr fields
 * are reused by each call, so one instance serves one call at a time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.SqlClient;
using Common;
using System.Data;

namespace DA
{
    public class DBMenuType : IDisposable
    {
        private string sql;
        private SqlHelpers sqlh;
        private SqlDataReader dr;
        public DBMenuType()
        {
            sqlh = new SqlHelpers();
        }
        public DBMenuType(SqlHelpers sh)
        {
            this.sqlh = sh;
        }

        public void Dispose()
        {
            sqlh.Dispose();
        }
        /// <summary>
        /// 查询菜单类别节点
        /// </summary>
        /// <returns>返回集合</returns>
        public List<CMenuType> DBMenuTypeQuery()
        {
            List<CMenuType> cmt = new List<CMenuType>();
            sql = "select * from MenuType";
            // Passes null parameters; each row needs a non-null mtId because Convert.ToInt32
            // throws on DBNull, while a null mtName becomes an empty string.
            dr = sqlh.RQuery(sql, null, CommandType.Text);
            while (dr.Read())
            {
                CMenuType m = new CMenuType();
                m.MtId = Convert.ToInt32(dr["mtId"]);
                m.MtName = dr["mtName"].ToString();
                cmt.Add(m);
            }
            dr.Close();
            return cmt;
        }

        /// <summary>
        /// 通过id查询mtName
        /// </summary>
        /// <param name="mtId">Id</param>
        /// <returns>mtName</returns>
        public string DBMenuTypeIDQuery(int mtId)
        {
            // Stays empty when no row has this id, so an empty result means either an unknown id
            // or an empty name.
            string str = "";
            List<SqlParameter> ps = new List<SqlParameter>();
            ps.Add(new SqlParameter("@mtId", SqlDbType.Int));
            ps[0].Value = mtId;
            sql = "select mtName from MenuType where mtId=@mtId";
            dr = sqlh.RQuery(sql, ps, CommandType.Text);
            if (dr.Read())
            {
                str = dr["mtName"].ToString();
            }
            dr.Close();
            return str;
        }
        /// <summary>
        /// 菜单类型添加
        /// </summary>
        /// <param name="mtName">传递类型名</param>
        public void DBMenuTypeInsert(string mtName)
        {
            List<SqlParameter> ps = new List<SqlParameter>();
            ps.Add(new SqlParameter("@mtName", SqlDbType.VarChar, 10));
            ps[0].Value = mtName;
            // Without a column list, the single value must match MenuType's insertable columns.
            sql = "insert into MenuType values(@mtName)";
            sqlh.ExcuteInsertUpdateDelete(sql, ps);
        }
        /// <summary>
        /// 菜单类型编辑
        /// </summary>
        /// <param name="mt">传递菜单类型参数</param>
        public void DBMenuTypeUpdate(CMenuType mt)
        {
            List<SqlParameter> ps = new List<SqlParameter>();
            ps.Add(new SqlParameter("@mtId", SqlDbType.Int));
            ps[0].Value = mt.MtId;
            ps.Add(new SqlParameter("@mtName", SqlDbType.VarChar, 10));
            ps[1].Value = mt.MtName;
            sql = "update MenuType set mtName=@mtName where mtId=@mtId";
            sqlh.ExcuteInsertUpdateDelete(sql, ps);
        }
        /// <summary>
        /// 菜单类型删除
        /// </summary>
        /// <param name="mtId">传递菜单类型参数</param>
        public void DBMenuTypeDelete(int mtId)
        {
            List<SqlParameter> ps = new List<SqlParameter>();
            ps.Add(new SqlParameter("@mtId", SqlDbType.Int));
            ps[0].Value = mtId;
            // This statement does not look at Menus; DBMenusTypeDeleteCheck counts the menus that
            // still carry this mtId.
            sql = "delete from MenuType where mtId=@mtId";
            sqlh.ExcuteInsertUpdateDelete(sql, ps);
        }

        /// <summary>
        /// 菜单类型删除查询
        /// </summary>
        /// <param name="mtId">传递类型Id</param>
        /// <returns>返回查询的影响行数</returns>
        public int DBMenusTypeDeleteCheck(int mtId)
        {
            List<SqlParameter> ps = new List<SqlParameter>();
            ps.Add(new SqlParameter("@mtId", SqlDbType.Int));
            ps[0].Value = mtId;
            // Runs a count through ExcuteInsert and returns what that helper yields for the
            // scalar; a nonzero value means menus still reference the category.
            sql = "select count(*) from Menus where mtId=@mtId";
            return sqlh.ExcuteInsert(sql, ps);
        }
    }
}
