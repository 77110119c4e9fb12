/*
 * Stores named price options for dishes in tkf_KC_MenusAttr, where each row ties an Id, a MenuId,
 * a Name and a Price, and maps those rows to CMenusAttr objects. Lookups go by dish (MenuId) or by
 * row Id. Inserts go one at a time or as a batch inside a helper transaction. GetStringList
 * gathers the distinct option names across all dishes. All statements run through one SqlHelpers
 * instance that is disposed with this object, and each call overwrites the sql and dr fields.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using CashRegister.Common;
using System.Data;

namespace DA
{
    /// <summary>
    /// 菜品属性
    /// </summary>
    public class DBMenusAttr : IDisposable
    {
        string sql;
        SqlHelpers sqlh;
        DataSet ds;
        SqlDataReader dr;

        public DBMenusAttr()
        {
            sqlh = new SqlHelpers();
        }
        public DBMenusAttr(SqlHelpers helper)
        {
            this.sqlh = helper;
        }

        public void Dispose()
        {
            sqlh.Dispose();
        }

        /// <summary>
        /// 根据菜品ID查询菜品属性
        /// </summary>
        /// <param name="menuId"></param>
        /// <returns></returns>
        public List<CMenusAttr> DBMenusAttrQuery(int menuId)
        {
            List<CMenusAttr> ls = new List<CMenusAttr>();
            sql = "select * from tkf_KC_MenusAttr where MenuId='" + menuId.ToString() + "'";
            dr = sqlh.RQuery(sql, null, System.Data.CommandType.Text);
            while (dr.Read())
            {
                CMenusAttr md = new CMenusAttr();
                md.Id = Convert.ToInt32(dr["Id"]);
                // MenuId is taken from the argument rather than the row, since the WHERE clause
                // already fixes it.
                md.MenuId = menuId;
                md.Name = dr["Name"].ToString();
                md.Price = Convert.ToDecimal(dr["Price"]);

                ls.Add(md);
            }
            dr.Close();
            return ls;
        }

        public CMenusAttr GetAttrById(int id)
        {
            sql = "select * from tkf_KC_MenusAttr where id=" + id.ToString();
            dr = sqlh.RQuery(sql, null, System.Data.CommandType.Text);
            // When no row has this id, Read returns false and the column reads below throw
            // InvalidOperationException; with a match, only the first row is used.
            dr.Read();

            CMenusAttr md = new CMenusAttr();
            md.Id = Convert.ToInt32(dr["Id"]);
            md.MenuId = Convert.ToInt32(dr["MenuId"]);
            md.Name = dr["Name"].ToString();
            md.Price = Convert.ToDecimal(dr["Price"]);

            dr.Close();
            return md;
        }

        /// <summary>
        /// 插入菜品属性
        /// </summary>
        /// <param name="cma"></param>
        public int Insert(CMenusAttr cma)
        {
            List<SqlParameter> ls = new List<SqlParameter>();
            ls.Add(new SqlParameter("@MenuId", System.Data.SqlDbType.Int));
            ls[0].Value = cma.MenuId;
            ls.Add(new SqlParameter("@Name", System.Data.SqlDbType.VarChar, 20));
            ls[1].Value = cma.Name;
            ls.Add(new SqlParameter("@Price", System.Data.SqlDbType.Decimal));
            ls[2].Value = cma.Price;


            // The trailing select SCOPE_IDENTITY() makes the batch yield the identity value created by
            // this insert, and the method returns it through ExcuteInsert.
            sql = "insert into tkf_KC_MenusAttr values(@MenuId,@Name,@Price); select SCOPE_IDENTITY()";
            return sqlh.ExcuteInsert(sql, ls);
        }

        /// <summary>
        /// 修改菜品属性
        /// </summary>
        /// <param name="ma"></param>
        public int Update(CMenusAttr ma)
        {
            List<SqlParameter> ls = new List<SqlParameter>();
            ls.Add(new SqlParameter("@Id", System.Data.SqlDbType.Int));
            ls[0].Value = ma.Id;
            ls.Add(new SqlParameter("@MenuId", System.Data.SqlDbType.Int));
            ls[1].Value = ma.MenuId;
            ls.Add(new SqlParameter("@Name", System.Data.SqlDbType.VarChar, 20));
            ls[2].Value = ma.Name;
            ls.Add(new SqlParameter("@Price", System.Data.SqlDbType.Decimal));
            ls[3].Value = ma.Price;

            sql = "update tkf_KC_MenusAttr set MenuId=@MenuId,Name=@Name,Price=@price where Id=@Id";
            sqlh.NonQuery(sql, ls, System.Data.CommandType.Text);
            // Returns the constant 1 whatever number of rows matched Id.
            return 1;
        }

        /// <summary>
        /// Inserts each attribute in list order inside one helper transaction. It returns 1 after
        /// the commit, or 0 if any step throws, in which case the commit is skipped. An empty list
        /// still begins and commits a transaction and returns 1.
        /// </summary>
        public int AddList(List<CMenusAttr> attrs)
        {
            try
            {
                sqlh.BeginTransaction();
                for (int i = 0; i < attrs.Count; i++)
                {
                    CMenusAttr csa = attrs[i];

                    List<SqlParameter> ls = new List<SqlParameter>();
                    // Parameter names carry the list index, so the third item (i = 2) uses
                    // @MenuId2, @Name2 and @Price2.
                    string column1 = "@MenuId" + i.ToString();
                    ls.Add(new SqlParameter(column1, System.Data.SqlDbType.Int));
                    ls[0].Value = csa.MenuId;
                    string column2 = "@Name" + i.ToString();
                    ls.Add(new SqlParameter(column2, System.Data.SqlDbType.VarChar, 20));
                    ls[1].Value = csa.Name;
                    string column3 = "@Price" + i.ToString();
                    ls.Add(new SqlParameter(column3, System.Data.SqlDbType.Decimal));
                    ls[2].Value = csa.Price;

                    sql = "INSERT INTO dbo.tkf_KC_MenusAttr(MenuId,Name,Price)"
                     + "VALUES (" + column1 + "," + column2 + "," + column3 + ")"
                     + ";";

                    // Each item runs as its own statement, because sql is replaced on every pass
                    // rather than appended to.
                    sqlh.ExcuteInsert(sql, ls);

                }
                sqlh.CommitTransaction();
                return 1;

            }
            catch (Exception)
            {
                return 0;
            }
        }

        /// <summary>
        /// 获取属性名称的列表
        /// </summary>
        /// <returns></returns>
        public List<string> GetStringList()
        {
            List<string> s = new List<string>();
            // DISTINCT collapses names repeated across dishes, so a name used by three dishes
            // appears once; without ORDER BY, the order is up to the server.
            sql = "SELECT DISTINCT Name FROM tkf_KC_MenusAttr";

            dr = sqlh.RQuery(sql, null, System.Data.CommandType.Text);
            while (dr.Read())
            {
                s.Add(dr["Name"].ToString());
            }

            dr.Close();
            return s;

        }

    }
}
