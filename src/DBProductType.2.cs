/*
 * Manages product categories in the ProductType table through a SqlHelpers instance. Two queries
 * build CProductType lists, two insert methods add a category, and further methods update, delete,
 * and count the Product rows under a category so a caller can tell whether it is still in use.
 * Both inserts send StoreID 0 and the current local time instead of values from the caller. The
 * sql and dr fields are overwritten on every call, so one instance serves one call at a time;
 * Dispose disposes the helper even when it came from the second constructor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.SqlClient;
using System.Data;
using Common;

namespace DA
{
    public class DBProductType : IDisposable
    {
        private string sql;
        private SqlHelpers sqlh;
        private DataSet ds;
        private SqlDataReader dr;
        public DBProductType()
        {
            sqlh = new SqlHelpers();
        }
        public DBProductType(SqlHelpers sh)
        {
            this.sqlh = sh;
        }

        public void Dispose()
        {
            sqlh.Dispose();
        }

        /// <summary>
        /// 商品类别查询
        /// </summary>
        /// <returns>返回CProductType类型的集合</returns>
        public List<CProductType> DBProductTypeQU()
        {
            List<CProductType> pt = new List<CProductType>();
            // Rows are sorted by name. A DBNull in ProductTypeID, StoreID or CreateDateTime makes
            // Convert throw, while null text columns become empty strings.
            sql = "select * from ProductType order by ProductTypeName";
            dr = sqlh.RQuery(sql, null, System.Data.CommandType.Text);
            while (dr.Read())
            {
                CProductType p = new CProductType();
                p.ProductTypeID1 = Convert.ToInt32(dr["ProductTypeID"]);
                p.ProductTypeName1 = dr["ProductTypeName"].ToString();
                p.Comments1 = dr["Comments"].ToString();
                p.StoreID1 = Convert.ToInt32(dr["StoreID"]);
                p.CreateUserID1 = dr["CreateUserID"].ToString();
                p.CreateDateTime1 = Convert.ToDateTime(dr["CreateDateTime"]);
                pt.Add(p);
            }
            dr.Close();
            return pt;
        }

        /// <summary>
        /// 查询商品表中的商品类别
        /// </summary>
        /// <returns>返回CProductType类型的集合</returns>
        public List<CProductType> DBProductTypeQuery()
        {
            List<CProductType> pt = new List<CProductType>();
            // Fills only the id and name, leaving the other CProductType members at their
            // defaults; rows come back in whatever order the server returns.
            sql = "select ProductTypeID,ProductTypeName from ProductType";
            dr = sqlh.RQuery(sql, null, System.Data.CommandType.Text);
            while (dr.Read())
            {
                CProductType p = new CProductType();
                p.ProductTypeID1 = Convert.ToInt32(dr["ProductTypeID"]);
                p.ProductTypeName1 = dr["ProductTypeName"].ToString();
                pt.Add(p);
            }
            dr.Close();
            return pt;
        }

        /// <summary>
        ///商品类别添加
        /// </summary>
        /// <param name="p">源头参数</param>
        /// <returns>返回操作到数据库影响的行数</returns>
        public int DBProductTypeInsert(CProductType p)
        {
            List<SqlParameter> ps = new List<SqlParameter>();
            ps.Add(new SqlParameter("@ProductTypeName", System.Data.SqlDbType.VarChar, 20));
            ps[0].Value = p.ProductTypeName1;
            ps.Add(new SqlParameter("@Comments", System.Data.SqlDbType.VarChar, 10));
            ps[1].Value = p.Comments1;
            ps.Add(new SqlParameter("@StoreID", System.Data.SqlDbType.Int));
            // StoreID is always 0 here and p.StoreID1 is not read; likewise, CreateDateTime is
            // DateTime.Now rather than p.CreateDateTime1.
            ps[2].Value = 0;
            ps.Add(new SqlParameter("@CreateUserID", System.Data.SqlDbType.VarChar, 50));
            ps[3].Value = p.CreateUserID1;
            ps.Add(new SqlParameter("@CreateDateTime", System.Data.SqlDbType.DateTime));
            ps[4].Value = DateTime.Now;
            // The batch has no column list, so the five values must follow the table's
            // non-identity columns in order. The trailing select SCOPE_IDENTITY() yields the
            // identity of the row just inserted, and the method returns whatever ExcuteInsert
            // makes of that result.
            sql = "insert into ProductType values(@ProductTypeName,@Comments,@StoreID,@CreateUserID,@CreateDateTime); select SCOPE_IDENTITY()";
            return sqlh.ExcuteInsert(sql, ps);
        }
        /// <summary>
        /// Sends the same values as DBProductTypeInsert, StoreID 0 and the current time, whatever
        /// the StoreID and CreateDateTime arguments hold; unlike it, this method names its columns
        /// and returns nothing.
        /// </summary>
        public void DBProductTypeInsert1(string ProductTypeName, string Comments, int StoreID, string CreateUserID, DateTime CreateDateTime)
        {
            List<SqlParameter> ps = new List<SqlParameter>();
            ps.Add(new SqlParameter("@ProductTypeName", System.Data.SqlDbType.VarChar, 20));
            ps[0].Value = ProductTypeName;
            ps.Add(new SqlParameter("@Comments", System.Data.SqlDbType.VarChar, 10));
            ps[1].Value = Comments;
            ps.Add(new SqlParameter("@StoreID", System.Data.SqlDbType.Int));
            ps[2].Value = 0;
            ps.Add(new SqlParameter("@CreateUserID", System.Data.SqlDbType.VarChar, 50));
            ps[3].Value = CreateUserID;
            ps.Add(new SqlParameter("@CreateDateTime", System.Data.SqlDbType.DateTime));
            ps[4].Value = DateTime.Now;
            sql = "insert into ProductType(ProductTypeName,Comments,StoreID,CreateUserID,CreateDateTime) values(@ProductTypeName,@Comments,@StoreID,@CreateUserID,@CreateDateTime)";
            sqlh.ExcuteInsertUpdateDelete(sql, ps);
        }

        /// <summary>
        /// 商品类别编辑
        /// </summary>
        /// <param name="p">传递商品类对象</param>
        /// <returns>返回操作到数据库影响的行数</returns>
        public int DBProductTypeUpdate(CProductType p)
        {
            List<SqlParameter> ps = new List<SqlParameter>();
            ps.Add(new SqlParameter("@ProductTypeId", System.Data.SqlDbType.Int));
            ps[0].Value = p.ProductTypeID1;
            ps.Add(new SqlParameter("@ProductTypeName", System.Data.SqlDbType.VarChar, 20));
            ps[1].Value = p.ProductTypeName1;
            ps.Add(new SqlParameter("@Comments", System.Data.SqlDbType.VarChar, 10));
            ps[2].Value = p.Comments1;
            ps.Add(new SqlParameter("@StoreID", System.Data.SqlDbType.Int));
            ps[3].Value = p.StoreID1;
            ps.Add(new SqlParameter("@CreateUserID", System.Data.SqlDbType.VarChar, 50));
            ps[4].Value = p.CreateUserID1;
            ps.Add(new SqlParameter("@CreateDateTime", System.Data.SqlDbType.DateTime));
            ps[5].Value = p.CreateDateTime1;
            // Overwrites every column from p, including StoreID and CreateDateTime, so p should be
            // fully loaded, for example from DBProductTypeQU, or those columns take whatever p
            // holds.
            sql = "update ProductType set ProductTypeName=@ProductTypeName,Comments=@Comments,StoreID=@StoreID,CreateUserID=@CreateUserID,CreateDateTime=@CreateDateTime where ProductTypeId=@ProductTypeId";
            sqlh.NonQuery(sql, ps, System.Data.CommandType.Text);
            // The result is the constant 1 once NonQuery returns, not the number of rows changed,
            // so an unknown id still yields 1.
            return 1;
        }
        /// <summary>
        /// 商品节点删除
        /// </summary>
        /// <param name="ProductTypeId">传递商品Id</param>
        public void DBProductTypeDelete(int ProductTypeId)
        {
            List<SqlParameter> ps = new List<SqlParameter>();
            ps.Add(new SqlParameter("@ProductTypeId", System.Data.SqlDbType.Int));
            ps[0].Value = ProductTypeId;
            // Does not look at Product rows; DBProductTypeSelect counts those under this id.
            sql = "delete from ProductType where ProductTypeId=@ProductTypeId";
            sqlh.NonQuery(sql, ps, System.Data.CommandType.Text);
        }
        /// <summary>
        /// 删除查询
        /// </summary>
        /// <param name="ProductTypeId">商品类ID</param>
        /// <returns>影响行数</returns>
        public int DBProductTypeSelect(int ProductTypeId)
        {
            List<SqlParameter> ps = new List<SqlParameter>();
            ps.Add(new SqlParameter("@ProductTypeId", System.Data.SqlDbType.Int));
            ps[0].Value = ProductTypeId;
            // Counts the Product rows in this category; the method returns what ExcuteInsert
            // yields for this scalar, and a nonzero value means the category is still in use.
            sql = "select count (*) from Product where ProductTypeId=@ProductTypeId";
            return sqlh.ExcuteInsert(sql, ps);
        }
    }
}
