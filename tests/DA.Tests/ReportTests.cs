/*
 * Checks the sales reports of DBOpenBills and DBMenus against seven bills that the constructor
 * seeds, so each expected figure can be traced to the Sale calls. xUnit creates a new instance for
 * each test, so the seeding runs before every test. Most reports come in three forms: one taking a
 * date or a range, an "Acount" form taking a moment and covering the open period after the last
 * closed day (here D1), and an "AcountHistory" form for a closed accounting day (here D0). Bill
 * lines go in through DBFront, and the payments of each bill go into tkf_KC_OpPayType.
 */
using System;
using System.Data;
using System.Linq;
using CashRegister.Common;
using Xunit;

namespace DA.Tests
{
    /// <summary>
    /// Sales reports on two days: D0, whose business day is closed (09:00 to 23:00), and D1, still
    /// open. Each bill is paid in several ways; one bill of D1 is flagged deleted.
    /// </summary>
    public class ReportTests : Db
    {
        /// <summary>
        /// Both days are before today, so a report for today finds nothing.
        /// </summary>
        private static readonly DateTime D0 = DateTime.Today.AddDays(-2), D1 = DateTime.Today.AddDays(-1);

        public ReportTests()
        {
            Exec("insert into tkf_KC_MenuType(mtName) values('热菜')");
            Exec("insert into tkf_KC_MenuType(mtName) values('凉菜')");
            Exec("insert into tkf_KC_Menus(mtId, msName, msPrice, msVipPrice) values(1, '鱼香肉丝', 28, 25)");
            Exec("insert into tkf_KC_Menus(mtId, msName, msPrice, msVipPrice) values(1, '宫保鸡丁', 32, 30)");
            Exec("insert into tkf_KC_Menus(mtId, msName, msPrice, msVipPrice) values(2, '拍黄瓜', 12, 10)");
            // D0 runs from 09:00 to 23:00, and every D0 line falls between 12:00 and 14:00.
            CloseDay(D0, D0.AddHours(9), D0.AddHours(23));
            // Worked reading: bill 1 of D0, eat-in at the bar, total 56 with no card part, 2
            // persons, label 现金, dish 1 ×2 for 56 at 12:00, paid as 30 cash, 20 bank and 6 points.
            Sale(D0, 1, "吧台堂食", 56, 0, "2", "现金", new[] { (1, 2, 56m, 12.0) }, ("现金", 30), ("银行卡", 20), ("积分", 6));
            Sale(D0, 2, "吧台外卖", 24, 16, "1", "会员卡", new[] { (3, 1, 12m, 13.0), (3, 1, 12m, 13.3) }, ("会员卡", 16), ("团购", 5), ("餐券", 3));
            Sale(D0, 3, "外带", 10, 0, "1", "现金", new[] { (3, 1, 10m, 14.0) }, ("现金", 10));
            Sale(D1, 1, "吧台堂食", 44, 10, "3", "银行卡", new[] { (2, 1, 32m, 12.0), (3, 1, 12m, 12.5) }, ("银行卡", 30), ("团购", 4), ("会员卡", 10));
            Sale(D1, 2, "吧台外卖", 28, 0, "1", "现金", new[] { (1, 1, 28m, 19.0) }, ("现金", 18), ("餐券", 8), ("积分", 2));
            Sale(D1, 3, "吧台堂食", 28, 0, "2", "现金", new[] { (1, 1, 28m, 19.5) }, ("现金", 28));
            Sale(D1, 4, "外带", 12, 0, "1", "现金", new[] { (3, 1, 12m, 20.0) }, ("现金", 12));
            // The deleted bill is bill 3 of D1, 28 in cash; some reports below leave it out while
            // others still count it.
            using (DBOpenBills bills = new DBOpenBills())
                Assert.True(bills.DBOpenBillsFlagDelete(Id(D1, 3)));
        }

        private static string Id(DateTime day, int no)
        {
            // Pads the number to four digits, so 3 becomes "0003".
            return "ZD" + day.ToString("yyyyMMdd") + no.ToString("0000");
        }

        /// <summary>A bill with its lines, ordered through the DA classes, its payment label and its payments.</summary>
        private static void Sale(DateTime day, int no, string type, decimal money, decimal card, string persons, string label,
            (int dish, int amount, decimal money, double hour)[] lines, params (string type, int money)[] pays)
        {
            string id = Id(day, no);
            // The client pay is the total minus the card part; for D1 bill 1 that is 44 - 10 = 34.
            using (DBOpenBills bills = new DBOpenBills())
                Assert.True(bills.DBOpenBillsInsert(new COpenBills { CobId1 = id, TName = type, CmId1 = "", CopMoney1 = money, CopClientPay1 = money - card,
                    CopCardPay1 = card, CopPayType1 = label, CopPerson1 = persons }));
            using (DBFront front = new DBFront())
                foreach (var l in lines)
                    front.DBFrontInsert(new CFront { TId = id, MsId = l.dish, MsAmount = l.amount, MsMoney = l.money, MsTime = day.AddHours(l.hour), MsTaste = "" });
            foreach (var p in pays)
                Exec("insert into tkf_KC_OpPayType(obID, PTPaytype, PTMoney, PTTime) values('" + id + "', '" + p.type + "', " + p.money + ", '"
                    + day.AddHours(lines[0].hour).ToString("yyyy-MM-dd HH:mm:ss.fff") + "')");
        }

        /// <summary>The value column of the row whose key column holds key.</summary>
        private static decimal Cell(DataSet ds, string keyColumn, string key, string valueColumn)
        {
            // Single() throws on no match or on several, so each key must occur once in the
            // report.
            return Convert.ToDecimal(ds.Tables[0].Select(keyColumn + "='" + key + "'").Single()[valueColumn]);
        }

        [Fact]
        public void TakingsByPaymentTypeForTheOpenPeriodAndTheClosedDay()
        {
            DateTime now = DateTime.Now.AddMinutes(1);
            using (DBOpenBills bills = new DBOpenBills())
            {
                // The date form reads the bill label: D1 bill 1 is labelled 银行卡 with client pay
                // 34. The Acount form instead sums its 30 bank payment row.
                Assert.Equal(34m, bills.GetAllBankPay(D1));
                Assert.Equal(30m, bills.GetAllBankPayAcount(now));
                // The result must not change with a day-first thread culture.
                InCulture("en-GB", () => Assert.Equal(30m, bills.GetAllBankPayAcount(now)));
                Assert.Equal(20m, bills.GetAllBankPayAcountHistory(D0));
                // A day picked with the time of day still finds its accounting day.
                Assert.Equal(20m, bills.GetAllBankPayAcountHistory(D0.AddHours(15)));
                Assert.Equal(4m, bills.GetAlltuangou(now));
                Assert.Equal(5m, bills.GetAlltuangouHistory(D0));
                Assert.Equal(8m, bills.GetAllcanjuan(now));
                Assert.Equal(3m, bills.GetAllcanjuanHistory(D0));
                Assert.Equal(16m, bills.GetAllCardPay(D0));
                Assert.Equal(10m, bills.GetAllCardPayAcount(now));
                Assert.Equal(16m, bills.GetAllCardPayAcountHistory(D0));
                Assert.Equal(2m, bills.GetPointPayAccount(now));
                Assert.Equal(6m, bills.GetAllPointPayAcountHistory(D0));
                Assert.Equal(40m, bills.GetAllRealPay(D1));
                Assert.Equal(30m, bills.GetAllRealPayAcount(now));
                Assert.Equal(40m, bills.GetAllRealPayAcountHistory(D0));
                Assert.Equal(1, bills.GetAllTakeOut(now));
                Assert.Equal(2, bills.GetAllTakeOutHistory(D0));
                Assert.Equal(0m, bills.GetAllBankPay(DateTime.Today));
                // D1 has no closed day, so its history is 0.
                Assert.Equal(0m, bills.GetAllRealPayAcountHistory(D1));

                DataSet paid = bills.DBOpPayType(D1, DateTime.Today);
                // Cash for the open period is 18 + 12 = 30, leaving out the 28 of the deleted
                // bill.
                Assert.Equal(30m, Cell(paid, "付款类型", "现金", "付款总额"));
                // 30 bank + 4 group + 10 card + 18 cash + 8 coupon + 2 points + 12 cash = 84.
                Assert.Equal(84m, paid.Tables[0].Rows.Cast<DataRow>().Sum(r => Convert.ToDecimal(r["付款总额"])));
                DataSet labels = bills.DBOpenBillPayType1(D0, D1);
                // Bills labelled 现金 across both days total 56 + 10 + 28 + 12 = 106 over 4 bills,
                // without the deleted bill.
                Assert.Equal(106m, Cell(labels, "OpPayType", "现金", "Money"));
                Assert.Equal(4, Cell(labels, "OpPayType", "现金", "Cmoney"));
                Assert.Equal(24m, Cell(labels, "OpPayType", "会员卡", "Money"));
                Assert.Equal(88m, Cell(bills.DBOpenBillPayType1Acount(now), "OpPayType", "银行卡", "Money"));
                Assert.Equal(48m, Cell(bills.DBOpenBillPayType1AcountHistory(D0), "OpPayType", "会员卡", "Money"));
            }
        }

        [Fact]
        public void EatInFiguresAndBillsByTypeForEachPeriod()
        {
            DateTime now = DateTime.Now.AddMinutes(1);
            using (DBOpenBills bills = new DBOpenBills())
            {
                DataSet eat = bills.DBOpenBillQueryEat(D1, D1);
                Assert.Equal(3, eat.Tables[0].Rows.Count);
                // The 现金 column holds the client pay 34 of D1 bill 1, labelled 银行卡, and the 会员卡
                // column holds its card part of 10; the deleted bill adds nothing.
                Assert.Equal(34m, Cell(eat, "tName", "吧台堂食", "现金"));
                Assert.Equal(10m, Cell(eat, "tName", "吧台堂食", "会员卡"));
                Assert.Equal(20m, Cell(bills.DBOpenBillQueryEatAcount(now), "tName", "吧台堂食", "CardPay"));
                Assert.Equal(32m, Cell(bills.DBOpenBillQueryEatAcountHistory(D0), "OpPayType", "会员卡", "CardPay"));
                Assert.Equal(114m, bills.DBOpenBillDateAcountHistory(D0).Sum(b => b.CopMoney1));
                Assert.Equal(128m, bills.DBOpenBillDateAcount(now).Sum(b => b.CopMoney1));

                DataSet types = bills.DBOpenBillPayType(D0, D1);
                // Eat-in totals are 56 + 44 = 100.
                Assert.Equal(100m, Cell(types, "tName", "吧台堂食", "Money"));
                // The average for 吧台外卖 is (24 + 28) / 2 = 26, returned as a two-decimal string.
                Assert.Equal("26.00", types.Tables[0].Select("tName='吧台外卖'")[0]["pinjun"]);
                Assert.Equal(88m, Cell(bills.DBOpenBillPayTypeAcount(now), "tName", "吧台堂食", "Money"));
                Assert.Equal(2, Cell(bills.DBOpenBillPayTypeAcountHistory(D0), "tName", "吧台外卖", "Cmoney"));
            }
        }

        [Fact]
        public void BarTakeAwayAndDeliverySumsAndCounts()
        {
            DateTime now = DateTime.Now.AddMinutes(1);
            using (DBOpenBills bills = new DBOpenBills())
            {
                // On D1 only bill 1 counts as bar eat-in, because bill 3 is deleted.
                Assert.Equal(44m, bills.DBOpenBilTypeBaTai(D1));
                Assert.Equal(56m, bills.DBOpenBilTypeBaTai(D0));
                Assert.Equal(1m, bills.DBOpenBilCountBaTai(D1));
                Assert.Equal(1m, bills.DBOpenBillCountBaTai(D1));
                Assert.Equal(44m, bills.DBOpenBilTypeBaTaiAcount(now));
                Assert.Equal(56m, bills.DBOpenBilTypeBaTaiAcountHistory(D0));
                Assert.Equal(1m, bills.DBOpenBilCountBaTaiAcount(now));
                Assert.Equal(1m, bills.DBOpenBilCountBaTaiAcountHistory(D0));
                // Take-away is bill 4 (12) in the open period and bill 3 of D0 (10) in the closed
                // day.
                Assert.Equal(12m, bills.DBOpenBilTypeWaiDaiAcount(now));
                Assert.Equal(10m, bills.DBOpenBilTypeWaidaiAcountHistory(D0));
                Assert.Equal(1m, bills.DBOpenBilCountWaidaiAcount(now));
                Assert.Equal(1m, bills.DBOpenBilCountWaidaiAcountHistory(D0));
                Assert.Equal(28m, bills.DBOpenBilTypeWaiMai(D1));
                Assert.Equal(1m, bills.DBOpenBilCountWaiMai(D1));
                Assert.Equal(28m, bills.DBOpenBilTypeWaiMaiAcount(now));
                Assert.Equal(24m, bills.DBOpenBilTypeWaiMaiAcountHistory(D0));
                Assert.Equal(1m, bills.DBOpenBillCountWaiMaiAcount(now));
                Assert.Equal(1m, bills.DBOpenBilCountWaiMaiAcountHistory(D0));
                // D1 has no closed day, so it has no history count.
                Assert.Equal(0m, bills.DBOpenBilCountWaiMaiAcountHistory(D1));
            }
        }

        [Fact]
        public void TotalsByHourPeriodAndGuest()
        {
            DateTime now = DateTime.Now.AddMinutes(1);
            using (DBOpenBills bills = new DBOpenBills())
            {
                DataSet hours = bills.DBFrontSumMoney(now);
                // Lines are bucketed by whole hour: 12:00 and 12:30 share "12--13", and 19:00 and
                // 20:00 give the other two buckets.
                Assert.Equal(new[] { "12--13", "19--20", "20--21" }, hours.Tables[0].Rows.Cast<DataRow>().Select(r => (string)r["interval"]));
                // Bill 1's two lines total 32 + 12 = 44.
                Assert.Equal(44m, Cell(hours, "interval", "12--13", "SumMoney"));
                Assert.Equal(3m, Cell(bills.DBFrontSumMoneyPeople(now), "interval", "12--13", "SumPerson"));
                // D0 bill 2 has lines at 13:00 and 13:18, giving 12 + 12 = 24 with its one person
                // counted once.
                Assert.Equal(24m, Cell(bills.DBFrontSumMoneyHistory(D0), "interval", "13--14", "SumMoney"));
                Assert.Equal(1m, Cell(bills.DBFrontSumMoneyHistoryPeople(D0), "interval", "13--14", "SumPerson"));
                DataTable byHour = bills.DBFrontSumMoneyByHour(D0, DateTime.Today).Tables[0];
                // Six rows, one per day and hour: D0 has hours 12, 13 and 14, and D1 has 12, 19
                // and 20. The sum is 202 for all lines minus the 28 of the deleted bill, which
                // gives 174.
                Assert.Equal(6, byHour.Rows.Count);
                Assert.Equal(174m, byHour.Rows.Cast<DataRow>().Sum(r => Convert.ToDecimal(r["金额"])));
                // This total keeps the deleted bill: 44 + 28 + 28 + 12 = 112.
                Assert.Equal(112m, Convert.ToDecimal(bills.DBPeriodSum(D1, DateTime.Today).Tables[0].Rows[0]["总金额"]));

                DataRow average = bills.DBBillAvgMsMoney(D1).Tables["F"].Rows[0];
                // The average is the sum over the persons: 84 / 8 = 10.50, returned as text.
                Assert.Equal("10.50", average["AvgMoney"]);
                Assert.Equal("84.00", average["SumPrice"]);
                Assert.Equal(8, Convert.ToInt32(average["SumPerson"]));
                Assert.Equal(84m, Convert.ToDecimal(bills.DBBillAvgMsMoneyAcount(now).Tables["F"].Rows[0]["SumPrice"]));
                // People in the open period are 3 + 1 + 1 = 5, without the deleted bill's 2.
                Assert.Equal(5, Convert.ToInt32(bills.DBBillAvgMsMoneyAcountPeople(now).Tables["F"].Rows[0]["SumPerson"]));
                Assert.Equal(90m, Convert.ToDecimal(bills.DBBillAvgMsMoneyAcountHistory(D0).Tables["F"].Rows[0]["SumPrice"]));
                Assert.Equal(4, Convert.ToInt32(bills.DBBillAvgMsMoneyAcountHistoryPeople(D0).Tables["F"].Rows[0]["SumPerson"]));
            }
        }

        [Fact]
        public void SalesSummaryReturnsDishesAndOrderCounts()
        {
            DateTime now = DateTime.Now.AddMinutes(1);
            using (DBOpenBills bills = new DBOpenBills())
            {
                Assert.Equal(new[] { Id(D1, 1), Id(D1, 2), Id(D1, 4) }, bills.SalesSummary(D1, DateTime.Today).Tables["mms"].Rows.Cast<DataRow>().Select(r => (string)r["订单号"]).OrderBy(i => i));
                // The range runs up to the end date but not including it, so (D0, D1) returns only
                // the three bills of D0.
                Assert.Equal(3, bills.SalesSummary(D0, D1).Tables["mms"].Rows.Count);
                // SingleStep lists the deleted bill with its 28 as the refund total.
                Assert.Equal(28m, Convert.ToDecimal(bills.SingleStep(D1, DateTime.Today).Tables["mms"].Rows.Cast<DataRow>().Single()["退还总金额"]));
                DataSet dishes = bills.DishesDetail(D1, DateTime.Today);
                // 拍黄瓜 comes from D1 bills 1 and 4, 12 + 12 = 24, and 鱼香肉丝 from bill 2 alone.
                Assert.Equal(24m, Cell(dishes, "菜品", "拍黄瓜", "菜品类别总金额"));
                Assert.Equal(28m, Cell(dishes, "菜品", "鱼香肉丝", "菜品类别总金额"));
                Assert.Equal(3, bills.GetOrderQuantityNow(now));
                Assert.Equal(3, bills.GetOrderQuantityHistory(D0));
                // D1 is not closed, so its history has no orders.
                Assert.Equal(0, bills.GetOrderQuantityHistory(D1));
            }
        }

        [Fact]
        public void SalesByDishTypeAndDish()
        {
            DateTime now = DateTime.Now.AddMinutes(1);
            using (DBMenus menus = new DBMenus())
            {
                DataSet types = menus.DBMenusTypeQuery(D1, D1);
                // The range form keeps the deleted bill: 32 + 28 + 28 = 88.
                Assert.Equal(88m, Cell(types, "mtName", "热菜", "SumMoney"));
                Assert.Equal(2m, Cell(types, "mtName", "凉菜", "SumScalar"));
                // The open-period form drops the deleted bill: 32 + 28 = 60.
                Assert.Equal(60m, Cell(menus.DBMenusTypeQueryACount(now), "mtName", "热菜", "SumMoney"));
                // D0 cold dishes are bill 2's two lines plus bill 3's line, which makes 3
                // portions.
                Assert.Equal(3m, Cell(menus.DBMenusTypeQueryAcountHisTory(D0), "mtName", "凉菜", "SumScalar"));
                // Dish type 1 on D1 includes both 鱼香肉丝 lines, 28 + 28, the deleted bill's among
                // them.
                Assert.Equal(56m, Cell(menus.DBMenusTypeQueryCaiPin(1, D1, D1), "msName", "鱼香肉丝", "Money"));
                Assert.Equal(24m, Cell(menus.DBMenusTypeQueryCaiPinAcount(2, now), "msName", "拍黄瓜", "Money"));
                // On D0, 拍黄瓜 totals 12 + 12 + 10 = 34.
                Assert.Equal(34m, Cell(menus.DBMenusTypeQueryCaiPinAcountHistory(2, D0), "msName", "拍黄瓜", "Money"));
                Assert.Equal(2m, Cell(menus.DBALLMenusTypeQueryCaipin(D1), "msName", "鱼香肉丝", "SumAmount"));
                Assert.Equal(32m, Cell(menus.DBALLMenusTypeQueryCaipinAcount(now), "msName", "宫保鸡丁", "SumMoney"));
                Assert.Equal(56m, Cell(menus.DBALLMenusTypeQueryCaipinAcountHistory(D0), "msName", "鱼香肉丝", "SumMoney"));
            }
        }
    }
}
