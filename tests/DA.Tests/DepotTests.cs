/*
 * Exercises the stock data-access classes against the empty schema that the Db base constructor
 * builds before every test: stock-in orders and their lines through DBDepot, stock levels,
 * purchase bills and their lines through DBStock and DBStockBillLists, and suppliers through
 * DBFillShops and DBMenus. The constructor seeds two products that the tests refer to as ids 1 and
 * 2. Within a test the steps run in order, and each assertion depends on the rows that the earlier
 * calls left behind.
 */
using System;
using System.Data;
using System.Linq;
using CashRegister.Common;
using Xunit;

namespace DA.Tests
{
    /// <summary>Stock-in orders, stock levels, purchases and their lines, and suppliers.</summary>
    public class DepotTests : Db
    {
        /// <summary>
        /// C# runs the base constructor first, so these two products are added to the freshly built
        /// database: 面粉 at 2.5 and 大米 at 4.
        /// </summary>
        public DepotTests()
        {
            Exec("insert into Product(ProductName, ProductPrice, CreateUserID) values('面粉', 2.5, '7')");
            Exec("insert into Product(ProductName, ProductPrice, CreateUserID) values('大米', 4, '7')");
        }

        /// <summary>
        /// Adds one stock-in order with its single line for the given product and quantity, always
        /// for store 1 and user 3.
        /// </summary>
        private static void Receive(DBDepot depot, string no, int product, int qty)
        {
            depot.DBDepotInsert(new CDepotStandard { OrderNO = no, StoreID = "1", CreateUserID = 3, userName = "王", ProductID = product, Qty11 = qty });
        }

        [Fact]
        public void StockInOrdersAreListedChangedAndDeleted()
        {
            using (DBDepot depot = new DBDepot())
            {
                Receive(depot, "RK1", 1, 4);
                Receive(depot, "RK2", 2, 5);
                Assert.Equal(2, depot.DBDepotQuery().Count);
                CDepot flour = depot.DBDepotQuery().Find(d => d.OrderNO == "RK1");
                // RK1 receives 4 of product 1, which is priced at 2.5, so the listed sum is 4 ×
                // 2.5 = 10. Summoney comes back as a string, which is why it is parsed.
                Assert.Equal(10m, decimal.Parse(flour.Summoney));
                Assert.Equal("面粉", flour.ProductName);
                // The "pps" table holds one row per order here, so there are two rows.
                Assert.Equal(2, depot.DBDeporyQueryDataSet().Tables["pps"].Rows.Count);

                CDepotStandard rice = depot.DBDepotQuery(2);
                Assert.Equal("RK2", rice.OrderNO);
                Assert.Equal(2, rice.ProductID);
                Assert.Equal(5, rice.Qty11);
                // Looking up an id that has no order gives back an object whose OrderID is 0, not
                // null.
                Assert.Equal(0, depot.DBDepotQuery(9).OrderID);

                depot.DBDepotUpdate(new CDepotStandard { OrderID = 2, ProductID = 2, Qty11 = 6 });
                Assert.Equal(6, depot.DBDepotQuery(2).Qty11);
                // The change is keyed by both the detail id and the order id. Detail 2 on order 2
                // matches, so the call reports true.
                Assert.True(depot.DBUpdateProQty(new CDepot { DetailID1 = 2, OrderID = 2, ProductID = "2", Qty11 = 8 }));
                // This call pairs detail 1 with order 2. The check below expects order 2's
                // quantity to stay at 8.
                depot.DBUpdateProQty(new CDepot { DetailID1 = 1, OrderID = 2, ProductID = "2", Qty11 = 1 });
                Assert.Equal(8, depot.DBDepotQuery(2).Qty11);

                depot.DBDepotQtyDelete(1);
                Assert.Equal(1, Scalar("select count(*) from productReceiveOrderDetail"));
                Assert.Equal(2, Scalar("select count(*) from productReceiveOrder"));
                depot.DBDepotDelete(2);
                // DBDepotQuery comes back empty while one header row still exists, so the listing
                // only shows orders that still have a line.
                Assert.Empty(depot.DBDepotQuery());
                Assert.Equal(1, Scalar("select count(*) from productReceiveOrder"));
            }
        }

        [Fact]
        public void StockLevelsAreSetAndShiftedByTheChangeOfALine()
        {
            using (DBDepot depot = new DBDepot())
            {
                // The answer stays false until the product has a stock row.
                Assert.False(depot.DBProductQuery(1));
                depot.DBStockinsert(new CDepotStandard { StoreID = "1", ProductID = 1, Qty22 = 40 });
                depot.DBStockinsert(new CDepotStandard { StoreID = "1", ProductID = 2, Qty22 = 9 });
                Assert.True(depot.DBProductQuery(1));
                Assert.Equal(40, depot.DBQty22Query(1));
                Receive(depot, "RK1", 1, 10);
                // Receiving 10 more of product 1 leaves its stock level at 40. Stock-in orders
                // alone do not move the level.
                Assert.Equal(40, depot.DBQty22Query(1));

                depot.DBQty22Update(50, 1);
                // A line that changes from 10 to 15 shifts the stock by the difference: 50 + (15 −
                // 10) = 55.
                Assert.True(depot.DBUpdateProQtyStock(new CDepot { ProductID = "1", Qty11 = 15 }, 10));
                Assert.Equal(55, depot.DBQty22Query(1));
                // Qty22 is a string that may carry a decimal part, so only the part before the
                // point is compared.
                Assert.Equal("9", depot.DBStockQuery().Find(s => s.ProductID == "2").Qty22.Split('.')[0]);

                depot.DBStocktDelete(1);
                Assert.False(depot.DBProductQuery(1));
                Assert.Single(depot.DBStockQuery());
            }
        }

        [Fact]
        public void PurchasesAreNumberedListedAndDetailed()
        {
            Exec("insert into Employees(eName) values('李采购')");
            Exec("insert into FillShops(fsName) values('菜场')");
            Exec("insert into tkf_KC_Menus(msName, mtId) values('土豆', 1)");
            Exec("insert into tkf_KC_Menus(msName, mtId) values('白菜', 1)");
            using (DBStock stock = new DBStock())
            using (DBStockBillLists lines = new DBStockBillLists())
            {
                string first = stock.GetNewCG();
                // A purchase number is "CG", then today's date as yyyyMMdd, then a four-digit
                // sequence that starts at 0001 while no purchase exists yet.
                Assert.Equal("CG" + DateTime.Today.ToString("yyyyMMdd") + "0001", first);
                stock.DBStockInssert(new CStock { CsId1 = first, CsDate1 = DateTime.Today, CfsId1 = 1, CeId1 = 1, CsMoney1 = 30m, SRemark = "" });
                string second = stock.GetNewCG();
                // After one purchase with today's number has been stored, the next number handed
                // out ends in 0002, even though this second purchase is dated five days back.
                Assert.EndsWith("0002", second);
                stock.DBStockInssert(new CStock { CsId1 = second, CsDate1 = DateTime.Today.AddDays(-5), CfsId1 = 1, CeId1 = 1, CsMoney1 = 8m, SRemark = "" });

                DataTable all = stock.DBStockQuery().Tables["ESF"];
                Assert.Equal(2, all.Rows.Count);
                // The listing joins in the supplier, so fsName appears next to the purchase.
                Assert.Equal("菜场", all.Rows[0]["fsName"]);
                DataTable recent = stock.DBStockDateQuery(DateTime.Today.AddDays(-1), DateTime.Today.AddDays(1)).Tables["ESF"];
                // The range covers yesterday through tomorrow, so the purchase dated five days
                // back is left out.
                Assert.Equal(first, Assert.Single(recent.Rows.Cast<DataRow>())["sId"]);

                lines.DBStockBillListsInsert(new CStockBillLists { SId = first, MsId = 1, MsPrice = 2m, MsAmount = 10, MsMoney = 20m, MsRemark = "" });
                lines.DBStockBillListsInsert(new CStockBillLists { SId = first, MsId = 2, MsPrice = 1m, MsAmount = 10, MsMoney = 10m, MsRemark = "" });
                // A second purchase of a dish on one bill averages its price and adds up the rest.
                lines.DBStockBillListsUpdate(new CStockBillLists { SId = first, MsId = 1, MsPrice = 4m, MsAmount = 5, MsMoney = 20m });
                Assert.Equal(2, lines.DBStockBillListsQueryId(first).Count);
                Assert.Empty(lines.DBStockBillListsQueryId(second));

                DataRow potato = stock.DBStockQueryXX(first).Tables["ESF"].Select("msId=1")[0];
                Assert.Equal("土豆", potato["msName"]);
                // Worked numbers for dish 1 on the first bill: price (2 + 4) / 2 = 3, amount 10 +
                // 5 = 15, money 20 + 20 = 40.
                Assert.Equal(3m, Convert.ToDecimal(potato["msPrice"]));
                Assert.Equal(15, Convert.ToInt32(potato["msAmount"]));
                Assert.Equal(40m, Convert.ToDecimal(potato["msMoney"]));
            }
        }

        [Fact]
        public void SuppliersAreKeptAndFound()
        {
            using (DBFillShops shops = new DBFillShops())
            using (DBMenus menus = new DBMenus())
            {
                shops.DBFillShopsInsert(new CFillShops { CfsName1 = "绿叶菜场", FsSpell = "lycc", CfsLinkman1 = "张", CfsLinkphone1 = "1", CfsAddress1 = "东街", CfsRemark1 = "" });
                shops.DBFillShopsInsert(new CFillShops { CfsName1 = "海鲜行", FsSpell = "hxh", CfsLinkman1 = "刘", CfsLinkphone1 = "2", CfsAddress1 = "西街", CfsRemark1 = "" });
                Assert.Equal(2, shops.DBFillShopsQuery().Count);
                // The spell search "hx" matches hxh but not lycc.
                Assert.Equal("海鲜行", Assert.Single(shops.DBFillShopsSpell("hx")).CfsName1);
                // DBFillShopXX finds suppliers by linkman. An unknown name gives an empty list
                // rather than null.
                Assert.Equal("东街", Assert.Single(shops.DBFillShopXX("张")).CfsAddress1);
                Assert.Empty(shops.DBFillShopXX("赵"));

                // The update is keyed by CfsId1 2, so the row for 海鲜行 is renamed and gets the new
                // phone number.
                shops.DBFillShopsUpdate(new CFillShops { CfsId1 = 2, CfsName1 = "海鲜批发行", FsSpell = "hxpfh", CfsLinkman1 = "刘", CfsLinkphone1 = "3", CfsAddress1 = "西街", CfsRemark1 = "" });
                Assert.Equal("3", shops.DBFillShopXX("刘")[0].CfsLinkphone1);

                menus.InsertNewGys("鲜肉铺", "孙", "4", "南街", "");
                // InsertNewGys adds a third supplier to the same rows that DBFillShops lists.
                // Searching "鲜" finds 海鲜批发行 and 鲜肉铺, so the name can match anywhere in it.
                Assert.Equal(2, menus.QueryGys("鲜").Tables[0].Rows.Count);
                Assert.Empty(menus.QueryGys("无此").Tables[0].Rows);
                menus.DelGys(3);
                shops.DBFillShopIdDelete(1);
                // DelGys removes supplier 3 and DBFillShopIdDelete removes supplier 1, which
                // leaves only the renamed one.
                Assert.Equal("海鲜批发行", Assert.Single(shops.DBFillShopsQuery()).CfsName1);
            }
        }
    }
}
