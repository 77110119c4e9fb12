/*
 * Reads and writes rows of the MenusAttr table as CMenusAttr objects (Id, MenuId, Name, Price)
 * through one SqlHelpers instance, either created here or handed in by the caller. Query methods
 * walk a SqlDataReader row by row, copy each column into a new object and close the reader before
 * returning. Write methods build typed SqlParameter lists and pass them with the SQL to the
 * helper. The sql and dr fields are reused by every call instead of being held per call.
 */
using System;
using System.Collections.Generic;
using Common;
using System.Data.SqlClient;
using System.Data;

namespace DA
{
   public class DBMenusAttr:IDisposable
    {
        string sql;
        SqlHelpers sqlh;
        DataSet ds;
        SqlDataReader dr; 

        public DBMenusAttr()
        {
            sqlh = new SqlHelpers();
        }

        /// <summary>
        /// The given helper is disposed by Dispose as well, just like one this class creates.
        /// </summary>
        public DBMenusAttr(SqlHelpers helper)
        {
            sqlh = helper;
        }

        public void Dispose()
        {
            sqlh.Dispose();
        }
        #region  通过MenuId查询MenusAttr表数据
        public List<CMenusAttr> DBMenusAttrQuery(int menuId)
        {
            List<CMenusAttr> menuattrs = new List<CMenusAttr>();

            // MenuId is compared as quoted text. A menu with no attribute rows gives an empty
            // list.
            sql = "select * from MenusAttr where MenuId='" + menuId + "'";
            dr = sqlh.RQuery(sql, null, CommandType.Text);
            while (dr.Read())
            {
                CMenusAttr ma = new CMenusAttr();
                ma.Id  = Convert.ToInt32(dr["Id"]);
                ma.MenuId=menuId;
                ma.Name=dr["Name"].ToString();
                ma.Price=Convert.ToDecimal(dr["Price"]);
                menuattrs.Add(ma);
            }
            dr.Close();
            return menuattrs;
        }
        #endregion

        #region 通过Id查询菜式属性
       public  CMenusAttr GetAttrById(int id)
        {
            sql = "select * from MenusAttr where id=" + id;
            dr = sqlh.RQuery(sql, null, CommandType.Text);
            // Only the first row read is mapped, since Id identifies a single attribute.
            dr.Read();
            CMenusAttr ma = new CMenusAttr();
            ma.Id=Convert.ToInt32(dr["Id"]);
            ma.MenuId = Convert.ToInt32(dr["MenuId"]);
            ma.Name=dr["Name"].ToString();
            ma.Price=Convert.ToDecimal(dr["Price"]);

            dr.Close();
            return ma;
        }
        #endregion
        
        #region  添加菜式属性
       public int Insert(CMenusAttr cma)
        {
            //创建参数集合
            List<SqlParameter> parms = new List<SqlParameter>();
            //添加参数（包括参数名称，类型，长度）
            parms.Add(new SqlParameter("@MenuId", SqlDbType.Int));
            // Parameters are filled by list index, so the index must follow the order in which
            // they were added.
            parms[0].Value = cma.MenuId;
            parms.Add(new SqlParameter("@Name", SqlDbType.VarChar, 20));
            parms[1].Value = cma.Name;
            parms.Add(new SqlParameter("@Price", SqlDbType.Decimal));
            parms[2].Value = cma.Price;

            // The insert gives no column list, so values go to the table's columns in order after
            // the identity column. The trailing select SCOPE_IDENTITY() makes the batch yield the
            // Id generated by this insert, which ExcuteInsert's result carries back.
            sql = "insert into MenusAttr values(@MenuId,@Name,@Price); select SCOPE_IDENTITY()";
            return sqlh.ExcuteInsert(sql, parms);
        }
        #endregion

        #region 修改菜式属性
        public int Update(CMenusAttr ma)
        {
            //创建参数集合
            List<SqlParameter> parms = new List<SqlParameter>();
            //添加参数（包括参数名称，类型，长度）
            parms.Add(new SqlParameter("@Id", SqlDbType.Int));
            parms[0].Value = ma.Id;
            parms.Add(new SqlParameter("@MenuId",SqlDbType.Int));
            parms[1].Value= ma.MenuId;
            parms.Add(new SqlParameter("@Name", SqlDbType.VarChar, 20));
            parms[2].Value = ma.Name;
            parms.Add(new SqlParameter("@Price", SqlDbType.Decimal));
            parms[3].Value = ma.Price;

            sql = "update MenusAttr set MenuId=@MenuId,Name=@Name,Price=@price where Id=@Id";
            sqlh.NonQuery(sql, parms, CommandType.Text);
            // Returns 1 whatever number of rows the update changed, including zero.
            return 1;
        }
        #endregion

        #region 批量添加方法
        public int AddList(List<CMenusAttr> attrs)
        {
            try
            {
                sql = "";
                // Every insert runs between BeginTransaction and CommitTransaction. If any insert
                // throws, the catch returns 0 and the commit is never reached. An empty list
                // commits nothing and returns 1.
                sqlh.BeginTransaction();
                string param1;
                string param2;
                string param3;
                for (int i = 0; i < attrs.Count; i++)
                {
                    CMenusAttr cma = attrs[i];
                    List<SqlParameter> parms = new List<SqlParameter>();
                    //添加参数（包括参数名称，类型，长度）
                    param1 = "@MenuId" + i;
                    parms.Add(new SqlParameter(param1, SqlDbType.Int));
                    parms[0].Value = cma.MenuId;
                    param2 = "@Name" + i;
                    parms.Add(new SqlParameter(param2, SqlDbType.VarChar, 20));
                    parms[1].Value = cma.Name;
                    param3 = "@Price" + i;
                    parms.Add(new SqlParameter(param3, SqlDbType.Decimal));
                    parms[2].Value = cma.Price;

                    sql = "INSERT INTO dbo.MenusAttr(MenuId,Name,Price)" + "VALUES (" + param1 + "," + param2 + "," + param3 + ");";

                    sqlh.ExcuteInsert(sql, parms);
                }
                sqlh.CommitTransaction();
                return 1;
            }
            catch(Exception)
            {
                return 0;
            }
        }
        #endregion

        #region 查询属性名列表
        public List<string> GetStringList()
        {
            List<string> ls = new List<string>();
            // DISTINCT returns each attribute name once, even when several menus use it.
            sql = "SELECT DISTINCT Name FROM MENUSATTR";
            dr = sqlh.RQuery(sql, null, CommandType.Text);
            while (dr.Read())
            {
                ls.Add(dr["Name"].ToString());
            }
            dr.Close();
            return ls;
        }
        #endregion
    }
}
