using System;
using System.Data.SqlClient;
using System.Globalization;
using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace DA.Tests
{
    /// <summary>Each test starts on a new database made from db/schema.sql through the stand-in.</summary>
    public abstract class Db
    {
        protected Db()
        {
            TSqlEngine.CreateDatabase(SqlDB.ConnStrLaoDian, Path.Combine(AppContext.BaseDirectory, "db", "schema.sql"));
        }

        protected static object Scalar(string sql)
        {
            using (SqlConnection con = new SqlConnection(SqlDB.ConnStrLaoDian))
            {
                con.Open();
                return new SqlCommand(sql, con).ExecuteScalar();
            }
        }

        /// <summary>A bar bill for two, paid in cash.</summary>
        protected static CashRegister.Common.COpenBills Bill(string id, decimal money, string member = "")
        {
            return new CashRegister.Common.COpenBills { CobId1 = id, TName = "吧台堂食", CmId1 = member, CopMoney1 = money, CopClientPay1 = money, CopPayType1 = "现金", CopPerson1 = "2" };
        }

        /// <summary>Closes a business day through DBAccountday, as the register does.</summary>
        protected static void CloseDay(DateTime day, DateTime start, DateTime end)
        {
            using (DBAccountday days = new DBAccountday())
                days.T_Account_date_Insert(new CashRegister.Common.CTaccount_date { AccountDay = day, AccountStart = start, AccountEnd = end, createtime = end, updatetime = end });
        }

        /// <summary>Runs a step with the register's culture set to the one named, then restores it.</summary>
        protected static void InCulture(string name, Action step)
        {
            CultureInfo culture = CultureInfo.CurrentCulture;
            CultureInfo.CurrentCulture = new CultureInfo(name);
            try
            {
                step();
            }
            finally
            {
                CultureInfo.CurrentCulture = culture;
            }
        }

        protected static void Exec(string sql)
        {
            Assert.True(SqlDB.ExcuteSql(sql), sql);
        }
    }
}
