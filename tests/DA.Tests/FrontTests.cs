/*
 * Exercises the front-of-house data-access classes against the empty schema that the Db base
 * constructor builds before every test. The areas covered are room types and rooms, opening a room
 * with a bill and ordering dishes on it, front bills and taking items off them, listing and
 * deleting bills, members' bills, checkout and its payment labels, returned dishes, deposits and
 * closing business days. Bill numbers are the "ZD" plus date prefixes below followed by four
 * digits, and the Bill helper of the base class builds those bills. Within a test each assertion
 * depends on the rows that the earlier steps wrote.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using CashRegister.Common;
using Xunit;

namespace DA.Tests
{
    /// <summary>Front of house: rooms and tables, bills, ordering, payment, checkout, deposits, business day.</summary>
    public class FrontTests : Db
    {
        /// <summary>
        /// These prefixes are computed once, when the class is first used. Appending "0001" gives
        /// the first bill number of that day.
        /// </summary>
        private static readonly string Today = "ZD" + DateTime.Today.ToString("yyyyMMdd");
        private static readonly string Yesterday = "ZD" + DateTime.Today.AddDays(-1).ToString("yyyyMMdd");

        /// <summary>
        /// Seeds one dish type and two dishes, which the tests address as ids 1 and 2: 鱼香肉丝 at 28
        /// and 宫保鸡丁 at 32.
        /// </summary>
        private static void Dishes()
        {
            Exec("insert into tkf_KC_MenuType(mtName) values('热菜')");
            Exec("insert into tkf_KC_Menus(mtId, msName, msPrice) values(1, '鱼香肉丝', 28)");
            Exec("insert into tkf_KC_Menus(mtId, msName, msPrice) values(1, '宫保鸡丁', 32)");
        }

        [Fact]
        public void RoomTypesAndRoomsByTypeAndState()
        {
            using (DBRoomsType types = new DBRoomsType())
            {
                types.DBRoomsTypInsert(new CRoomType { CrtName1 = "大厅", CrtLeastCost1 = 0m, CrtMostNumber1 = 4 });
                types.DBRoomsTypInsert(new CRoomType { CrtName1 = "包间", CrtLeastCost1 = 300m, CrtMostNumber1 = 10 });
                // Lookups by name: the test expects 2 for 包间, the second type added, and 1 for 大厅.
                Assert.Equal(2, types.DBRoomsTypeQueryRooms("包间"));
                Assert.Equal(1, types.DBRoomsTypeQueryID("大厅"));
                types.DBRoomsTypeUpdateAmount(1, 0);
                types.DBRoomsTypeUpdateAmount(1, 0);
                // The net result of these three calls on type 1 is checked at 248, where its
                // amount is expected to be 1.
                types.DBRoomsTypeUpdateAmount(1, 1);
                types.DBRoomsTypeUPdate(new CRoomType { CrtId1 = 2, CrtName1 = "雅间", CrtLeastCost1 = 500m, CrtMostNumber1 = 12 });
            }
            using (DBZhuJieMian main = new DBZhuJieMian())
            {
                List<CRoomType> shown = main.DBQueryZhuJieMian();
                Assert.Equal(1, shown.Single(t => t.CrtName1 == "大厅").CrtAmount1);
                Assert.Equal(500m, shown.Single(t => t.CrtName1 == "雅间").CrtLeastCost1);
            }
            using (DBRooms rooms = new DBRooms())
            {
                rooms.DBRoomsInsert(new CRooms { CrName1 = "A1", CrtId1 = 1 });
                rooms.DBRoomsInsert(new CRooms { CrName1 = "A2", CrtId1 = 1 });
                rooms.DBRoomsInsert(new CRooms { CrName1 = "B1", CrtId1 = 2 });
                // Before any state changes, both rooms of type 1 are returned.
                Assert.Equal(2, rooms.DBQueryRooms(1, 0).Count);
                rooms.DBUpdateRooms("占用", "A1");
                rooms.DBUpdateRooms("停用", "B1");
                // With A1 occupied and B1 stopped, asking for type 1 with 1 returns only A1, while
                // asking with 5 returns both rooms of type 1.
                Assert.Equal("A1", Assert.Single(rooms.DBQueryRooms(1, 1)).CrName1);
                Assert.Equal(2, rooms.DBQueryRooms(1, 5).Count);
                Assert.Equal(3, rooms.DBQueryNumRooms(0));
                Assert.Equal(1, rooms.DBQueryNumRooms(1));
                Assert.Equal(1, rooms.DBQueryNumRooms(4));
                // The expected counts across all three rooms are 3 for 0, 1 for 1, 1 for 4 and 0
                // for 2.
                Assert.Equal(0, rooms.DBQueryNumRooms(2));
                // DBRoomsSY joins the room type, so B1 shows the renamed type 雅间.
                Assert.Equal("雅间", rooms.DBRoomsSY().Tables["TRT"].Select("rName='B1'")[0]["rtName"]);
                rooms.DBRoomsUpdate(new CRooms { CrId1 = 2, CrName1 = "A9", CrtId1 = 2 });
                // After A2 becomes A9 in type 2, this query for type 1 is expected to return
                // nothing.
                Assert.Empty(rooms.DBQueryRooms(1, 0));
                rooms.DBRoomsDelete(3);
                // Room 3 (B1) is deleted, which leaves A1 and A9. They are sorted so that the
                // order in which they are returned does not matter.
                Assert.Equal(new[] { "A1", "A9" }, rooms.DBRoomsName().Select(r => r.CrName1).OrderBy(n => n));
            }
            using (DBRoomsType types = new DBRoomsType())
            {
                types.DBRoomsTypeDelete(1);
                Assert.Equal("雅间", Assert.Single(types.DBRoomsTypeQuery()).CrtName1);
            }
        }

        [Fact]
        public void ARoomIsOpenedOrderedAndCleared()
        {
            Dishes();
            Exec("insert into Employees(eName) values('王五')");
            Exec("insert into Rooms(rName, rtId, rtState) values('A1', 1, '空闲')");
            Exec("insert into Rooms(rName, rtId, rtState) values('A2', 1, '空闲')");
            string zd;
            using (DBBillConsume consume = new DBBillConsume())
                zd = consume.DBBillConsumeGetZdId();
            // With no bills yet, the first bill number of the day ends in 0001.
            Assert.Equal(Today + "0001", zd);
            DateTime came = DateTime.Today.AddHours(18), first = came.AddMinutes(10), second = came.AddMinutes(20);
            using (DBRooms rooms = new DBRooms())
                rooms.DBRoomsUpdateSY(new CRooms { CrName1 = "A1", CrtState1 = "占用", CobId1 = zd, CtrDate1 = came, CtrNumber1 = 4, Ceid1 = 1, CtrRemark1 = "" });
            using (DBBillConsume consume = new DBBillConsume())
            {
                consume.DBBillConsumeInsertList(new CBillConsume { CobId1 = zd, CmsId1 = 1, CmsAmount1 = 2, CmsMoney1 = 56m, CmsTime1 = first });
                consume.DBBillConsumeInsertList(new CBillConsume { CobId1 = zd, CmsId1 = 2, CmsAmount1 = 1, CmsMoney1 = 32m, CmsTime1 = second });
                // This line belongs to another bill. It must not show up in the totals or listings
                // for zd.
                consume.DBBillConsumeInsertList(new CBillConsume { CobId1 = "ZD2", CmsId1 = 2, CmsAmount1 = 1, CmsMoney1 = 32m, CmsTime1 = second });
                // The remark is keyed by bill, dish and order time, so only the line ordered at
                // first is changed.
                consume.DBBillConsumeRemark("少辣", zd, 1, first);
                Assert.Equal("少辣", consume.DBBillConsumeIDMingXi(zd).Tables["BillConsume"].Select("msId=1")[0]["msRemark"]);
            }
            using (DBRooms rooms = new DBRooms())
            {
                // Only zd's two lines count: 56 + 32 = 88. The 32 on ZD2 is left out.
                Assert.Equal(88m, decimal.Parse(rooms.DBRoomsFanHuiMoney(zd)));
                Assert.Equal(came, DateTime.Parse(rooms.DBRoomsKaiDangTime("A1")));
                // An unknown room gives an empty string, not null. The same holds for
                // DBRoomsTNameFHID at 309.
                Assert.Equal("", rooms.DBRoomsKaiDangTime("Z9"));
                DataTable lines = rooms.DBRoomsGetKaiDangMingXi("A1").Tables["mote"];
                Assert.Equal(2, lines.Rows.Count);
                // The listing joins in the employee who opened the room.
                Assert.Equal("王五", lines.Rows[0]["eName"]);
                Assert.Equal(zd, rooms.DBRoomsTNameFHID("A1"));
                Assert.Equal("", rooms.DBRoomsTNameFHID("Z9"));
                Assert.Equal(4, Assert.Single(rooms.DBRoomsZY()).CtrNumber1);
                Assert.Equal(came, Assert.Single(rooms.DBRoomsMH("A")).CtrDate1);
            }
            using (DBOpenBills bills = new DBOpenBills())
            {
                // The MMO rows add up to the same 88 as the room's total.
                Assert.Equal(88m, bills.DBOpenBillsRoomsBillList(zd).Tables["MMO"].Rows.Cast<DataRow>().Sum(r => (decimal)r["msMoney"]));
                Assert.Equal(2, bills.DBOpenBillsRoomsBillListbb(zd).Tables[0].Rows.Count);
            }
            using (DBBillConsume consume = new DBBillConsume())
            {
                // Deleting a line also needs the order time to pick it out, as the remark did.
                consume.DBBillConsumeDeleteList(zd, 2, second);
                Assert.Single(consume.DBBillConsumeIDMingXi(zd).Tables["BillConsume"].Rows);
            }
            using (DBRooms rooms = new DBRooms())
            {
                // Clearing the room sets its state to 空闲 with an empty bill number. The room then
                // no longer counts as occupied and has no arrival time.
                rooms.DBRoomsUpdateSY(new CRooms { CrName1 = "A1", CrtState1 = "空闲", CobId1 = "", CtrRemark1 = "" });
                Assert.Empty(rooms.DBRoomsZY());
                Assert.Null(rooms.DBQueryRooms(1, 0).Single(r => r.CrName1 == "A1").CtrDate1);
            }
        }

        [Fact]
        public void FrontBillsAreNumberedOrderedAndTakeItemsOff()
        {
            Dishes();
            using (DBFront front = new DBFront())
            {
                Assert.Equal("1", front.DBGetNewQT());
                // Each call hands out the next front bill number, as a string.
                Assert.Equal("2", front.DBGetNewQT());
                front.DBFrontInsert(new CFront { TId = "ZD1", MsId = 1, MsAmount = 3, MsMoney = 84m, MsTime = DateTime.Now, MsTaste = "微辣" });
                front.DBFrontInsert(new CFront { TId = "ZD1", MsId = 2, MsAmount = 1, MsMoney = 32m, MsTime = DateTime.Now, MsTaste = "" });
                front.DBFrontInsert(new CFront { TId = "ZD2", MsId = 2, MsAmount = 1, MsMoney = 32m, MsTime = DateTime.Now, MsTaste = "" });
            }
            using (DBOpenBills bills = new DBOpenBills())
            {
                Assert.Equal(2, bills.DBOpenBillsFrontBillList("ZD1").Tables["MMF"].Rows.Count);
                Assert.Equal("微辣", bills.DBOpenBillsFrontBillListbb("ZD1").Tables[0].Select("msName='鱼香肉丝'")[0]["msTaste"]);
                // Taking 2 of the 3 fish at 28 each off ZD1 returns 56 and leaves 1 fish worth 28.
                Assert.Equal(56m, bills.DeleteBillItem("ZD1", 1, 2, "cashier"));
                DataRow fish = bills.DBOpenBillsFrontBillListAcount("ZD1").Tables["MMF"].Select("msId=1")[0];
                Assert.Equal(1, fish["msAmount"]);
                Assert.Equal(28m, fish["msMoney"]);
            }
            // The removal is logged with the bill, the number of items taken off and the operator
            // name that was passed in.
            Assert.Equal("cashier", Scalar("select Operator from tkf_KC_DeleteBillItem where obId='ZD1' and Number=2"));
        }

        [Fact]
        public void BillsAreListedByDayFlaggedAndDeleted()
        {
            using (DBOpenBills bills = new DBOpenBills())
            {
                Assert.True(bills.DBOpenBillsInsert(Bill(Yesterday + "0001", 100m)));
                Assert.True(bills.DBOpenBillsInsert(Bill(Today + "0001", 60m)));
                Assert.True(bills.DBOpenBillsInsert(Bill(Today + "0002", 40m)));
                // Bill sets no date, so the bill number is the only field that carries yesterday.
                // The test expects exactly that bill for yesterday's range.
                Assert.Equal(Yesterday + "0001", Assert.Single(bills.DBOpenBillsDateSet(DateTime.Today.AddDays(-1), DateTime.Today.AddDays(-1)).Tables[0].Rows.Cast<DataRow>())["账单号"]);
                Assert.Equal(2, bills.DBOpenBillsDateTable(DateTime.Today, DateTime.Today).Rows.Count);
                Assert.Equal(3, bills.DBOpenBillsDateDateSet(DateTime.Today.AddDays(-1), DateTime.Today).Tables["mms"].Rows.Count);
                Assert.Equal(200m, bills.DBOpenBillsDate(DateTime.Today, DateTime.Today).Sum(b => b.CopMoney1));
                Assert.Empty(bills.DBOpenBillsDate(DateTime.Today.AddDays(1), DateTime.Today.AddDays(1)));

                // Flagging keeps the row but hides it from the day listing. GetById still returns
                // it, with opDeleteFlag "1".
                Assert.True(bills.DBOpenBillsFlagDelete(Today + "0002"));
                Assert.Single(bills.DBOpenBillsDateTable(DateTime.Today, DateTime.Today).Rows);
                Assert.Equal(160m, bills.DBOpenBillsDate(DateTime.Today, DateTime.Today).Sum(b => b.CopMoney1));
                // The general listing is expected to return 2 of the 3 bills once one of them is
                // flagged.
                Assert.Equal(2, bills.DBOpenBillsQuery().Count);
                Assert.Equal("1", bills.GetById(Today + "0002").Tables[0].Rows[0]["opDeleteFlag"]);
                Assert.True(bills.DBOpenBillsDelete(Today + "0002"));
                // DBOpenBillsDelete removes the row itself, so even GetByIdAcount finds nothing.
                // The other bill of the day keeps its 60.
                Assert.Empty(bills.GetByIdAcount(Today + "0002").Tables[0].Rows);
                Assert.Equal(60m, bills.GetById(Today + "0001").Tables[0].Rows[0]["opMoney"]);
            }
        }

        [Fact]
        public void ANewBillNumberAfterADeleteIsNotInUse()
        {
            using (DBOpenBills bills = new DBOpenBills())
            {
                Assert.True(bills.DBOpenBillsInsert(Bill(Today + "0001", 10m)));
                Assert.True(bills.DBOpenBillsInsert(Bill(Today + "0002", 20m)));
                Assert.True(bills.DBOpenBillsDelete(Today + "0001"));
            }
            using (DBBillConsume consume = new DBBillConsume())
                Assert.Equal(Today + "0003", consume.DBBillConsumeGetZdId());
        }

        [Fact]
        public void ABillWithoutAPersonCountIsReadBack()
        {
            COpenBills bill = Bill(Today + "0001", 10m);
            bill.CopPerson1 = null;
            using (DBOpenBills bills = new DBOpenBills())
            {
                Assert.True(bills.DBOpenBillsInsert(bill));
                // A bill stored without a person count reads back with opPerson 0.
                Assert.Equal(0, bills.GetById(Today + "0001").Tables[0].Rows[0]["opPerson"]);
                Assert.Single(bills.DBOpenBillsQuery());
            }
        }

        [Fact]
        public void AMembersBillsByIdCardNameAndSpell()
        {
            Exec("insert into tkf_KC_Members(mId, mgId, mCardNum, mName, mSpell) values('HY1', 1, 'C1', '张三', 'zs')");
            Exec("insert into tkf_KC_Members(mId, mgId, mCardNum, mName, mSpell) values('HY2', 1, 'C2', '李四', 'ls')");
            using (DBOpenBills bills = new DBOpenBills())
            {
                bills.DBOpenBillsInsert(Bill(Today + "0001", 50m, "HY1"));
                bills.DBOpenBillsInsert(Bill(Today + "0002", 70m, "HY1"));
                bills.DBOpenBillsInsert(Bill(Today + "0003", 20m, "HY2"));
                bills.DBOpenBillsInsert(Bill(Today + "0004", 10m));
                // Only the three bills that carry a member are listed. The fourth, with an empty
                // member, is left out.
                Assert.Equal(3, bills.DBOpenBillsMemberBills().Tables["OM"].Rows.Count);
                // 张三's two bills add up to 50 + 70 = 120.
                Assert.Equal(120m, bills.DBOpenBillsMemberNameBills("张三").Tables["OM"].Rows.Cast<DataRow>().Sum(r => (decimal)r["opMoney"]));
                Assert.Equal(Today + "0003", Assert.Single(bills.DBOpenBillsMemberCardNumBills("C2").Tables["OM"].Rows.Cast<DataRow>())["obId"]);
                // The spell prefix "l" matches ls but not zs.
                Assert.Equal("李四", Assert.Single(bills.DBOpenBillsMemberSpell("l").Tables["OM"].Rows.Cast<DataRow>())["mName"]);
                bills.DBOpenBillsFlagDelete(Today + "0001");
                // After bill 0001 is flagged, only the 70 bill of HY1 is listed.
                Assert.Equal(70m, Assert.Single(bills.DBOpenBillsMemberIDBills("HY1").Tables["OM"].Rows.Cast<DataRow>())["opMoney"]);
            }
        }

        [Fact]
        public void CheckoutRecordsTotalsAndLabelsThePayment()
        {
            using (DBOpenBills bills = new DBOpenBills())
            {
                bills.DBOpenBillsInsert(Bill(Today + "0001", 80m));
                bills.DBOpenBillsInsert(Bill(Today + "0002", 40m));
            }
            CPay pay = new CPay();
            pay.addPayaway("现金", 50m);
            pay.addPayaway("会员卡", 30m);
            DateTime at = DateTime.Today.AddHours(12);
            CheckoutMethodDal checkout = new CheckoutMethodDal();
            // CPay gathers the ways of paying. The amount paid is 50 + 30 = 80, and CheckOut
            // returns it.
            Assert.Equal(80m, checkout.CheckOut(new CheckoutMethod { OrderID = Today + "0001", PaymentAmount = pay.payaway.Sum(p => p.Money),
                CashPayment = pay.payaway[0].Money, MSCardPayment = pay.payaway[1].Money, PaymentTime = at }));
            checkout.CheckOut(new CheckoutMethod { OrderID = Today + "0002", PaymentAmount = 40m, VoucherPayment = 40m, PaymentTime = at });
            // No bill was inserted for yesterday, yet this checkout is still recorded and appears
            // in the cash listing below.
            checkout.CheckOut(new CheckoutMethod { OrderID = Yesterday + "0001", PaymentAmount = 20m, CashPayment = 20m, PaymentTime = at.AddDays(-1) });

            // Column 1 of each row holds the amount. The cash rows are 50 from today's bill and 20
            // from yesterday's.
            Assert.Equal(new[] { 20m, 50m }, checkout.CashPayment(null).Tables[0].Rows.Cast<DataRow>().Select(r => Convert.ToDecimal(r[1])).OrderBy(m => m));
            Assert.Equal(30m, checkout.MSCardPayment(null).Tables[0].Select().Max(r => Convert.ToDecimal(r[1])));
            Assert.Equal(40m, checkout.VoucherPayment(null).Tables[0].Select().Max(r => Convert.ToDecimal(r[1])));
            // No checkout used group purchase, yet Max does not throw on the table. So the table
            // has rows, and all of them are 0.
            Assert.Equal(0m, checkout.GroupPurchasePayment(null).Tables[0].Select().Max(r => Convert.ToDecimal(r[1])));

            // The label joins the names of the methods that were used, cash before member card.
            // The same label is written to OpPayType on the bill, as the two checks at 452 show.
            Assert.Equal("现金会员卡", checkout.JudgeOrdersConsumption(new CheckoutMethod { OrderID = Today + "0001" }));
            Assert.Equal("餐卷", checkout.JudgeOrdersConsumption(new CheckoutMethod { OrderID = Today + "0002" }));
            Assert.Equal("现金", checkout.JudgeOrdersConsumption(new CheckoutMethod { OrderID = Yesterday + "0001" }));
            Assert.Equal("现金会员卡", Scalar("select OpPayType from tkf_KC_OpenBills where obId='" + Today + "0001'"));
            Assert.Equal("餐卷", Scalar("select OpPayType from tkf_KC_OpenBills where obId='" + Today + "0002'"));

            // Modifying the checkout of 0002 moves its 40 from voucher to bank card.
            Assert.True(checkout.ModifyOrders(new CheckoutMethod { OrderID = Today + "0002", PaymentAmount = 40m, BankCardPayment = 40m, PaymentTime = at }));
            Assert.Equal(40m, checkout.BankCardPayment(null).Tables[0].Select().Max(r => Convert.ToDecimal(r[1])));
            // Singlestep removes yesterday's checkout, so only one cash row is left.
            Assert.True(checkout.Singlestep(new CheckoutMethod { OrderID = Yesterday + "0001" }));
            Assert.Single(checkout.CashPayment(null).Tables[0].Rows);

            checkout.CheckOut(new CheckoutMethod { OrderID = Today + "0003", PaymentAmount = 50m, CashPayment = 30m, BankCardPayment = 20m, PaymentTime = at });
            checkout.CheckOut(new CheckoutMethod { OrderID = Today + "0004", PaymentAmount = 50m, MSCardPayment = 30m, BankCardPayment = 20m, PaymentTime = at });
            Assert.Equal("现金银行卡", checkout.JudgeOrdersConsumption(new CheckoutMethod { OrderID = Today + "0003" }));
            // The order in the label is cash, then member card, then bank card.
            Assert.Equal("会员卡银行卡", checkout.JudgeOrdersConsumption(new CheckoutMethod { OrderID = Today + "0004" }));
        }

        [Fact]
        public void ReturnedDishesComeOffTheBillAndBackToTheCard()
        {
            // The member's card starts with 50. The bill has 3 fish for 84 and 1 chicken for 32, a
            // total of 116.
            Exec("insert into tkf_KC_Members(mId, mgId, mCardNum, mMoney) values('HY1', 1, 'C1', 50)");
            Exec("insert into tkf_KC_Front(tId, msId, msAmount, msMoney) values('" + Today + "0001', 1, 3, 84)");
            Exec("insert into tkf_KC_Front(tId, msId, msAmount, msMoney) values('" + Today + "0001', 2, 1, 32)");
            using (DBOpenBills bills = new DBOpenBills())
                bills.DBOpenBillsInsert(Bill(Today + "0001", 116m, "HY1"));
            using (DBopPayType pay = new DBopPayType())
                pay.DBopPayTypeInsert(new CopPayType { ObID = Today + "0001", PTPayType = "会员卡", PTMoney = 116m });

            RetreatFoodDal retreat = new RetreatFoodDal();
            Assert.Equal("会员卡", retreat.SelectPayTypeById(new CopPayType { ObID = Today + "0001" }).Tables[0].Rows[0]["PTPaytype"]);
            // The client payment drops by 28 × 2, so 116 − 56 = 60, as checked at 484.
            Assert.True(retreat.UpdateopClientPayAfterRetreat(new COpenBills { CobId1 = Today + "0001", CmId1 = "HY1", CopClientPay1 = 116m }, 28m, 2));
            // The fish line is set to the amount that is left, 1. The chicken line keeps its 1.
            Assert.True(retreat.UpdateFrontByID(new CFront { TId = Today + "0001", MsId = 1, MsAmount = 1 }));
            Assert.True(retreat.InSertIntoDeleteBillItem(new CDeleteBillItem { ObId = Today + "0001", MsId = 1, Number = 2, TotalMoney = 56m, PayType = "会员卡", DeleteTime = DateTime.Now }));
            // The 56 is refunded to the member card: 50 + 56 = 106.
            retreat.UpdateMMoneyById(new Members { mId = "HY1" }, 56m);

            Assert.Equal(60m, Convert.ToDecimal(Scalar("select opClientPay from tkf_KC_OpenBills")));
            Assert.Equal(1, Convert.ToInt32(Scalar("select msAmount from tkf_KC_Front where msId=1")));
            Assert.Equal(1, Convert.ToInt32(Scalar("select msAmount from tkf_KC_Front where msId=2")));
            Assert.Equal(56m, Convert.ToDecimal(Scalar("select TotalMoney from tkf_KC_DeleteBillItem")));
            Assert.Equal(106m, Convert.ToDecimal(Scalar("select mMoney from tkf_KC_Members")));
        }

        [Fact]
        public void DepositsAreBookedFoundMovedAndCancelled()
        {
            DateTime evening = DateTime.Today.AddDays(1).AddHours(18);
            using (DBDestines deposits = new DBDestines())
            {
                deposits.DBDestinesInsert(new CDestines { CdCName1 = "张三", CdCLinkphone1 = "138", CrtName1 = "包间", CtName1 = "B1", CdStartTime1 = evening, CdRemark1 = "订金200" });
                deposits.DBDestinesInsert(new CDestines { CdCName1 = "李四", CdCLinkphone1 = "139", CrtName1 = "包间", CtName1 = "B2", CdStartTime1 = evening, CdRemark1 = "" });
                Assert.Equal(2, deposits.DBDestinesQuery().Count);
                Assert.Equal("B2", Assert.Single(deposits.DBDestinesNameQuery("李四")).CtName1);
                Assert.Empty(deposits.DBDestinesNameQuery("王五"));
                CDestines moved = Assert.Single(deposits.DBDestinesIDQuery("B1"));
                Assert.Equal(evening, moved.CdStartTime1);
                moved.CtName1 = "B3";
                // The row is updated by the CdId1 that was read back, so the same deposit moves
                // from B1 to B3 and keeps its remark.
                deposits.DBDestinesUpdate(moved, moved.CdId1);
                Assert.Empty(deposits.DBDestinesIDQuery("B1"));
                Assert.Equal("订金200", Assert.Single(deposits.DBDestinesIDQuery("B3")).CdRemark1);
                // Cancelling is keyed by table name, so only the deposit on B3 goes away.
                deposits.DBDestinesDelete("B3");
                Assert.Equal("李四", Assert.Single(deposits.DBDestinesQuery()).CdCName1);
            }
        }

        [Fact]
        public void BusinessDaysAreClosedListedAndDeleted()
        {
            DateTime yesterday = DateTime.Today.AddDays(-1);
            CloseDay(yesterday, yesterday.AddHours(9), yesterday.AddHours(23));
            CloseDay(DateTime.Today, DateTime.Today.AddHours(9), DateTime.Today.AddHours(21));
            using (DBAccountday days = new DBAccountday())
            {
                DataTable found = days.GetAccountByDate(yesterday, DateTime.Today, out string message);
                // The range includes both end days, so both closed days are found.
                Assert.Equal(2, found.Rows.Count);
                DataRow first = found.Select("AccountDay='" + yesterday.ToString("yyyy-MM-dd") + "'")[0];
                // Yesterday ran from 9:00 to 23:00, so Timelength is 23 − 9 = 14.
                Assert.Equal(14, first["Timelength"]);
                Assert.Single(days.GetAccountByDate(DateTime.Today, DateTime.Today, out message).Rows);
                // The day is deleted by the ID read from the row, after which yesterday's range is
                // empty.
                Assert.True(days.DelAccountDayByID((int)first["ID"]));
                Assert.Empty(days.GetAccountByDate(yesterday, yesterday, out message).Rows);
            }
        }
    }
}
