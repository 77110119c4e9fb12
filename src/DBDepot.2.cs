/*
 * Reads and writes receiving orders, their detail rows and per-product stock through one
 * SqlHelpers instance that every method shares. Queries pass SQL text and a parameter list to the
 * helper, then either map the returned reader row by row into CDepot or CDepotStandard objects or
 * hand back a DataSet. Writes go through NonQuery or ExcuteInsertUpdateDelete. No single method
 * touches both the order tables and productStock, so each change to orders and each change to
 * stock is a separate call. The sql, sql1 and dr fields are overwritten by each call, so one
 * instance cannot serve two calls at once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common;
using System.Data.SqlClient;
using System.Data;

namespace DA
{
    //放到类库的其中一个类
    public class DBDepot:IDisposable
    {
        #region 属性

        //定义SQL语句
        private string sql;
        /// <summary>
        /// Holds the detail or stock statement in the write methods, while sql holds the
        /// order-level statement or the query.
        /// </summary>
        private string sql1;
        private string sql2;
        //定义SQLhelper的对象
        private SqlHelpers sqlh;

        //SQLdatareader实现查询
        private SqlDataReader dr;
        #endregion

        #region 构造函数

        /// <summary>
        /// Creates its own helper, which this object then owns and releases in Dispose.
        /// </summary>
        public DBDepot()
        {
            sqlh = new SqlHelpers();
        }

        /// <summary>
        /// Dispose still calls Dispose on sh, even though the caller created it.
        /// </summary>
        public DBDepot(SqlHelpers sh)
        {
            sqlh = sh;

        }
        #endregion

        #region 方法

        public void Dispose()
        {
            sqlh.Dispose();
        }

        /// <summary>
        /// 实现入库单的查询
        /// </summary>
        /// <returns>入库单的集合</returns>
        public List<CDepot> DBDepotQuery()
        {
            //集合1--查询条件下的集合
            List<CDepot> lcd1 = new List<CDepot>();

            //拼SQL语句
            sql = "select  distinct pro.orderNO  ,p.ProductName,pro.orderID ,pro.storeID,   prod.Qty , p.ProductPrice ,p.CreateUserID ,ProductPrice*Qty as 'summoney',pro.createDateTime   from productReceiveOrder  as pro, productReceiveOrderDetail   as prod , Product  as p where p.ProductID=prod.productID and prod.orderID=pro.orderID  ";

            //调用SQLHELPER中的ExcuteReader,进行查询
            dr = sqlh.RQuery(sql, null, CommandType.Text);
            //遍历SQLDATAREADER,完成封装
            while (dr.Read())
            {
                // The query has no order or store filter, so each detail row of each order, joined
                // to its product, becomes one CDepot; distinct only drops rows whose selected
                // columns are all equal.
                CDepot cd = new CDepot();
                // Convert.ToInt32 throws if orderID or Qty is NULL, while the ToString fields turn
                // a NULL into an empty string.
                cd.OrderID = Convert.ToInt32(dr["orderID"]);
                cd.OrderNO = dr["orderNO"].ToString();
                cd.ProductName = dr["ProductName"].ToString();
                cd.StoreID = dr["storeID"].ToString();
                cd.Qty11 = Convert.ToInt32(dr["Qty"]);
                cd.ProductPrice = dr["ProductPrice"].ToString();
                cd.CreateUserID =dr["createUserID"].ToString();
                // summoney is computed by the query as ProductPrice*Qty, e.g. price 12.5 and Qty 4
                // give 50, and is kept here as text.
                cd.Summoney = dr["summoney"].ToString();
                // The timestamp is kept as text in the current culture's format, not as a
                // DateTime.
                cd.CreateDateTime = dr["createDateTime"].ToString(); 
                lcd1.Add(cd);
            }

            //关闭对象，返回对象
            dr.Close();
            return lcd1;
            
        }

        //ds赋值
        public DataSet DBDeporyQueryDataSet()
        {

            // Same join as DBDepotQuery(), without ProductName and orderID, and with orderNO
            // renamed to PorderNO in the result.
            sql = "select  distinct pro.orderNO as 'PorderNO' ,pro.storeID,   prod.Qty , p.ProductPrice ,p.CreateUserID ,ProductPrice*Qty as 'summoney',pro.createDateTime   from productReceiveOrder  as pro, productReceiveOrderDetail   as prod , Product  as p where p.ProductID=prod.productID and prod.orderID=pro.orderID  ";

            // The statement has no parameters, so null is passed for the list.
            return sqlh.ExcuteSelect(sql, "pps", null);
 
        }


        //DEPOTStandard查询
        /// <summary>
        /// 按入库单编号实现入库单的查询
        /// </summary>
        /// <returns>入库单对象</returns>
        public CDepotStandard DBDepotQuery(int orderid)
        {
            //定义对象
            CDepotStandard cs = new CDepotStandard();

            //查询参数
            List<SqlParameter> lsp = new List<SqlParameter>();
            // The id travels as a typed Int parameter and is not pasted into the SQL text.
            lsp.Add(new SqlParameter("@orderid", SqlDbType.Int)); lsp[0].Value = orderid;

            //拼SQL语句
            sql = "select a.orderID,a.orderNO,a.storeID,a.createUserID,a.userName,a.createDateTime,b.detailID,b.productID,b.Qty as Qty11 from productReceiveOrder as a,productReceiveOrderDetail as b where a.orderID=@orderid and b.orderID=@orderid";
            
            
            //调用SQLHELPER中的ExcuteReader,进行查询
            dr = sqlh.RQuery(sql, lsp, CommandType.Text);
            //遍历SQLDATAREADER,完成封装
            if(dr.Read())
            {
                // Only the first row is read. The query yields one row per detail line of the
                // order, so for an order with several details only the first one's DetailID,
                // ProductID and Qty end up in cs. When no row matches, cs comes back with the
                // values a new CDepotStandard holds.
                cs.OrderID =Convert.ToInt32(dr["orderID"]);
                cs.OrderNO = dr["orderNO"].ToString();
                cs.StoreID = dr["storeID"].ToString();
                // Unlike DBDepotQuery(), createUserID is converted to int here, so a NULL or
                // non-numeric value throws.
                cs.CreateUserID = Convert.ToInt32(dr["createUserID"]);
                cs.userName = dr["userName"].ToString();
                cs.CreateDateTime = Convert.ToDateTime(dr["createDateTime"]);
                // The query returns detailID, and the reader's name lookup falls back to a
                // case-insensitive match, so "DetailID" still finds it.
                cs.DetailID1 = Convert.ToInt32(dr["DetailID"]);
                cs.ProductID=Convert.ToInt32(dr["productID"]);
                cs.Qty11=Convert.ToInt32(dr["Qty11"]);
            }

            //关闭对象，返回对象
            dr.Close();
            return cs;
        }

        //根据传进来的产品的ID找到该产品的库存数
        public int DBQty22Query(int productid)
        {
            // cs only carries Qty22. When the product has no stock row, the method returns
            // whatever Qty22 a new CDepotStandard holds.
            CDepotStandard cs = new CDepotStandard();
            
            List<SqlParameter> lsp = new List<SqlParameter>();
            lsp.Add(new SqlParameter("@pid", SqlDbType.Int)); lsp[0].Value = productid;

            sql = "select c.Qty as Qty22 from productStock as c where c.productID=@pid";

            dr = sqlh.RQuery(sql, lsp, CommandType.Text);

            // If several stock rows share the product, only the first row's Qty is returned.
            if (dr.Read())
            {
                cs.Qty22 = Convert.ToInt32(dr["Qty22"]);
            }

            dr.Close();
            return cs.Qty22;
        }

        //判断是否存在productID
        public bool DBProductQuery(int productid)
        {
            // Counts the stock rows for the product and returns true when at least one is counted.
            // A row whose Qty fails to convert ends the loop before it is counted. For example,
            // rows with Qty 5 and then NULL give n = 1 and true, but a first row with NULL Qty
            // gives n = 0 and false.
            bool review = true;
            int n = 0;
            List<SqlParameter> lsp = new List<SqlParameter>();
            lsp.Add(new SqlParameter("@productid", SqlDbType.Int)); lsp[0].Value = productid;
            sql = "select productID,Qty from productStock where productID=@productid";
            dr = sqlh.RQuery(sql, lsp, CommandType.Text);
            while (dr.Read())
            {
                try
                {
                    CDepotStandard cs = new CDepotStandard();
                    cs.Qty22 = Convert.ToInt32(dr["Qty"]);
                }
                catch (Exception)
                {
                    break;
                }
                n++;
            }
            dr.Close();
            if (n <= 0)
                review = false;
            return review;
        }


        /// <summary>
        /// 入库单及明细的增加
        /// </summary>
        /// <param name="cs"></param>
        public void DBDepotInsert(CDepotStandard cs)
        {
            //获取OrderID的值
            int orderid = -1;

            List<SqlParameter> lsp = new List<SqlParameter>();
            lsp.Add(new SqlParameter("@orderno", SqlDbType.VarChar, 50)); lsp[0].Value =cs.OrderNO;
            lsp.Add(new SqlParameter("@storeid", SqlDbType.VarChar, 50)); lsp[1].Value =cs.StoreID;
            lsp.Add(new SqlParameter("@createuserid", SqlDbType.Int)); lsp[2].Value = cs.CreateUserID;
            // The creation time comes from the application's clock at the moment of the call, not
            // from cs.
            lsp.Add(new SqlParameter("@createdatetime", SqlDbType.DateTime)); lsp[3].Value = System.DateTime.Now;//使用当前时间
            lsp.Add(new SqlParameter("@userName", SqlDbType.VarChar, 50)); lsp[4].Value = cs.userName;

            //拼SQL语句--------------OrderID是自动增长的--------添加用户名
            sql = "insert into productReceiveOrder(orderNO,storeID,createUserID,createDateTime,userName) values(@orderno,@storeid,@createuserid,@createdatetime,@userName)";

            //调用SQLhelper，进行增加
            sqlh.NonQuery(sql, lsp, CommandType.Text);


            // @@identity gives the last identity value made in the current session. It refers to
            // the new order row only if the helper runs this on the same connection as the insert
            // above. If nothing is read, orderid stays -1.
            string sqlLast="select @@identity as orderID";
            dr = sqlh.RQuery(sqlLast, null, CommandType.Text);
            //获取本连接刚增加自动生成的编号
            if (dr.Read())
            {
                orderid = Convert.ToInt32(dr["orderID"]);
            }
            dr.Close();



            //插入DetailID  DetailID是自动生成的，插入OrderID.ProductId,Qty
            List<SqlParameter> lsp1 = new List<SqlParameter>();
            // Each call inserts exactly one detail line, built from cs.ProductID and cs.Qty11
            // under the new order id.
            lsp1.Add(new SqlParameter("@orderid2", SqlDbType.Int)); lsp1[0].Value = orderid;
            lsp1.Add(new SqlParameter("@productid", SqlDbType.Int)); lsp1[1].Value =cs.ProductID;
            lsp1.Add(new SqlParameter("@qty11", SqlDbType.Int)); lsp1[2].Value = cs.Qty11;
            //拼SQL语句
            sql1 = "insert into productReceiveOrderDetail(orderID,productID,Qty) values(@orderid2,@productid,@qty11)";
            //调用SQLhelper，进行增加
            sqlh.NonQuery(sql1, lsp1, CommandType.Text);

        }

        //第一种情况的时候进行插入productStock表
        public void DBStockinsert(CDepotStandard cs)
        {
            // Creates a stock row whose starting quantity is cs.Qty22; nothing here checks whether
            // the product already has a row.
            List<SqlParameter> lsp = new List<SqlParameter>();
            lsp.Add(new SqlParameter("@storeid", SqlDbType.VarChar)); lsp[0].Value = cs.StoreID;
            lsp.Add(new SqlParameter("@productid", SqlDbType.Int)); lsp[1].Value = cs.ProductID;
            lsp.Add(new SqlParameter("@qty22", SqlDbType.Int)); lsp[2].Value = cs.Qty22;

            sql1 = "insert into productStock(storeID,productID,Qty)values(@storeid,@productid,@qty22)";
            sqlh.NonQuery(sql1, lsp, CommandType.Text);
        }


        //更新库存数
        public void DBQty22Update(int qty22,int productid)
        {

            // Sets an absolute quantity, so the caller passes the new total, e.g. stock 10 plus 5
            // received means qty22 = 15. Every stock row of that product receives the value.
            List<SqlParameter> lsp = new List<SqlParameter>();
            //更新后的库存数
            lsp.Add(new SqlParameter("@qty22", SqlDbType.Int)); lsp[0].Value = qty22;
            //传进来的产品的ID作为条件
            lsp.Add(new SqlParameter("@productid", SqlDbType.Int)); lsp[1].Value = productid;
            //修改库存商品数量的SQL
            sql1 = "update productStock set Qty=@qty22 where productID=@productid";
            //调用SQLhelper的方法，进行数据的操作
            sqlh.NonQuery(sql1, lsp, CommandType.Text);
        }


        /// <summary>
        /// Keyed only by orderID, so every detail row of the order is set to the same product and
        /// quantity.
        /// </summary>
        public void DBDepotUpdate(CDepotStandard newcs)
        {
            List<SqlParameter> lspp = new List<SqlParameter>();
            lspp.Add(new SqlParameter("@qty11", SqlDbType.Int)); lspp[0].Value = newcs.Qty11;
            lspp.Add(new SqlParameter("@productid", SqlDbType.Int)); lspp[1].Value = newcs.ProductID;
            lspp.Add(new SqlParameter("@orderid", SqlDbType.Int)); lspp[2].Value = newcs.OrderID;
            //修改入库数量的SQL--利用orderID去修改
            sql1 = "update productReceiveOrderDetail set Qty=@qty11,productID=@productid where orderID=@orderid";

            //调用SQLhelper的方法，进行数据的操作
            sqlh.NonQuery(sql1, lspp, CommandType.Text);
        }

        /// <summary>
        /// 删除入库单及明细
        /// </summary>
        /// <param name="p">入库单编号</param>
        public void DBDepotDelete(int p)
        {
            //SQL语句参数化
            List<SqlParameter> lsp = new List<SqlParameter>();
            // The header row is deleted first, then its detail rows, each as its own NonQuery call
            // with its own parameter list.
            lsp.Add(new SqlParameter("@orderid", SqlDbType.Int)); lsp[0].Value = p;
            //拼SQL语句
            //------------删除通过orderid
            sql ="delete from productReceiveOrder where orderID=@orderid";
            //调用SQLhelper，进行删除
            sqlh.NonQuery(sql, lsp, CommandType.Text);



            List<SqlParameter> lspp = new List<SqlParameter>();
            lspp.Add(new SqlParameter("@orderid2", SqlDbType.Int)); lspp[0].Value = p;

            //明细利用orderID去删除
            sql1 = "delete from productReceiveOrderDetail where orderID=@orderid2";

            //调用SQLhelper，进行删除
            sqlh.NonQuery(sql1, lspp, CommandType.Text);
        }


        //------入库------库存查询
        /// <summary>
        /// 实现库存的查询
        /// </summary>
        /// <returns>库存的集合</returns>
        public List<CDepot> DBStockQuery()
        {
            // Returns every productStock row; stockID is kept as int, while productID and Qty are
            // stored as strings in CDepot.
            List<CDepot> lcd1 = new List<CDepot>();//定义 第一集合
            sql = "select stockID,storeID,productID,Qty from productStock";
            dr = sqlh.RQuery(sql, null, CommandType.Text);
            while (dr.Read())
            {
                CDepot cd = new CDepot();
                cd.StockID = Convert.ToInt32(dr["stockID"]);
                cd.StoreID = dr["storeID"].ToString();
                cd.ProductID = dr["productID"].ToString();
                cd.Qty22 = dr["Qty"].ToString();
                lcd1.Add(cd);
            }
            //关闭对象，返回对象
            dr.Close();
            return lcd1;
        }


        //入库-第一种情况库存的删除方法
        public void DBStocktDelete(int productId)
        {
            //SQL语句参数化
            List<SqlParameter> lspd = new List<SqlParameter>();
            // Removes the product's stock rows for every store, not just one store.
            lspd.Add(new SqlParameter("@productid", SqlDbType.Int)); lspd[0].Value = productId;
            //拼SQL语句----------------
            sql1 = "delete from productStock where productID=@productId";


            //调用SQLhelper，进行删除
            sqlh.NonQuery(sql1, lspd, CommandType.Text);
        }


        //入库-第一种情况明细的删除方法
        public void DBDepotQtyDelete(int productId)
        {
            //SQL语句参数化
            List<SqlParameter> lspd = new List<SqlParameter>();
            // Removes the product's detail lines from every order that contains it.
            lspd.Add(new SqlParameter("@productid", SqlDbType.Int)); lspd[0].Value = productId;
            //拼SQL语句----------------
            sql1 = "delete from productReceiveOrderDetail where productID=@productId";
            //调用SQLhelper，进行删除
            sqlh.NonQuery(sql1, lspd, CommandType.Text);
        }

        //修改入库单商品数
        public bool DBUpdateProQty(CDepot cd)
        {

            // A row matches only when detailID, orderID and productID all agree, so a mismatched
            // order or product id updates nothing.
            sql = "update productReceiveOrderDetail set Qty=@Qty where detailID=@detailID  and orderID=@orderID and productID=@productID";
            List<SqlParameter> lsp = new List<SqlParameter>();
            lsp.Add(new SqlParameter("@Qty", SqlDbType.Int));
            lsp[0].Value = cd.Qty11;
            lsp.Add(new SqlParameter("@detailID", SqlDbType.Int));
            lsp[1].Value = cd.DetailID1;
            lsp.Add(new SqlParameter("@orderID", SqlDbType.Int));
            lsp[2].Value = cd.OrderID;
            lsp.Add(new SqlParameter("@productID", SqlDbType.Int));
            lsp[3].Value = cd.ProductID;


            return sqlh.ExcuteInsertUpdateDelete(sql, lsp);
        }
        //按新旧数量之差修改商品库存数
        public bool DBUpdateProQtyStock(CDepot cd,int QtyOld)
        {

            // The new total is computed inside the statement from the stored Qty. For example,
            // stock 20 with the detail changed from 5 to 8 gives 20 + 8 - 5 = 23. Every stock row
            // of the product is adjusted.
            sql = "update productStock set Qty=(Qty+@Qty-@QtyOld) where   productID=@productID";
            List<SqlParameter> lsp = new List<SqlParameter>();
            lsp.Add(new SqlParameter("@Qty", SqlDbType.Int));
            lsp[0].Value = cd.Qty11;
            lsp.Add(new SqlParameter("@productID", SqlDbType.Int));
            lsp[1].Value = cd.ProductID;
            lsp.Add(new SqlParameter("@QtyOld", SqlDbType.Int));
            lsp[2].Value = QtyOld;
            // Returns the helper's bool for this statement.
            return sqlh.ExcuteInsertUpdateDelete(sql, lsp);
        }

        #endregion
}
}
