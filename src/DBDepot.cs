/*
 * Reads and writes goods-received orders, their detail lines and per-product stock rows through
 * one SqlHelpers instance. Order headers live in productReceiveOrder. Detail lines live in
 * productReceiveOrderDetail, keyed by orderID, and stock lives in productStock, keyed by
 * productID. DBDepotInsert writes a header, reads back the largest orderID and writes one detail
 * line under it. It never touches stock, which changes only through DBStockinsert, DBQty22Update,
 * DBUpdateProQtyStock and DBStocktDelete. Reading methods share the dr field and close it after
 * reading, so one instance runs one query at a time.
 */
using System;
using System.Data;
using Pub.Common;
using System.Data.SqlClient;
using CashRegister.Common;
using System.Collections.Generic;



namespace DA
{
    public class DBDepot : IDisposable
    {

        /// <summary>
        /// Command text slots reused by the methods; each method assigns the one it uses before
        /// running it, so no text carries over between calls.
        /// </summary>
        private string sql;
        private string sql1;
        private string sql2;
        private SqlHelpers sqlh;
        /// <summary>
        /// Current reader; every reading method replaces it with a fresh RQuery result and closes
        /// it after its read step.
        /// </summary>
        private SqlDataReader dr;


        /// <summary>
        /// Creates its own helper, which Dispose releases.
        /// </summary>
        public DBDepot()
        {
            sqlh = new SqlHelpers();
        }

        /// <summary>
        /// Uses a helper supplied by the caller. Dispose still disposes it, so a helper handed to
        /// several objects is disposed when the first of them is.
        /// </summary>
        public DBDepot(SqlHelpers sh)
        {
            sqlh = sh;
        }

        public void Dispose()
        {
            sqlh.Dispose();
        }

        /// <summary>
        /// 产品入库查询Lingq
        /// </summary>
        public List<CDepot> DBDepotQuery()
        {
            // Builds one CDepot per row of the header, detail and Product join. summoney is
            // computed in SQL as price times quantity: price 2.5 and Qty 4 give 10. Like the
            // price, it is kept as text. DISTINCT only drops rows equal in every selected column,
            // so two identical lines on one order show once. CreateUserID comes from the Product
            // row, not from the order header.
            List<CDepot> lcd = new List<CDepot>();
            sql = "select  distinct pro.orderNO  ,p.ProductName,pro.orderID ,pro.storeID,   prod.Qty , p.ProductPrice ,p.CreateUserID ,ProductPrice*Qty as 'summoney',pro.createDateTime   from productReceiveOrder  as pro, productReceiveOrderDetail   as prod , Product  as p where p.ProductID=prod.productID and prod.orderID=pro.orderID  ";
            dr = sqlh.RQuery(sql, null, CommandType.Text);
            while (dr.Read())
            {
                CDepot cd = new CDepot();

                // Convert.ToInt32 throws InvalidCastException on a NULL orderID or Qty, which ends
                // the whole query.
                cd.OrderID = Convert.ToInt32(dr["orderID"]);
                cd.OrderNO = dr["orderNO"].ToString();
                cd.ProductName = dr["ProductName"].ToString();
                cd.StoreID = dr["storeID"].ToString();
                cd.Qty11 = Convert.ToInt32(dr["Qty"]);
                cd.ProductPrice = dr["ProductPrice"].ToString();
                cd.CreateUserID = dr["createUserID"].ToString();
                cd.Summoney = dr["summoney"].ToString();
                cd.CreateDateTime = dr["createDateTime"].ToString();

                lcd.Add(cd);
            }
            dr.Close();
            return lcd;

        }

        /// <summary>
        /// 查询DataSet
        /// </summary>
        public DataSet DBDeporyQueryDataSet()
        {
            // Same join as the list query, but without product name or orderID, and with orderNO
            // renamed PorderNO; the rows come back as a DataSet table named pps.
            sql = "select  distinct pro.orderNO as 'PorderNO' ,pro.storeID,   prod.Qty , p.ProductPrice ,p.CreateUserID ,ProductPrice*Qty as 'summoney',pro.createDateTime   from productReceiveOrder  as pro, productReceiveOrderDetail   as prod , Product  as p where p.ProductID=prod.productID and prod.orderID=pro.orderID  ";
            return sqlh.ExcuteSelect(sql, "pps", null);
        }

        /// <summary>
        /// 查询detail表
        /// </summary>
        public CDepotStandard DBDepotQuery(int orderid)
        {
            // Both tables are filtered on the same order id, so each row pairs the header with one
            // of its lines. Only the first row read is copied, so an order with several lines
            // yields just one of them. An unknown order returns a new CDepotStandard with its
            // default values.
            CDepotStandard cspq = new CDepotStandard();
            List<SqlParameter> lsp = new List<SqlParameter>();
            lsp.Add(new SqlParameter("@orderid", SqlDbType.Int));
            lsp[0].Value = orderid;
            sql = "select a.orderID,a.orderNO,a.storeID,a.createUserID,a.userName,a.createDateTime,b.detailID,b.productID,b.Qty as Qty11 from productReceiveOrder as a,productReceiveOrderDetail as b where a.orderID=@orderid and b.orderID=@orderid";
            dr = sqlh.RQuery(sql, lsp, CommandType.Text);
            if (dr.Read())
            {
                cspq.OrderID = Convert.ToInt32(dr["orderID"]);
                cspq.OrderNO = dr["orderNO"].ToString();
                cspq.StoreID = dr["storeID"].ToString();
                // createUserID and createDateTime must be non-NULL here, unlike the string
                // columns, which ToString turns into text.
                cspq.CreateUserID = Convert.ToInt32(dr["createUserID"]);
                cspq.userName = dr["userName"].ToString();
                cspq.CreateDateTime = Convert.ToDateTime(dr["createDateTime"]);
                cspq.DetailID1 = Convert.ToInt32(dr["DetailID"]);
                cspq.ProductID = Convert.ToInt32(dr["productID"]);
                cspq.Qty11 = Convert.ToInt32(dr["Qty11"]);
            }
            dr.Close();
            return cspq;
        }
        public int DBQty22Query(int productid)
        {
            // Returns productStock.Qty (aliased Qty22) of the product's stock row. Without one, no
            // row is read and 0 is returned.
            int qty22 = 0;
            List<SqlParameter> lsp = new List<SqlParameter>();
            lsp.Add(new SqlParameter("@pid", SqlDbType.Int));
            lsp[0].Value = productid;
            sql = "select c.Qty as Qty22 from productStock as c where c.productID=@pid";
            dr = sqlh.RQuery(sql, lsp, CommandType.Text);
            if (dr.Read())
            {
                qty22 = Convert.ToInt32(dr["Qty22"]);
            }
            dr.Close();
            return qty22;
        }

        public bool DBProductQuery(int productid)
        {
            // Reports whether productStock holds a row for the product: a counts the rows read, so
            // two rows give a = 2 and true, and none gives false. If the first row's Qty cannot be
            // converted, such as NULL, the loop breaks before counting it and the result is false
            // although the row exists.
            bool bl = true;
            int a = 0;
            List<SqlParameter> lsp = new List<SqlParameter>();
            lsp.Add(new SqlParameter("@productid", SqlDbType.Int));
            lsp[0].Value = productid;
            sql = "select productID,Qty from productStock where productID=@productid";
            dr = sqlh.RQuery(sql, lsp, CommandType.Text);
            while (dr.Read())
            {
                try
                {
                    CDepotStandard cds = new CDepotStandard();
                    cds.Qty22 = Convert.ToInt32(dr["Qty"]);
                }
                catch (Exception)
                {

                    break;

                }
                a++;
            }
            dr.Close();
            if (a <= 0) { bl = false; }
            return bl;
        }

        /// <summary>
        /// 产品入库增加Lingq
        /// </summary>
        public void DBDepotInsert(CDepotStandard cs)
        {
            // Stays -1 if the read-back finds no row, and that value is then written as the detail
            // line's orderID.
            int orderid1 = -1;


            List<SqlParameter> lsp = new List<SqlParameter>();
            lsp.Add(new SqlParameter("@orderno", SqlDbType.VarChar, 50));
            lsp[0].Value = cs.OrderNO;
            lsp.Add(new SqlParameter("@storeid", SqlDbType.VarChar, 50));
            lsp[1].Value = cs.StoreID;
            lsp.Add(new SqlParameter("@createuserid", SqlDbType.Int));
            lsp[2].Value = cs.CreateUserID;
            lsp.Add(new SqlParameter("@createdatetime", SqlDbType.DateTime));
            // The stored time is the application clock at insert; cs.CreateDateTime is not used.
            lsp[3].Value = DateTime.Now;
            lsp.Add(new SqlParameter("@userName", SqlDbType.VarChar, 50));
            lsp[4].Value = cs.userName;

            sql = "insert into productReceiveOrder(orderNO,storeID,createUserID,createDateTime,userName) values(@orderno,@storeid,@createuserid,@createdatetime,@userName)";
            sqlh.NonQuery(sql, lsp, CommandType.Text);

            //查询最新的orderID
            // Reads the identity that this connection's insert just made, so a header that another
            // register saves at the same time is not taken for this one.
            dr = sqlh.RQuery("select @@identity as orderID", null, CommandType.Text);
            if (dr.Read())
            {
                orderid1 = Convert.ToInt32(dr["orderID"]);

            }
            dr.Close();



            List<SqlParameter> lsp2 = new List<SqlParameter>();
            lsp2.Add(new SqlParameter("@orderid2", SqlDbType.Int));
            lsp2[0].Value = orderid1;
            lsp2.Add(new SqlParameter("@productid", SqlDbType.Int));
            lsp2[1].Value = cs.ProductID;
            lsp2.Add(new SqlParameter("@qty11", SqlDbType.Int));
            lsp2[2].Value = cs.Qty11;
            // One detail line per call, from cs.ProductID and cs.Qty11.
            sql1 = "insert into productReceiveOrderDetail(orderID,productID,Qty) values(@orderid2,@productid,@qty11)";
            sqlh.NonQuery(sql1, lsp2, CommandType.Text);



        }

        /// <summary>
        /// Adds a stock row with the absolute quantity cs.Qty22; nothing here checks for an
        /// existing row, which DBProductQuery can report.
        /// </summary>
        public void DBStockinsert(CDepotStandard cs)
        {
            List<SqlParameter> lsp3 = new List<SqlParameter>();
            // No size is given, so the parameter size comes from the string value.
            lsp3.Add(new SqlParameter("@storeid", SqlDbType.VarChar));
            lsp3[0].Value = cs.StoreID;
            lsp3.Add(new SqlParameter("@productid", SqlDbType.Int));
            lsp3[1].Value = cs.ProductID;
            lsp3.Add(new SqlParameter("@qty22", SqlDbType.Int));
            lsp3[2].Value = cs.Qty22;
            sql1 = "insert into productStock(storeID,productID,Qty)values(@storeid,@productid,@qty22)";
            sqlh.NonQuery(sql1, lsp3, CommandType.Text);

        }
        /// <summary>
        /// Overwrites the quantity instead of adding to it, on every stock row of the product: a
        /// current 40 with qty22 55 leaves 55.
        /// </summary>
        public void DBQty22Update(int qty22, int productid)
        {
            List<SqlParameter> lsp5 = new List<SqlParameter>();
            lsp5.Add(new SqlParameter("@qty22", SqlDbType.Int));
            lsp5[0].Value = qty22;
            lsp5.Add(new SqlParameter("@productid", SqlDbType.Int));
            lsp5[1].Value = productid;
            sql1 = "update productStock set Qty=@qty22 where productID=@productid";
            sqlh.NonQuery(sql1, lsp5, CommandType.Text);

        }

        /// <summary>
        /// 修改产品数量
        /// </summary>
        public void DBDepotUpdate(CDepotStandard newcs)
        {

            List<SqlParameter> lsp4 = new List<SqlParameter>();
            lsp4.Add(new SqlParameter("@qty11", SqlDbType.Int));
            lsp4[0].Value = newcs.Qty11;
            lsp4.Add(new SqlParameter("@productid", SqlDbType.Int));
            lsp4[1].Value = newcs.ProductID;
            lsp4.Add(new SqlParameter("@orderid", SqlDbType.Int));
            lsp4[2].Value = newcs.OrderID;
            // Matches on orderID alone, so every detail line of the order gets the same Qty and
            // productID.
            sql1 = "update productReceiveOrderDetail set Qty=@qty11,productID=@productid where orderID=@orderid";
            sqlh.NonQuery(sql1, lsp4, CommandType.Text);

        }

        public void DBDepotDelete(int p)
        {
            List<SqlParameter> lsp = new List<SqlParameter>();
            lsp.Add(new SqlParameter("@orderid", SqlDbType.Int));
            lsp[0].Value = p;
            // The header is deleted first and its detail lines second, each in its own NonQuery
            // call.
            sql = "delete from productReceiveOrder where orderID=@orderid";
            sqlh.NonQuery(sql, lsp, CommandType.Text);

            List<SqlParameter> lsp2 = new List<SqlParameter>();
            lsp2.Add(new SqlParameter("@orderid2", SqlDbType.Int));
            lsp2[0].Value = p;
            sql1 = "delete from productReceiveOrderDetail where orderID=@orderid2";
            sqlh.NonQuery(sql1, lsp2, CommandType.Text);

        }

        /// <summary>
        /// 查库存的数值
        /// </summary>
        public List<CDepot> DBStockQuery()
        {
            List<CDepot> lcd = new List<CDepot>();
            // Lists every stock row; stockID is read as an int, while productID and Qty are stored
            // on CDepot as text.
            sql = "select stockID,storeID,productID,Qty from productStock";
            dr = sqlh.RQuery(sql, null, CommandType.Text);
            while (dr.Read())
            {
                CDepot cd = new CDepot();
                cd.StockID = Convert.ToInt32(dr["stockID"]);
                cd.StoreID = dr["storeID"].ToString();
                cd.ProductID = dr["productID"].ToString();
                cd.Qty22 = dr["Qty"].ToString();

                lcd.Add(cd);
            }

            dr.Close();
            return lcd;
        }

        public void DBStocktDelete(int productId)
        {
            List<SqlParameter> lsp5 = new List<SqlParameter>();
            lsp5.Add(new SqlParameter("@productid", SqlDbType.Int));
            lsp5[0].Value = productId;
            // Removes every stock row for the product, whatever its store.
            sql1 = "delete from productStock where productID=@productId";
            sqlh.NonQuery(sql1, lsp5, CommandType.Text);
        }


        /// <summary>
        /// 删除    产品出入库修改页面
        /// </summary>
        public void DBDepotQtyDelete(int productId)
        {
            List<SqlParameter> lsp5 = new List<SqlParameter>();
            lsp5.Add(new SqlParameter("@productid", SqlDbType.Int));
            lsp5[0].Value = productId;
            // Removes the product's detail lines across all orders and leaves their headers in
            // place.
            sql1 = "delete from productReceiveOrderDetail where productID=@productId";
            sqlh.NonQuery(sql1, lsp5, CommandType.Text);

        }

        public bool DBUpdateProQty(CDepot cd)
        {
            // The line must match detailID, orderID and productID together; the bool returned is
            // whatever ExcuteInsertUpdateDelete reports.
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
        public bool DBUpdateProQtyStock(CDepot cd, int QtyOld)
        {
            // Shifts stock by the change in the line quantity instead of resetting it: stock 50,
            // old line Qty 10 and new cd.Qty11 15 give 50 + 15 - 10 = 55. QtyOld must be the
            // line's quantity before the change. Each call applies the difference again, so two
            // calls with the same values add it twice.
            sql = "update productStock set Qty=(Qty+@Qty-@QtyOld) where   productID=@productID";
            List<SqlParameter> lsp = new List<SqlParameter>();
            lsp.Add(new SqlParameter("@Qty", SqlDbType.Int));
            lsp[0].Value = cd.Qty11;
            lsp.Add(new SqlParameter("@productID", SqlDbType.Int));
            lsp[1].Value = cd.ProductID;
            lsp.Add(new SqlParameter("@QtyOld", SqlDbType.Int));
            lsp[2].Value = QtyOld;
            return sqlh.ExcuteInsertUpdateDelete(sql, lsp);
        }

    }
}
