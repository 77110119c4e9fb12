/*
 * Adds, lists, edits and deletes products, and looks up product and category names by ID. Each
 * method builds a parameter list, sets the sql field and hands both to the SqlHelpers instance.
 * Queries that return rows are read through a data reader into CProduct objects or a single
 * string. The sql and reader fields are instance fields, and each call overwrites them. The helper
 * is created here or passed in, and Dispose disposes it either way.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CashRegister.Common;
using System.Data;
using System.Data.SqlClient;

namespace DA
{
    public class DBProduct : IDisposable
    {
        private string sql;
        private SqlHelpers sqlh;
        DataSet ds;
        SqlDataReader dr;

        //构造器
        public DBProduct()
        {
            sqlh = new SqlHelpers();
        }

        //构造函数重载
        public DBProduct(SqlHelpers sh)
        {
            sqlh = sh;
        }


        //销毁
        public void Dispose()
        {
            sqlh.Dispose();
        }



        /// <summary>
        /// 查询所有商品
        /// </summary>
        /// <returns></returns>
        public List<CProduct> DBProductQuery()
        {
            List<CProduct> list = new List<CProduct>();
            sql = "select * from Product";
            dr = sqlh.RQuery(sql, null, CommandType.Text);

            // One CProduct is built per row, in the order SQL Server returns them, since the query
            // has no ORDER BY.
            while (dr.Read())
            {
                CProduct cp = new CProduct();
                // ProductTypeID and ProductID are converted without a guard, so a NULL in either
                // throws and stops the whole listing.
                cp.ProductTypeID1 = Convert.ToInt32(dr["ProductTypeID"]);
                cp.ProductID1 = Convert.ToInt32(dr["ProductID"]);
                cp.ProductName1 = dr["ProductName"].ToString();
                cp.ProductBrand1 = dr["ProductBrand"].ToString();
                cp.StoreID1 = dr["StoreID"].ToString();
                cp.Vendor1 = dr["Vendor"].ToString();
                cp.Unit1 = dr["Unit"].ToString();

                // If one of these three conversions throws, for example on a NULL price, the rest
                // of the three are skipped and keep the CProduct defaults. The product is still
                // added to the list.
                try
                {
                    cp.Price1 = Convert.ToDecimal(dr["ProductPrice"]);
                    cp.RetailPrice1 = Convert.ToDecimal(dr["RetailPrice"]);
                    cp.CreateDateTime1 = Convert.ToDateTime(dr["CreateDateTime"]);
                }
                catch (Exception)
                {
                }

                

                cp.CreateUserID = dr["CreateUserID"].ToString();
                list.Add(cp);

            }
            dr.Close();
            return list;
        }


        /// <summary>
        /// 删除商品
        /// </summary>
        /// <param name="ProductID"></param>
        public void DBProductDelete(int ProductID)
        {
            // Deletes the rows with that ID; an ID with no row deletes nothing and gives the
            // caller no signal.
            List<SqlParameter> list = new List<SqlParameter>();
            list.Add(new SqlParameter("@ProductID", SqlDbType.Int));
            list[0].Value = ProductID;
            sql = "delete from Product where ProductID=@ProductID";
            sqlh.NonQuery(sql, list, CommandType.Text);
        }


        /// <summary>
        /// 增加商品操作
        /// </summary>
        /// <param name="p"></param>
        public int DBProductInsert(CProduct p)
        {
            // Values are set by list index, so the order of Add calls must stay matched with the
            // indexes. Adding a new parameter in the middle would shift every later value onto the
            // wrong name.
            List<SqlParameter> list = new List<SqlParameter>();
            list.Add(new SqlParameter("@ProductTypeID", SqlDbType.Int));
            list[0].Value = p.ProductTypeID1;

            list.Add(new SqlParameter("@ProductName", SqlDbType.VarChar, 20));
            list[1].Value = p.ProductName1;

            list.Add(new SqlParameter("@ProductBrand", SqlDbType.VarChar, 20));
            list[2].Value = p.ProductBrand1;

            list.Add(new SqlParameter("@Vendor", SqlDbType.VarChar));
            list[3].Value = p.Vendor1;

            list.Add(new SqlParameter("@Unit", SqlDbType.VarChar));
            list[4].Value = p.Unit1;

            list.Add(new SqlParameter("@ProductPrice", SqlDbType.Decimal));
            list[5].Value = p.Price1;

            list.Add(new SqlParameter("@RetailPrice", SqlDbType.Decimal));
            list[6].Value = p.RetailPrice1;


            list.Add(new SqlParameter("@CreateUserID", SqlDbType.VarChar, 50));
            list[7].Value = p.CreateUserID;

            // The creation time is the current local time as text, converted for the DateTime
            // parameter; any CreateDateTime1 on p is not used.
            list.Add(new SqlParameter("@CreateDateTime1", SqlDbType.DateTime));
            list[8].Value = DateTime.Now.ToString();

            sql = "insert into Product(ProductTypeID,ProductName,ProductBrand,Vendor,Unit,ProductPrice,RetailPrice,CreateUserID,CreateDateTime) values(@ProductTypeID,@ProductName,@ProductBrand,@Vendor,@Unit,@ProductPrice,@RetailPrice,@CreateUserID,@CreateDateTime1);";

            // ProductID is not supplied here; the method returns whatever ExcuteInsert returns for
            // this statement.
            return sqlh.ExcuteInsert(sql, list);

        }

        /// <summary>
        /// 按照商品类别编辑查询
        /// </summary>
        /// <param name="ProductTypeID"></param>
        /// <returns></returns>
        public List<CProduct> DBProductTypeQueryID(int ProductTypeID)
        {
            List<CProduct> list = new List<CProduct>();

            List<SqlParameter> listp = new List<SqlParameter>();
            listp.Add(new SqlParameter("@ProductTypeID", SqlDbType.Int));
            listp[0].Value = ProductTypeID;


            // Lists only products in the given category; an unknown category gives an empty list.
            sql = "select * from Product where ProductTypeID=@ProductTypeID";
            dr = sqlh.RQuery(sql, listp, CommandType.Text);

            // Uses the same mapping as DBProductQuery but without the try block, so a NULL price,
            // retail price or creation time throws here instead of being skipped.
            while (dr.Read())
            {
                CProduct cp = new CProduct();
                cp.ProductTypeID1 = Convert.ToInt32(dr["ProductTypeID"]);
                cp.ProductID1 = Convert.ToInt32(dr["ProductID"]);
                cp.ProductName1 = dr["ProductName"].ToString();
                cp.ProductBrand1 = dr["ProductBrand"].ToString();
                cp.StoreID1 = dr["StoreID"].ToString();
                cp.Vendor1 = dr["Vendor"].ToString();
                cp.Unit1 = dr["Unit"].ToString();
                cp.Price1 = Convert.ToDecimal(dr["ProductPrice"]);
                cp.RetailPrice1 = Convert.ToDecimal(dr["RetailPrice"]);
                cp.CreateUserID = dr["CreateUserID"].ToString();
                cp.CreateDateTime1 = Convert.ToDateTime(dr["CreateDateTime"]);
                list.Add(cp);

            }
            dr.Close();
            return list;


        }

        /// <summary>
        /// 修改商品操作
        /// </summary>
        /// <param name="p"></param>
        /// <returns></returns>
        public int DBProductUpdate(CProduct p)
        {
            List<SqlParameter> list = new List<SqlParameter>();
            list.Add(new SqlParameter("@ProductTypeID", SqlDbType.Int));
            list[0].Value = p.ProductTypeID1;

            list.Add(new SqlParameter("@ProductName", SqlDbType.VarChar, 20));
            list[1].Value = p.ProductName1;

            list.Add(new SqlParameter("@ProductBrand", SqlDbType.VarChar, 20));
            list[2].Value = p.ProductBrand1;

            list.Add(new SqlParameter("@Vendor", SqlDbType.VarChar));
            list[3].Value = p.Vendor1;

            list.Add(new SqlParameter("@Unit", SqlDbType.VarChar));
            list[4].Value = p.Unit1;

            list.Add(new SqlParameter("@ProductPrice", SqlDbType.Decimal));
            list[5].Value = p.Price1;

            list.Add(new SqlParameter("@RetailPrice", SqlDbType.Decimal));
            list[6].Value = p.RetailPrice1;

            // Each edit overwrites CreateDateTime with the current time. CreateUserID and StoreID
            // are not in the update and keep their stored values.
            list.Add(new SqlParameter("@CreateDateTime", SqlDbType.DateTime));
            list[7].Value = DateTime.Now.ToString();


            // ProductID only selects the row; it is index 8 because it is added last.
            list.Add(new SqlParameter("@ProductID", SqlDbType.Int));
            list[8].Value = p.ProductID1;
            // The SET also assigns ProductTypeId, so an edit can move a product to another
            // category.
            sql = "update Product set  ProductTypeId=@ProductTypeId,ProductName=@ProductName,ProductBrand=@ProductBrand,Vendor=@Vendor,Unit=@Unit,ProductPrice=@ProductPrice,RetailPrice=@RetailPrice,CreateDateTime=@CreateDateTime where ProductId=@ProductId";
            sqlh.NonQuery(sql, list, CommandType.Text);
            // Returns 1 whatever the update did, including when no row has that ID.
            return 1;
        }


        /// <summary>
        /// 检查商品名称是否存在
        /// </summary>
        /// <param name="p">待检查商品名称</param>
        /// <returns></returns>
        public bool DBProductNameQuery(string p)
        {
            // Counts matching rows: one or more gives true and zero gives false, so true means the
            // exact name is already used.
            int i = 0;
            bool b = true;
            List<SqlParameter> list = new List<SqlParameter>();
            list.Add(new SqlParameter("@ProductName", SqlDbType.VarChar, 50));
            list[0].Value = p;

            // The name is compared with equality, so case rules follow the column's collation.
            sql = "select * from Product where ProductName=@ProductName";
            dr = sqlh.RQuery(sql, list, CommandType.Text);

            while (dr.Read())
            {
                i++;
            }
            if (i <= 0)
                b = false;
            dr.Close();
            return b;

        }

        /// <summary>
        /// 按照商品ID查询商品名称
        /// </summary>
        /// <param name="productId">待检查商品ID</param>
        /// <returns></returns>
        public string DBProductNameQuery(int productId)
        {
            // Returns an empty string when no product has that ID; only the first matching row is
            // read.
            string productName = "";
            List<SqlParameter> list = new List<SqlParameter>();
            list.Add(new SqlParameter("@productID", SqlDbType.Int));
            list[0].Value = productId;

            sql = "select * from Product where ProductID=@productID";
            dr = sqlh.RQuery(sql, list, CommandType.Text);

            if (dr.Read())
            {
                productName = dr["ProductName"].ToString();
            }
          
            dr.Close();
            return productName;

        }

        /// <summary>
        /// 按照商品分类ID查询分类名称
        /// </summary>
        /// <param name="productTypeID"></param>
        /// <returns></returns>
        public string DBProductTypeNameQuery(int productTypeID)
        {
            // Uses the same pattern on the ProductType table and gives an empty string when the
            // category ID is not found.
            string productTypeName = "";
            List<SqlParameter> list = new List<SqlParameter>();
            list.Add(new SqlParameter("@ProductTypeID", SqlDbType.Int));
            list[0].Value = productTypeID;

            sql = "select * from ProductType where ProductTypeID=@ProductTypeID";
            dr = sqlh.RQuery(sql, list, CommandType.Text);

            if (dr.Read())
            {
                productTypeName = dr["ProductTypeName"].ToString();
            }

            dr.Close();
            return productTypeName;

        }
    }
}
