/*
 * Manages product categories: it lists, adds, edits and deletes them, and counts the products in
 * one. Each method fills a parameter list by index, sets the sql field and passes both to the
 * SqlHelpers instance. That helper is created here or handed in, and Dispose disposes it.
 * DBProductTypeQU sorts by name and reads every column, while DBProductTypeQuery reads only ID and
 * name in database order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CashRegister.Common;
using System.Data;
using System.Data.SqlClient;

namespace DA
{
    public class DBProductType:IDisposable
    {
        private string sql;
        private SqlHelpers sqlh;
        DataSet ds;
        SqlDataReader dr;


        //构造器
        public DBProductType()
        {
            sqlh =  new SqlHelpers();
        }
        //构造函数重载
        public DBProductType(SqlHelpers sh)
        {
            sqlh = sh;
        }
        //销毁
        public void Dispose()
        {
            sqlh.Dispose();
        }



        /// <summary>
        /// 查询商品类别，编辑操作
        /// </summary>
        /// <returns></returns>
        public List<CProductType> DBProductTypeQU()
        {
            List<CProductType> list = new List<CProductType>();
            sql = "select * from ProductType order by ProductTypeName";
            dr = sqlh.RQuery(sql, null, CommandType.Text);

            while (dr.Read())
            {
                CProductType cp = new CProductType();
                cp.ProductTypeID1 = Convert.ToInt32(dr["ProductTypeID"]);
                cp.ProductTypeName1 = dr["ProductTypeName"].ToString();
                cp.Comments1 = dr["Comments"].ToString();
                cp.StoreID1 = Convert.ToInt32(dr["StoreID"]);
                cp.CreateUserID1 = dr["CreateUserID"].ToString();
                // StoreID and CreateDateTime are converted without a guard, so a NULL in either
                // throws during the listing.
                cp.CreateDateTime1 = Convert.ToDateTime(dr["CreateDateTime"]);
                list.Add(cp);

            }
            dr.Close();
            return list;
        }

        /// <summary>
        /// 查询所有类别
        /// </summary>
        /// <returns></returns>
        public List<CProductType> DBProductTypeQuery()
        {
            List<CProductType> list = new List<CProductType>();
            sql = "select ProductTypeID,ProductTypeName from ProductType";
            dr = sqlh.RQuery(sql, null, CommandType.Text);

            while (dr.Read())
            {
                // Only ID and name are set and the other CProductType fields keep their defaults.
                // Passing one of these objects to DBProductTypeUpdate would write those defaults
                // back.
                CProductType cp = new CProductType();
                cp.ProductTypeID1 = Convert.ToInt32(dr["ProductTypeID"]);
                cp.ProductTypeName1 = dr["ProductTypeName"].ToString();

                list.Add(cp);

            }
            dr.Close();
            return list;
        }


        /// <summary>
        /// 增加类别操作
        /// </summary>
        /// <param name="p"></param>
        public int DBProductTypeInsert(CProductType p)
        {
            List<SqlParameter> list = new List<SqlParameter>();
            list.Add(new SqlParameter("@ProductTypeName", SqlDbType.VarChar, 20));
            list[0].Value = p.ProductTypeName1;

            list.Add(new SqlParameter("@Comments", SqlDbType.VarChar, 10));
            list[1].Value = p.Comments1;

            list.Add(new SqlParameter("@StoreID", SqlDbType.Int));
            // StoreID is always stored as 0 whatever p holds, and the time is the moment of the
            // call.
            list[2].Value = 0;

            list.Add(new SqlParameter("@CreateUserID", SqlDbType.VarChar,50));
            list[3].Value = p.CreateUserID1;

            list.Add(new SqlParameter("@CreateDateTime", SqlDbType.DateTime));
            list[4].Value = DateTime.Now;

            // The INSERT gives no column list, so the five values must line up in order with the
            // table's columns that are not generated. The trailing select SCOPE_IDENTITY() makes the
            // batch's last result the new category's identity value.
            sql = "insert into ProductType values(@ProductTypeName,@Comments,@StoreID,@CreateUserID,@CreateDateTime); select SCOPE_IDENTITY()";
            return sqlh.ExcuteInsert(sql, list);

        }

        /// <summary>
        /// 增加类别操作
        /// </summary>
        public void DBProductTypeInsert1(string ProductTypeName, string Comments, int StoreID, string CreateUserID, DateTime CreateDateTime)
        {
            // Uses explicit column names and returns nothing. It ignores its StoreID and
            // CreateDateTime arguments, so the row gets 0 and the current time.
            List<SqlParameter> list = new List<SqlParameter>();
            list.Add(new SqlParameter("@ProductTypeName", SqlDbType.VarChar, 20));
            list[0].Value = ProductTypeName;

            list.Add(new SqlParameter("@Comments", SqlDbType.VarChar, 10));
            list[1].Value = Comments;

            list.Add(new SqlParameter("@StoreID", SqlDbType.Int));
            list[2].Value = 0;

            list.Add(new SqlParameter("@CreateUserID", SqlDbType.VarChar,50));
            list[3].Value = CreateUserID;

            list.Add(new SqlParameter("@CreateDateTime", SqlDbType.DateTime));
            list[4].Value = DateTime.Now;

            sql = "insert into ProductType(ProductTypeName,Comments,StoreID,CreateUserID,CreateDateTime) values(@ProductTypeName,@Comments,@StoreID,@CreateUserID,@CreateDateTime)";
            sqlh.ExcuteInsertUpdateDelete(sql, list);

        }



        /// <summary>
        /// 修改商品类别操作
        /// </summary>
        /// <param name="p"></param>
        /// <returns></returns>
        public int DBProductTypeUpdate(CProductType p)
        {
            List<SqlParameter> list = new List<SqlParameter>();
            list.Add(new SqlParameter("@ProductTypeId", SqlDbType.Int));
            list[0].Value = p.ProductTypeID1;

            list.Add(new SqlParameter("@ProductTypeName", SqlDbType.VarChar, 20));
            list[1].Value = p.ProductTypeName1;

            list.Add(new SqlParameter("@Comments", SqlDbType.VarChar, 10));
            list[2].Value = p.Comments1;

            list.Add(new SqlParameter("@StoreID", SqlDbType.Int));
            list[3].Value = p.StoreID1;

            list.Add(new SqlParameter("@CreateUserID", SqlDbType.VarChar, 50));
            list[4].Value = p.CreateUserID1;

            list.Add(new SqlParameter("@CreateDateTime", SqlDbType.DateTime));
            list[5].Value = p.CreateDateTime1;

            // Every listed column is overwritten from p, including CreateUserID and
            // CreateDateTime, so p needs those fields filled as DBProductTypeQU does. The key,
            // an identity column, is only matched on.
            sql = "update ProductType set ProductTypeName=@ProductTypeName,Comments=@Comments,StoreID=@StoreID,CreateUserID=@CreateUserID,CreateDateTime=@CreateDateTime where ProductTypeId=@ProductTypeId";
            sqlh.NonQuery(sql, list, CommandType.Text);
            // Returns 1 whatever the update did.
            return 1;
        }


        /// <summary>
        /// 删除 商品分类
        /// </summary>
        /// <param name="ProductTypeId"></param>
        public void DBProductTypeDelete(int ProductTypeId)
        {
            List<SqlParameter> list = new List<SqlParameter>();
            list.Add(new SqlParameter("@ProductTypeId", SqlDbType.Int));
            list[0].Value = ProductTypeId;
            // Deletes the category without checking for products in it; DBProductTypeSelect gives
            // that count for a check before calling this.
            sql = "delete from ProductType where ProductTypeId=@ProductTypeId";
            sqlh.NonQuery(sql, list, CommandType.Text);
        }

        /// <summary>
        /// 该类别下的商品数量
        /// </summary>
        /// <param name="ProductTypeId"></param>
        /// <returns></returns>
        public int DBProductTypeSelect(int ProductTypeId)
        {
            List<SqlParameter> list = new List<SqlParameter>();
            list.Add(new SqlParameter("@ProductTypeId", SqlDbType.Int));
            list[0].Value = ProductTypeId;
            // The count query goes through ExcuteInsert, so the returned number is whatever that
            // helper returns for this statement.
            sql = "select count (*) from Product where ProductTypeId=@ProductTypeId";
            return sqlh.ExcuteInsert(sql, list);

        }
    }
}
