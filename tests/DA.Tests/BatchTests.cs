using System;
using System.Data.SqlClient;
using System.IO;
using System.Data;
using CashRegister.Common;
using Xunit;

namespace DA.Tests
{
    /// <summary>The T-SQL batches that the DA classes send, run on the stand-in.</summary>
    public class BatchTests : Db
    {
        [Fact]
        public void RefundBillStoresNegativeLines()
        {
            // Only the first bill carries the pay type 退款. Its line is expected back negated (2
            // becomes -2, 30 becomes -30), while the other bill's 45 is stored as given.
            Exec("insert into evnotra_KC_OpenBills(obId, OpPayType) values('ZD202612240001', '退款')");
            Exec("insert into evnotra_KC_OpenBills(obId, OpPayType) values('ZD202612240002', '现金')");
            using (DBFront front = new DBFront())
            {
                front.DBFrontInsert(new CFront { TId = "ZD202612240001", MsId = 1, MsAmount = 2, MsMoney = 30m, MsTime = DateTime.Now, MsTaste = "" });
                front.DBFrontInsert(new CFront { TId = "ZD202612240002", MsId = 1, MsAmount = 3, MsMoney = 45m, MsTime = DateTime.Now, MsTaste = "" });
            }
            Assert.Equal(-2, Convert.ToInt32(Scalar("select msAmount from evnotra_KC_Front where tId='ZD202612240001'")));
            Assert.Equal(-30m, Convert.ToDecimal(Scalar("select msMoney from evnotra_KC_Front where tId='ZD202612240001'")));
            Assert.Equal(45m, Convert.ToDecimal(Scalar("select msMoney from evnotra_KC_Front where tId='ZD202612240002'")));
        }

        [Fact]
        public void OpenBillInsertThenUpdateOnlyForItsOwnRegister()
        {
            using (DBOpenBills bills = new DBOpenBills())
            {
                Assert.True(bills.DBOpenBillsInsert(Bill("ZD202612240001", 100m)));
                Assert.True(bills.DBOpenBillsInsert(Bill("ZD202612240002", 50m)));
                // A second insert with an existing obId updates that bill instead of adding a row,
                // so the count stays 2 and the bill's money becomes 120.
                Assert.True(bills.DBOpenBillsInsert(Bill("ZD202612240001", 120m)));
                Assert.Equal(2, Convert.ToInt32(Scalar("select count(*) from evnotra_KC_OpenBills")));
                Assert.Equal(120m, bills.DBOpenBillsQuery().Find(b => b.CobId1 == "ZD202612240001").CopMoney1);
                // Once the stored TokenId of the second bill is changed directly to 99, the DA
                // object's insert for that obId is expected to report false.
                Exec("update evnotra_KC_OpenBills set TokenId=99 where obId='ZD202612240002'");
                Assert.False(bills.DBOpenBillsInsert(Bill("ZD202612240002", 70m)));
            }
        }

        [Fact]
        public void PayTypeInsertThenUpdate()
        {
            using (DBopPayType pay = new DBopPayType())
            {
                pay.DBopPayTypeInsert(new CopPayType { ObID = "ZD1", PTPayType = "现金", PTMoney = 10m });
                pay.DBopPayTypeInsert(new CopPayType { ObID = "ZD2", PTPayType = "现金", PTMoney = 20m });
                // A repeated ObID replaces the pay type of the existing row, so ZD1 reads 银行卡 and
                // the table still holds two rows.
                pay.DBopPayTypeInsert(new CopPayType { ObID = "ZD1", PTPayType = "银行卡", PTMoney = 10m });
                Assert.Equal("银行卡", pay.DBSelectOpPayType("ZD1").Tables[0].Rows[0][0]);
                Assert.Equal(2, Convert.ToInt32(Scalar("select count(*) from tkf_KC_OpPayType")));
            }
        }

        [Fact]
        public void PayTypeObjectKeepsTheHelperItWasGiven()
        {
            // This is a second database built from the same schema file. The object given a helper
            // for it must write there, so the default database ends up with only ZD1's row.
            const string secondShop = "Data Source=localhost;Initial Catalog=da_tests_second";
            TSqlEngine.CreateDatabase(secondShop, Path.Combine(AppContext.BaseDirectory, "db", "schema.sql"));
            DBopPayType second = new DBopPayType(new SqlHelpers(secondShop));
            using (DBopPayType first = new DBopPayType())
                first.DBopPayTypeInsert(new CopPayType { ObID = "ZD1", PTPayType = "现金", PTMoney = 10m });
            second.DBopPayTypeInsert(new CopPayType { ObID = "ZD2", PTPayType = "现金", PTMoney = 20m });
            Assert.Equal(1, Convert.ToInt32(Scalar("select count(*) from tkf_KC_OpPayType")));
        }

        [Fact]
        public void OrderTakesRecipeOffStockFlooredAtZero()
        {
            // The Bom ids 1 and 2 come from insert order. Dish 5 (Bom 1) needs 2 of product 1 and
            // 3 of product 2, and dish 6 (Bom 2) needs 1 of product 1. For bill ZD1, product 1
            // works out to 10 - 2×2 - 1×1 = 5, and product 2 to 4 - 2×3 = -2, which is expected to
            // be stored as 0.
            Exec("insert into Bom(BomName, menuID) values('鱼香肉丝', 5)");
            Exec("insert into BomDetail(BomID, productID, Qty) values(1, 1, 2)");
            Exec("insert into BomDetail(BomID, productID, Qty) values(1, 2, 3)");
            Exec("insert into productStock(productID, Qty) values(1, 10)");
            Exec("insert into productStock(productID, Qty) values(2, 4)");
            Exec("insert into Bom(BomName, menuID) values('宫保鸡丁', 6)");
            Exec("insert into BomDetail(BomID, productID, Qty) values(2, 1, 1)");
            Exec("insert into evnotra_KC_Front(tId, msId, msAmount) values('ZD1', 5, 2)");
            Exec("insert into evnotra_KC_Front(tId, msId, msAmount) values('ZD1', 6, 1)");
            using (DBOpenBills bills = new DBOpenBills())
                bills.DBProductStockUp("ZD1");
            Assert.Equal(5m, Convert.ToDecimal(Scalar("select Qty from productStock where productID=1")));
            Assert.Equal(0m, Convert.ToDecimal(Scalar("select Qty from productStock where productID=2")));
        }

        [Fact]
        public void InsertJoinedWithSelectIdentityReturnsNewId()
        {
            using (DBMenusAttr attrs = new DBMenusAttr())
            {
                // Insert is expected to return the identity of the row it adds, which is 1 and
                // then 2 on an empty table.
                Assert.Equal(1, attrs.Insert(new CMenusAttr { MenuId = 1, Name = "大份", Price = 5m }));
                Assert.Equal(2, attrs.Insert(new CMenusAttr { MenuId = 1, Name = "小份", Price = 0m }));
            }
        }
    }
}
