/*
 * Manages dish categories in tkf_KC_MenuType, mapping mtId and mtName to ProductClass. Listing and
 * inserting are scoped to the current PageBase.baseTokenId and baseMachineId, while lookup, update
 * and delete address a row by mtId alone. DBMenusTypeDeleteCheck counts the dishes in tkf_KC_Menus
 * that still use a category, and DBMenuTypeDelete performs no such check itself.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using CashRegister.Common;
using System.Data;
using CashRegister.Common.Product;

namespace DA
{
    /// <summary>
    /// 菜品类型
    /// </summary>
    public class DBMenuType : IDisposable
    {
        string sql;
        SqlHelpers sqlh;
        SqlDataReader dr;

        public DBMenuType()
        {
            sqlh = new SqlHelpers();
        }

        public DBMenuType(SqlHelpers sh)
        {
            sqlh = sh;
        }

        public void Dispose()
        {
            sqlh.Dispose();
        }

        /// <summary>
        /// 查询菜品类型.
        /// </summary>
        /// <returns></returns>
        public List<ProductClass> DBMenuTypeQuery()
        {
            List<ProductClass> ls = new List<ProductClass>();
            // Only categories of the current token and machine are listed, in no guaranteed order.
            sql = "select * from tkf_KC_MenuType where tokenid=" + PageBase.baseTokenId.ToString()
                + " and MachineId=" + PageBase.baseMachineId.ToString();
            dr = sqlh.RQuery(sql, null, System.Data.CommandType.Text);
            while (dr.Read())
            {
                ProductClass pc = new ProductClass();
                pc.ClassId = Convert.ToInt32(dr["mtId"]);
                pc.ClassTitle = dr["mtName"].ToString();
                ls.Add(pc);
            }
            dr.Close();
            return ls;
        }

        public string DBMenuTypeIDQuery(int mtId)
        {
            string s = "";
            List<SqlParameter> ls = new List<SqlParameter>();
            ls.Add(new SqlParameter("@mtId", System.Data.SqlDbType.Int));
            ls[0].Value = mtId;

            sql = "select mtName from tkf_KC_MenuType where mtId=@mtId";

            dr = sqlh.RQuery(sql, ls, System.Data.CommandType.Text);
            // If no row matches, the method returns the empty string it started with; otherwise
            // only the first row is read.
            if (dr.Read())
            {
                s = dr["mtName"].ToString();
            }
            dr.Close();
            return s;
        }

        /// <summary>
        /// 插入菜品类型
        /// </summary>
        /// <param name="mtName"></param>
        public void DBMenuTypeInsert(string mtName)
        {
            List<SqlParameter> ls = new List<SqlParameter>();
            // mtName is sent as VarChar(10), the same size used in DBMenuTypeUpdate.
            ls.Add(new SqlParameter("@mtName", System.Data.SqlDbType.VarChar, 10));
            ls[0].Value = mtName;

            // TokenId and MachineId come from PageBase, so DBMenuTypeQuery lists a category
            // inserted here only while those values stay the same.
            ls.Add(new SqlParameter("@TokenId", System.Data.SqlDbType.Int));
            ls[1].Value = PageBase.baseTokenId;

            ls.Add(new SqlParameter("@MachineId", System.Data.SqlDbType.Int));
            ls[2].Value = PageBase.baseMachineId;

            sql = "insert into tkf_KC_MenuType(TokenId,MachineId,mtName) values(@TokenId,@MachineId,@mtName)";
            sqlh.ExcuteInsertUpdateDelete(sql, ls);
        }

        /// <summary>
        /// 修改菜品类型
        /// </summary>
        /// <param name="mt"></param>
        public void DBMenuTypeUpdate(ProductClass mt)
        {
            List<SqlParameter> ls = new List<SqlParameter>();
            ls.Add(new SqlParameter("@mtId", System.Data.SqlDbType.Int));
            ls[0].Value = mt.ClassId;
            ls.Add(new SqlParameter("@mtName", System.Data.SqlDbType.VarChar, 10));
            ls[1].Value = mt.ClassTitle;

            // Only the name changes, and the row's TokenId and MachineId keep their values.
            sql = "update tkf_KC_MenuType set mtName=@mtName where mtId=@mtId";
            sqlh.ExcuteInsertUpdateDelete(sql, ls);
        }

        /// <summary>
        /// 删除菜品类型
        /// </summary>
        /// <param name="mtId"></param>
        public void DBMenuTypeDelete(int mtId)
        {
            List<SqlParameter> ls = new List<SqlParameter>();
            ls.Add(new SqlParameter("@mtId", System.Data.SqlDbType.Int));
            ls[0].Value = mtId;

            // Removes the category row only; dishes in tkf_KC_Menus with this mtId are not touched
            // here.
            sql = "delete from tkf_KC_MenuType where mtId=@mtId";
            sqlh.ExcuteInsertUpdateDelete(sql, ls);
        }

        public int DBMenusTypeDeleteCheck(int mtId)
        {
            List<SqlParameter> ls = new List<SqlParameter>();
            ls.Add(new SqlParameter("@mtId", System.Data.SqlDbType.Int));
            ls[0].Value = mtId;

            // count(*) yields one value, for example 0 when no dish uses the category and 3 when
            // three do, and the method returns that value through ExcuteInsert.
            sql = "select count(*) from tkf_KC_Menus where mtId=@mtId";
            return sqlh.ExcuteInsert(sql, ls);
        }
    }
}
