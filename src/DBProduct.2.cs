/*
 * Reads and writes Product rows, plus one name lookup in ProductType. The read methods pass SQL
 * and parameters to the shared SqlHelpers. They then walk the returned reader into CProduct
 * objects, a single value or a yes/no answer, and close it. Writes go through NonQuery, except
 * inserts, which use ExcuteInsert and return its result. The sql and dr fields are overwritten on
 * every call, so calls on one instance must not overlap, and Dispose disposes the helper.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.SqlClient;
using Common;

namespace DA
{
    public class DBProduct : IDisposable
    {
        /// <summary>
        /// Command text of the current call; every method assigns it before running anything.
        /// </summary>
        private string sql;
        private SqlHelpers sqlh;
        private DataSet ds;
        private SqlDataReader dr;

        public DBProduct()
        {
            sqlh = new SqlHelpers();
        }
        /// <summary>
        /// Shares a caller-supplied helper; Dispose below still disposes it along with this object.
        /// </summary>
        public DBProduct(SqlHelpers sh)
        {
            this.sqlh = sh;
        }
        //实现接口
        public void Dispose()
        {
            sqlh.Dispose();
        }
        
        //产品资料查询
        public List<CProduct>DBProductQuery()
        {
            List<CProduct> list = new List<CProduct>();
            // Every column is read back by name below, including StoreID and CreateUserID, so the
            // table must keep those names.
            sql = "select * from Product";
            dr = sqlh.RQuery(sql, null, CommandType.Text);
            while (dr.Read())
            {
                CProduct ch = new CProduct();
                ch.ProductTypeID1 =System.Convert.ToInt32( dr["ProductTypeID"]);
                ch.ProductID1 = System.Convert.ToInt32(dr["ProductID"]);
                ch.ProductName1 = dr["ProductName"].ToString();
                ch.ProductBrand1 = dr["ProductBrand"].ToString();
                ch.StoreID1 = dr["StoreID"].ToString();
                ch.Vendor1 = dr["Vendor"].ToString();
                ch.Unit1 = dr["Unit"].ToString();
                // ProductPrice, RetailPrice and CreateDateTime are converted in that order inside
                // one try. If one fails, for example a DBNull price, the later ones keep the
                // CProduct defaults and the row is still added to the list.
                try
                {
                    ch.Price1 = System.Convert.ToDecimal(dr["ProductPrice"]);
                    ch.RetailPrice1 = System.Convert.ToDecimal(dr["RetailPrice"]);
                    ch.CreateDateTime1=System.Convert.ToDateTime(dr["CreateDateTime"]);
                    
                }
                catch (Exception )
                {

                }
                // Read outside the try, so it is set even when a conversion above failed.
                ch.CreateUserID = dr["CreateUserID"].ToString();

                list.Add(ch);

            }
            dr.Close();
            return list;
        }

        //产品资料删除
        public void DBProductDelete(int ProductID)
        {
            List<SqlParameter> para = new List<SqlParameter>();
            para.Add(new SqlParameter("@ProductID", SqlDbType.Int));
            para[0].Value = ProductID;
            sql = "delete from Product where ProductID=@ProductID";
            sqlh.NonQuery(sql, para, CommandType.Text);
        }

        //插入产品资料
        public int DBProductInsert(CProduct p )
        {
            List<SqlParameter> para = new List<SqlParameter>();
            para.Add(new SqlParameter("@ProductTypeID", SqlDbType.Int));
            para[0].Value = p.ProductTypeID1;
            para.Add(new SqlParameter("@ProductName", SqlDbType.VarChar, 20));
            para[1].Value = p.ProductName1;
            para.Add(new SqlParameter("@ProductBrand", SqlDbType.VarChar, 20));
            para[2].Value = p.ProductBrand1;
            // Vendor and Unit get no explicit size; SqlClient then infers the size from the value
            // assigned.
            para.Add(new SqlParameter("@Vendor", SqlDbType.VarChar));
            para[3].Value = p.Vendor1;

            para.Add(new SqlParameter("@Unit", SqlDbType.VarChar));
            para[4].Value = p.Unit1;

            para.Add(new SqlParameter("@ProductPrice", SqlDbType.Decimal));
            para[5].Value =p.Price1;

            para.Add(new SqlParameter("@RetailPrice", SqlDbType.Decimal));
            para[6].Value = p.RetailPrice1;

            para.Add(new SqlParameter("@CreateUserID", SqlDbType.VarChar,50));
            para[7].Value = p.CreateUserID;

            // The parameter is named @CreateDateTime1 to match the SQL. Its value is the current
            // time, so the stored creation time is the moment of insert, not anything on p.
            para.Add(new SqlParameter("@CreateDateTime1", SqlDbType.DateTime));
            para[8].Value =DateTime.Now.ToString();

            // Columns are listed explicitly, so ProductID and StoreID are not supplied by this
            // insert.
            sql = "insert into Product(ProductTypeID,ProductName,ProductBrand,Vendor,Unit,ProductPrice,RetailPrice,CreateUserID,CreateDateTime) values(@ProductTypeID,@ProductName,@ProductBrand,@Vendor,@Unit,@ProductPrice,@RetailPrice,@CreateUserID,@CreateDateTime1);";
            // Returns whatever ExcuteInsert reports for this statement and parameter list.
            return sqlh.ExcuteInsert(sql, para);
        }

        //根据产品类别查询产品
        public List<CProduct> DBProductTypeQueryID(int ProductTypeID)
        {
            List<CProduct> list = new List<CProduct>();
            List<SqlParameter> para = new List<SqlParameter>();
            para.Add(new SqlParameter("@ProductTypeID", SqlDbType.Int));
            para[0].Value = ProductTypeID;
            // Unlike DBProductQuery, the conversions in this loop are not guarded, so a DBNull
            // price or date throws and ends the whole read.
            sql = "select * from Product where ProductTypeID=@ProductTypeID";
            dr = sqlh.RQuery(sql, para, CommandType.Text);
            while (dr.Read())
            {
                CProduct ch = new CProduct();
                ch.ProductTypeID1 = System.Convert.ToInt32(dr["ProductTypeID"]);
                ch.ProductID1 = System.Convert.ToInt32(dr["ProductID"]);
                ch.ProductName1 = dr["ProductName"].ToString();
                ch.ProductBrand1 = dr["ProductBrand"].ToString();
                ch.StoreID1 = dr["StoreID"].ToString();
                ch.Vendor1 = dr["Vendor"].ToString();
                ch.Unit1 = dr["Unit"].ToString();
                ch.Price1 = System.Convert.ToDecimal(dr["ProductPrice"]);
                ch.RetailPrice1 = System.Convert.ToDecimal(dr["RetailPrice"]);
                ch.CreateUserID = dr["CreateUserID"].ToString();
                ch.CreateDateTime1 = System.Convert.ToDateTime(dr["CreateDateTime"]);
                list.Add(ch);

            }
            dr.Close();
            return list;
        }

        //更新产品资料
        public int DBProductUpdate(CProduct p)
        {
            List<SqlParameter> para = new List<SqlParameter>();
            para.Add(new SqlParameter("@ProductTypeID",SqlDbType.Int));
            para[0].Value = p.ProductTypeID1;

            para.Add(new SqlParameter("@ProductName", SqlDbType.VarChar,20));
            para[1].Value = p.ProductName1;

            para.Add(new SqlParameter("@ProductBrand", SqlDbType.VarChar,20));
            para[2].Value = p.ProductBrand1;

            para.Add(new SqlParameter("@Vendor", SqlDbType.VarChar));
            para[3].Value = p.Vendor1;

            para.Add(new SqlParameter("@Unit",SqlDbType.VarChar));
            para[4].Value = p.Unit1;

            para.Add(new SqlParameter("@ProductPrice",SqlDbType.Decimal));
            para[5].Value = p.Price1;

            para.Add(new SqlParameter("@RetailPrice",SqlDbType.Decimal ));
            para[6].Value = p.RetailPrice1;

            // CreateDateTime is reset to the current time on every update, so it tracks the last
            // edit rather than creation.
            para.Add(new SqlParameter("@CreateDateTime",SqlDbType.DateTime));
            para[7].Value = DateTime.Now.ToString();

            para[6].Value = p.RetailPrice1;
            // @ProductID goes in at index 8 and picks the row; StoreID and CreateUserID are not in
            // the SET list and stay unchanged.
            para.Add(new SqlParameter("@ProductID",SqlDbType.Int));
            para[8].Value = p.ProductID1;

            sql = "update Product set  ProductTypeId=@ProductTypeId,ProductName=@ProductName,ProductBrand=@ProductBrand,Vendor=@Vendor,Unit=@Unit,ProductPrice=@ProductPrice,RetailPrice=@RetailPrice,CreateDateTime=@CreateDateTime where ProductId=@ProductId";
            sqlh.NonQuery(sql, para, CommandType.Text);
            // Callers always get 1, whatever number of rows NonQuery touched.
            return 1;
        }

        //根据产品名称查询产品
        public bool DBProductNameQuery(string p)
        {
            int i = 0;
            bool result = true;
            
            List<SqlParameter> para = new List<SqlParameter>();
            para.Add(new SqlParameter("@ProductName", SqlDbType.VarChar, 50));
            para[0].Value = p;
            // Rows are only counted to test for more than zero: two products with that name give i
            // = 2 and true, none gives i = 0 and false.
            sql = "select * from Product where ProductName=@ProductName";
            dr = sqlh.RQuery(sql, para, CommandType.Text);
            while (dr.Read())
            {
               i++;
            }
            if (i <= 0)
                result = false;
            dr.Close();
            return result;
        }
        
        /// <summary>
        /// Overload by id: returns ProductName from the first row read, or an empty string when no
        /// product has that id.
        /// </summary>
        public string DBProductNameQuery(int productId)
        {
            string productName="";
            CProduct ch = new CProduct();
            List<SqlParameter> para = new List<SqlParameter>();
            para.Add(new SqlParameter("@productID", SqlDbType.Int));
            para[0].Value = productId;
            sql = "select * from Product where ProductID=@productID";
            dr = sqlh.RQuery(sql, para, CommandType.Text);
            if (dr.Read())
            {
                productName = dr["ProductName"].ToString();
            }
            dr.Close();
            return productName;
        }

        /// <summary>
        /// 通过产品类别编号获取产品类别名称
        /// </summary>
        public string DBProductTypeNameQuery(int productTypeID)
        {
            string productTypeName = "";
            CProduct ch = new CProduct();
            List<SqlParameter> para = new List<SqlParameter>();
            para.Add(new SqlParameter("@ProductTypeID", SqlDbType.Int));
            para[0].Value = productTypeID;
            // Reads the ProductType table rather than Product; an unknown id leaves the result as
            // an empty string.
            sql = "select * from ProductType where ProductTypeID=@ProductTypeID";
            dr = sqlh.RQuery(sql, para, CommandType.Text);
            if (dr.Read())
            {
                productTypeName = dr["ProductTypeName"].ToString();
            }
            dr.Close();
            return productTypeName;
        }
    }
}
