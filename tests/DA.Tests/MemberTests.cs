/*
 * Tests member handling in DBMembers, DBMemberGrade and DBMemberPayBills, and the table-map
 * classes MemberGradeMap and MembersMap, all against the database. Grades() seeds grade ids 1 and
 * 2, and Member() builds a CMembers whose fields the queries return as columns of an "MMG" table.
 * DBGetNewHY issues member numbers as "HY", the date and a four-digit counter, and top-ups are
 * stored as MemberPayBills rows. Some tests use CloseDay or InCulture from the Db base to set up
 * closed accounting days or a day-first culture.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using CashRegister.Common;
using Xunit;

namespace DA.Tests
{
    /// <summary>Members: cards, grades, top-ups, points, and the table maps.</summary>
    public class MemberTests : Db
    {
        /// <summary>
        /// Grade 1 starts at 0 points with no discount and grade 2 at 1000 points with 0.8; the
        /// tests rely on the ids following this insert order.
        /// </summary>
        private static void Grades()
        {
            using (DBMemberGrade grades = new DBMemberGrade())
            {
                grades.DBMemberGradeInsert(new CMemberGrade { CmgName1 = "普通", CmgStartPoint1 = 0, CmgDiscount1 = 1f });
                grades.DBMemberGradeInsert(new CMemberGrade { CmgName1 = "金卡", CmgStartPoint1 = 1000, CmgDiscount1 = 0.8f });
            }
        }

        /// <summary>
        /// Sets every field the queries read back; the state is "可用" and the start date today, and
        /// tests change these afterwards where needed.
        /// </summary>
        private static CMembers Member(string id, string card, string name, string spell, int grade, DateTime birthday, string phone)
        {
            return new CMembers { CmId1 = id, CmCardNum1 = card, CmName1 = name, CmSpell1 = spell, CmSex1 = "男", CmgId1 = grade,
                CmBirthday1 = birthday, CmLinkphone1 = phone, CmStartDate1 = DateTime.Today, CmState1 = "可用" };
        }

        [Fact]
        public void MembersAreNumberedFoundChangedAndDeleted()
        {
            Grades();
            using (DBMembers members = new DBMembers())
            {
                string first = members.DBGetNewHY();
                // The first number of the day ends in 0001, and after one insert the next ends in
                // 0002.
                Assert.Equal("HY" + DateTime.Today.ToString("yyyyMMdd") + "0001", first);
                members.DBMemberInsert(Member(first, "C001", "张三", "zs", 1, new DateTime(1990, 5, 1), "138"));
                string second = members.DBGetNewHY();
                Assert.EndsWith("0002", second);
                members.DBMemberInsert(Member(second, "C002", "李四", "ls", 2, new DateTime(1985, 12, 30), "139"));

                Assert.Equal(2, members.DBMembersQuery().Tables["MMG"].Rows.Count);
                // The titled variant uses Chinese column headings, so the row is picked by 姓名 and
                // the grade name read from 会员类型.
                Assert.Equal("普通", members.DBMembersQueryWithTitle().Tables["MMG"].Select("姓名='张三'")[0]["会员类型"]);
                // Only 李四 holds grade 2 (金卡) here; after 张三 moves to grade 2, the same query
                // returns two rows.
                Assert.Equal("李四", members.DBMemberDJsQuery("金卡").Tables["MMG"].Rows[0]["mName"]);
                // "z" occurs in the spell "zs" but not in "ls", so exactly one member matches.
                Assert.Equal(first, Assert.Single(members.DBMenusbersQueryMsSpell("z")).CmId1);
                Assert.Equal(second, members.DBMembersCardNumtomIdQuery("C002").Tables["MMG"].Rows[0]["mId"]);
                Assert.Equal("C002", members.DBMembersQuery2(second).Tables["MMG"].Rows[0]["mCardNum"]);
                Assert.Equal("李四", members.DBMemberCardNumQuery("C002").Tables["MMG"].Rows[0]["mName"]);
                Assert.Equal("C001", members.DBMemberNamesQuery("张三").Tables["MMG"].Rows[0]["mCardNum"]);
                Assert.Equal("李四", members.DBMemberNamesQueryPhoneNum("139").Tables["MMG"].Rows[0]["mName"]);
                Assert.Equal("张三", members.DBMemberQueryByPhone("138").Tables["MMG"].Rows[0]["mName"]);
                // The range covers only 1990, which excludes the 1985 birthday, so Single() holds.
                Assert.Equal("张三", members.DBMembersBirthday(new DateTime(1990, 1, 1), new DateTime(1990, 12, 31)).Tables["MMG"].Rows.Cast<DataRow>().Single()["mName"]);

                // The member id stays the same while the card, name, spell, grade and state all
                // change in one update.
                CMembers changed = Member(first, "C009", "张三丰", "zsf", 2, new DateTime(1990, 5, 1), "138");
                changed.CmState1 = "挂失";
                members.DBMemberUpdate(changed);
                // The row is looked up by id because the card number has just changed.
                DataRow row = members.DBMemberIDsQuery(first).Tables["MMG"].Rows[0];
                Assert.Equal("张三丰", row["mName"]);
                Assert.Equal("挂失", row["mState"]);
                Assert.Equal(2, members.DBMemberDJsQuery("金卡").Tables["MMG"].Rows.Count);

                members.DBMembersDelete(second);
                Assert.Equal(first, Assert.Single(members.DBMembersQueryID()).CmId1);
                // After the delete, the old card C002 finds no rows.
                Assert.Empty(members.DBMemberCardNumQuery("C002").Tables["MMG"].Rows);
            }
        }

        [Fact]
        public void ANewMemberNumberAfterADeleteIsNotInUse()
        {
            using (DBMembers members = new DBMembers())
            {
                // Creates three members numbered 0001, 0002 and 0003.
                for (int i = 1; i <= 3; i++)
                    members.DBMemberInsert(Member(members.DBGetNewHY(), "C" + i, "张三", "zs", 1, DateTime.Today, "138"));
                members.DBMembersDelete("HY" + DateTime.Today.ToString("yyyyMMdd") + "0002");
                // With 0002 deleted, 0001 and 0003 remain; a count-based number would be 0003 and
                // clash, so the expected 0004 comes after the highest number in use.
                Assert.EndsWith("0004", members.DBGetNewHY());
            }
        }

        [Fact]
        public void AFailedAddLeavesTheTransactionEndedForTheRetry()
        {
            using (DBMembers members = new DBMembers())
            {
                members.DBMemberInsert(Member("HY1", "C1", "张三", "zs", 1, DateTime.Today, "138"));
                // The member and the top-up bill are added together, and the duplicate id HY1
                // makes the call throw.
                Assert.ThrowsAny<Exception>(() => members.AddMemberAndBills(Member("HY1", "C2", "李四", "ls", 1, DateTime.Today, "139"),
                    new CMemberPayBills { Money = 100m, CardNum = "C2", UserId = 1, Status = "1" }));
                // The retry on the same instance must succeed, and the final count of one bill
                // shows that the failed call kept no bill.
                members.AddMemberAndBills(Member("HY2", "C2", "李四", "ls", 1, DateTime.Today, "139"), new CMemberPayBills { Money = 100m, CardNum = "C2", UserId = 1, Status = "1" });
            }
            Assert.Equal("李四", Scalar("select mName from tkf_KC_Members where mId='HY2'"));
            Assert.Equal(1, Convert.ToInt32(Scalar("select count(*) from MemberPayBills")));
        }

        [Fact]
        public void PointsMoneyStateAndAddresses()
        {
            Grades();
            using (DBMembers members = new DBMembers())
            {
                string hy1 = members.DBGetNewHY();
                members.DBMemberInsert(Member(hy1, "C001", "张三", "zs", 1, new DateTime(1990, 5, 1), "138"));
                string hy2 = members.DBGetNewHY();
                members.DBMemberInsert(Member(hy2, "C002", "李四", "ls", 1, new DateTime(1985, 12, 30), "139"));

                members.DBMembersUpPoint(hy1, 100);
                members.DBMembersUpPoint(hy1, -20);
                // Worked points: 100 - 20 = 80, DBMemBerPoint adds 55 for 55.5, and PointReduce
                // takes 30, so 80 + 55 - 30 = 105.
                members.DBMemBerPoint(hy1, 55.5);
                // PointReduce is keyed by card number and a bill id, and it returns the points
                // taken off.
                Assert.Equal(30, members.PointReduce("C001", 30, "ZD1"));
                Assert.Equal(105, members.DBMemberIDsQuery(hy1).Tables["MMG"].Rows[0]["mPoint"]);
                // A member who never earned points reads 0 rather than null.
                Assert.Equal(0, members.DBMemberIDsQuery(hy2).Tables["MMG"].Rows[0]["mPoint"]);

                Assert.True(members.DBMembersUpMoney(hy1, 200));
                // Balances come back as strings; an unknown member gives "0" rather than null or
                // an exception.
                Assert.Equal(200m, decimal.Parse(members.DBMembersGetMoney(hy1)));
                // After this call, the two balances read 150 and 50.
                members.DBGiveMoney(hy1, 150m, hy2, 50m);
                Assert.Equal(150m, decimal.Parse(members.DBMembersGetMoney(hy1)));
                Assert.Equal(50m, decimal.Parse(members.DBMembersGetMoney(hy2)));
                Assert.Equal("0", members.DBMembersGetMoney("HY9"));

                Assert.True(members.DBMembersUpState(hy2, "停用"));
                members.DBMembersUpAddress(hy2, "一路1号", "二路2号", null);
                DataRow row = members.DBMemberIDsQuery(hy2).Tables["MMG"].Rows[0];
                Assert.Equal("停用", row["mState"]);
                Assert.Equal("二路2号", row["mAddress2"]);
                // The state change touched only hy2.
                Assert.Equal("可用", members.DBMemberIDsQuery(hy1).Tables["MMG"].Rows[0]["mState"]);
            }
        }

        [Fact]
        public void CardsSoldAheadAreActivatedWithTheirTopUps()
        {
            Grades();
            Exec("insert into Users(uName, uPwd, rId) values('cashier', '1', 1)");
            using (DBMembers members = new DBMembers())
            {
                // A card sold in advance has no name, spell or phone, has state "预充" and a balance
                // of 500, and its bill adds 50 as Giving.
                CMembers ahead = Member("HY1", "C100", null, null, 1, DateTime.Today, null);
                ahead.CmState1 = "预充";
                ahead.CmMoney1 = 500;
                members.AddMemberAndBills(ahead, new CMemberPayBills { Money = 500m, Giving = 50m, CardNum = "C100", UserId = 1, Status = "1" });
                members.AddMemberAndBills(Member("HY2", "C200", "李四", "ls", 1, DateTime.Today, "139"), new CMemberPayBills { Money = 100m, CardNum = "C200", UserId = 1, Status = "1" });
                // SureLoad finds the member by card number and fills in the customer's details;
                // for C200, whose member already has a name, 李四 stays.
                members.SureLoad("C100", "王五", "ww", "137", "男");
                members.SureLoad("C200", "赵六", "zl", "136", "女");
                DataRow sold = members.DBMemberCardNumQuery("C100").Tables["MMG"].Rows[0];
                Assert.Equal("王五", sold["mName"]);
                Assert.Equal("可用", sold["mState"]);
                // Activation leaves the balance at 500, because the 50 given stays on the bill.
                Assert.Equal(500m, sold["mMoney"]);
                Assert.Equal("李四", members.DBMemberCardNumQuery("C200").Tables["MMG"].Rows[0]["mName"]);
                // Both bills were added with Status "1", yet both read '0' at this point.
                Assert.Equal(2, Scalar("select count(*) from MemberPayBills where Status='0'"));
            }
            using (DBMemberPayBills bills = new DBMemberPayBills())
                Assert.Equal(550m, bills.GetPayDetail("mpb.CardNum='C100'").Tables["MMU"].Rows.Cast<DataRow>().Sum(r => (decimal)r["mPay"] + (decimal)r["mGiving"]));
        }

        [Fact]
        public void TopUpsByCardDayAndAccount()
        {
            Exec("insert into Users(uName, uPwd, rId) values('cashier', '1', 1)");
            // Supplies the user id 1 and the card C1 that the bills reference; C2 gets no member
            // row.
            Exec("insert into tkf_KC_Members(mId, mgId, mCardNum, mName, mSpell) values('HY1', 1, 'C1', '张三', 'zs')");
            using (DBMemberPayBills bills = new DBMemberPayBills())
            {
                // Add returns the new bill's id, which GetById uses to read it back.
                int id = bills.Add(new CMemberPayBills { Money = 300m, Giving = 30m, CardNum = "C1", UserId = 1 });
                bills.Add(new CMemberPayBills { Money = 200m, Giving = 0m, CardNum = "C1", UserId = 1 });
                bills.Add(new CMemberPayBills { Money = 50m, Giving = 0m, CardNum = "C2", UserId = 1 });
                CMemberPayBills first = bills.GetById(id);
                Assert.Equal(30m, first.Giving);
                Assert.Equal("C1", first.CardNum);
            }
            using (DBMemberPayBills bills = new DBMemberPayBills())
                Assert.Equal(500m, bills.GetListByMemberId("C1").Sum(b => b.Money));
            using (DBMemberPayBills bills = new DBMemberPayBills())
                Assert.Equal(2, bills.GetListByDate("C1", DateTime.Today).Count);
            using (DBMemberPayBills bills = new DBMemberPayBills())
                Assert.Empty(bills.GetListByDate("C1", DateTime.Today.AddDays(-1)));
            using (DBMemberPayBills bills = new DBMemberPayBills())
            {
                DataTable detail = bills.GetPayDetail("").Tables["MMU"];
                // Of the three bills, only the two for C1, the card with a member row, are listed.
                Assert.Equal(2, detail.Rows.Count);
                Assert.Equal("cashier", detail.Rows[0]["mUser"]);
                // The filter text is used as a condition on the alias mpb; only the 300 bill is
                // above 250.
                Assert.Equal(1, bills.GetPayDetail("mpb.Money>250").Tables["MMU"].Rows.Count);
            }

            // Closes yesterday as the accounting day that ends at today's midnight, so every bill
            // falls in the open period after it.
            CloseDay(DateTime.Today.AddDays(-1), DateTime.Today.AddDays(-1), DateTime.Today);
            using (DBMemberPayBills bills = new DBMemberPayBills())
                Assert.Equal(550m, bills.GetAllRechargeMoney(DateTime.Now.AddMinutes(1)));
            using (DBMemberPayBills bills = new DBMemberPayBills())
                Assert.Equal(0m, bills.GetAllRechargeMoneyHistory(DateTime.Today.AddDays(-1)));
            // Closing today through one minute from now moves all three bills into today's
            // accounting day, so its history becomes 550.
            CloseDay(DateTime.Today, DateTime.Today, DateTime.Now.AddMinutes(1));
            using (DBMemberPayBills bills = new DBMemberPayBills())
                Assert.Equal(550m, bills.GetAllRechargeMoneyHistory(DateTime.Today));
        }

        [Fact]
        public void GradesPointsDiscountsAndMembersOfAGrade()
        {
            Grades();
            // Both members are given grade 2, and grade 1 has none.
            Exec("insert into tkf_KC_Members(mId, mgId, mCardNum) values('HY1', 2, 'C1')");
            Exec("insert into tkf_KC_Members(mId, mgId, mCardNum) values('HY2', 2, 'C2')");
            using (DBMemberGrade grades = new DBMemberGrade())
            {
                Assert.Equal(new[] { "普通", "金卡" }, grades.DBMemberGradeQuery().Select(g => g.CmgName1));
                Assert.Equal(1000, grades.DBMemberGradePoint("金卡"));
                Assert.Equal(2, grades.DBMemberGradeID("金卡"));
                // The float discount is compared to three decimal places because 0.8f is not
                // exact.
                Assert.Equal(0.8f, grades.DBMemberGradeDiscount(2), 3);
                // DBMemberGradeSelect counts the members of a grade: 2 for grade 2 and 0 for grade
                // 1.
                Assert.Equal(2, grades.DBMemberGradeSelect(2));
                Assert.Equal(0, grades.DBMemberGradeSelect(1));
                grades.DBMemberGradeUpdate(new CMemberGrade { CmgId1 = 2, CmgName1 = "银卡", CmgStartPoint1 = 500, CmgDiscount1 = 0.9f });
                Assert.Equal("银卡", grades.DBMemberMgName(2));
                Assert.Equal(500, grades.DBMemberGradePoint("银卡"));
                // An unknown grade id gives an empty string rather than null.
                Assert.Equal("", grades.DBMemberMgName(9));
                grades.DBMemberGradeDelete(1);
                Assert.Equal("银卡", Assert.Single(grades.DBMemberGradeQuery()).CmgName1);
            }
        }

        [Fact]
        public void GradeMapAddsFindsChangesAndDeletes()
        {
            MemberGradeMap map = new MemberGradeMap();
            // InsertOneline returns the new identity: 1 for the first grade and 2 for the second.
            Assert.Equal(1, map.InsertOneline(new MemberGrade { mgName = "普通", mgStartPoint = 0, mgDiscount = 1 }));
            Assert.Equal(2, map.InsertOneline(new MemberGrade { mgName = "金卡", mgStartPoint = 1000, mgDiscount = 0.8 }));
            // The index is zero-based, so row 1 is the second grade, 金卡.
            Assert.Equal("金卡", map.GetClassFromTable(map.GetDataSet(), 1).mgName);
            Assert.True(map.UpdateOneline(new MemberGrade { mgId = 2, mgName = "钻石卡", mgStartPoint = 3000, mgDiscount = 0.7 }));
            Assert.Equal(3000, map.GetDataByID("2").mgStartPoint);
            // A part of the value matches: "钻石" finds "钻石卡".
            Assert.Equal(0.7, map.SearchByWord("mgName", "钻石").Single().mgDiscount);
            Assert.Equal(2, map.GetAllColumns().Count);
            Assert.Equal(2, map.GetDataSet().Tables[0].Rows.Count);
            Assert.Null(map.GetDataByID("9"));
            Assert.True(map.DeleteOneline("1"));
            // An empty id list returns false, and "2,,3" is accepted even with an empty entry and
            // the absent id 3.
            Assert.False(map.DeleteSomeLines(""));
            Assert.True(map.DeleteSomeLines("2,,3"));
            Assert.Empty(map.GetAllColumns());
        }

        [Fact]
        public void MembersMapAddsFindsChangesAndDeletes()
        {
            MembersMap map = new MembersMap();
            DateTime birthday = new DateTime(1990, 5, 1);
            // This map returns 1 for each insert, not a rising id.
            Assert.Equal(1, map.InsertOneline(new Members { mId = "HY1", mgId = 1, mCardNum = "C1", mName = "张三", mSex = "男", mBirthday = birthday, mStartDate = DateTime.Today, mState = "可用" }));
            Assert.Equal(1, map.InsertOneline(new Members { mId = "HY2", mgId = 2, mCardNum = "C2", mName = "李四", mSex = "女", mBirthday = birthday, mStartDate = DateTime.Today, mState = "可用" }));
            Assert.True(map.UpdateOneline(new Members { mId = "HY2", mgId = 1, mName = "李四娘", mSex = "女", mPoint = 40, mBirthday = birthday, mStartDate = DateTime.Today, mState = "挂失" }));
            // Both members have grade 1 at this point, and the birthday query is expected to
            // return both once a grade row exists.
            Exec("insert into MemberGrade(mgName) values('普通')");
            using (DBMembers members = new DBMembers())
                Assert.Equal(2, members.DBMembersBirthday(birthday, birthday).Tables["MMG"].Rows.Count);
            Members changed = map.GetDataByID("HY2");
            Assert.Equal("李四娘", changed.mName);
            Assert.Equal(40, changed.mPoint);
            // With an index, one row is returned (index 1 is HY2); without an index, the result
            // holds every row.
            Assert.Equal("李四娘", map.GetMembersNameFromTable(map.GetDataSet(), 1).mName);
            Assert.Equal(birthday, changed.mBirthday);
            Assert.Equal(2, map.GetDataSet("1").Tables[0].Rows.Count);
            Assert.Equal("HY2", map.SearchByWord("mName", "四").Single().mId);
            Assert.Equal(2, map.GetAllColumns().Count);
            Assert.Null(map.GetDataByID("HY9"));
            Assert.True(map.DeleteOneline("HY1"));
            Assert.Equal("HY2", map.GetMembersNameFromTable(map.GetDataSet()).Single().mId);
            // HY3 does not exist, and the call still returns true.
            Assert.True(map.DeleteSomeLines("HY2,HY3"));
            Assert.Empty(map.GetAllColumns());
        }

        [Fact]
        public void MembersMapStoresDatesUnderADayFirstCulture()
        {
            MembersMap map = new MembersMap();
            DateTime birthday = new DateTime(1990, 5, 1);
            // Under a day-first culture, 1 May as text "01/05/1990" could be read as 5 January;
            // reading the exact birthday back checks that day and month survive the insert.
            InCulture("en-GB", () => Assert.Equal(1, map.InsertOneline(new Members { mId = "HY1", mgId = 1, mName = "张三", mBirthday = birthday, mStartDate = DateTime.Today })));
            Assert.Equal(birthday, map.GetDataByID("HY1").mBirthday);
        }
    }
}
