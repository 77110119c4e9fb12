/*
 * Exercises the generic data helpers against the database through ADO.NET: an instance of
 * SqlHelpers that keeps one connection and an optional transaction across calls, the static SqlDB
 * and SqlExecution helpers, and a query sent through a web service. Each test writes through a
 * helper and then reads back, either through the helper itself or through the Exec and Scalar
 * members of the Db base class. The expected counts and identity values assume that each test
 * starts with empty tables whose identities begin at 1.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using Xunit;

namespace DA.Tests
{
    /// <summary>The generic helpers: SqlHelpers, SqlDB, SqlExecution and the web-service query.</summary>
    public class HelperTests : Db
    {
        private static List<SqlParameter> Name(string name)
        {
            return new List<SqlParameter> { new SqlParameter("@n", name) };
        }

        [Fact]
        public void SqlHelpersRunsStatementsOnOneConnection()
        {
            using (SqlHelpers h = new SqlHelpers())
            {
                // The stored procedure runs before any Roles row exists, and the test only needs
                // the call not to throw.
                h.NonQuery("DelGys", new List<SqlParameter> { new SqlParameter("@fsId", 1) }, CommandType.StoredProcedure);
                Assert.True(h.ExcuteInsertUpdateDelete("insert into Roles(rName) values(@n)", Name("收银")));
                // The expected 2 is the identity of the second Roles row, the first insert having
                // taken 1, so ExcuteInsert returns the new key rather than a row count.
                Assert.Equal(2, h.ExcuteInsert("insert into Roles(rName) values(@n)", Name("经理")));
                // The literal rId=2 relies on the identity asserted just above.
                h.NonQuery("update Roles set rName=@n where rId=2", Name("店长"), CommandType.Text);
                // The reader is closed before the next command runs, because a connection holds
                // only one open reader unless MARS is enabled.
                SqlDataReader dr = h.RQuery("select rName from Roles order by rId", null, CommandType.Text);
                List<string> names = new List<string>();
                while (dr.Read()) names.Add(dr.GetString(0));
                dr.Close();
                // Rows come back by rId: role 1 keeps its inserted name and role 2 shows its
                // updated name.
                Assert.Equal(new[] { "收银", "店长" }, names);
                // The second argument names the filled table, so the result is read as
                // Tables["r"].
                DataSet ds = h.ExcuteSelect("select * from Roles where rName=@n", "r", Name("店长"));
                Assert.Equal(2, ds.Tables["r"].Rows[0]["rId"]);
                // Passing the existing DataSet adds the "all" table to it, so the set now holds
                // "r" and "all".
                h.ExcuteSelect("select * from Roles", "all", null, ds);
                Assert.Equal(2, ds.Tables.Count);
            }
        }

        [Fact]
        public void TransactionStoresAllStatementsOnCommit()
        {
            using (SqlHelpers h = new SqlHelpers())
            {
                h.BeginTransaction();
                h.ExcuteInsertUpdateDelete("insert into Roles(rName) values(@n)", Name("甲"));
                h.ExcuteInsertUpdateDelete("insert into Roles(rName) values(@n)", Name("乙"));
                h.CommitTransaction();
            }
            // The count is read after the helper is disposed, so it reflects only what the commit
            // stored.
            Assert.Equal(2, Convert.ToInt32(Scalar("select count(*) from Roles")));
        }

        [Fact]
        public void FailedStatementInTransactionRollsBackTheRest()
        {
            using (SqlHelpers h = new SqlHelpers())
            {
                h.BeginTransaction();
                h.ExcuteInsertUpdateDelete("insert into Roles(rName) values(@n)", Name("甲"));
                // The failing insert throws, and h is disposed without a commit; the count of 0
                // that follows shows the first insert was undone too.
                Assert.ThrowsAny<Exception>(() => h.ExcuteInsertUpdateDelete("insert into NoTable values(1)", null));
            }
            Assert.Equal(0, Convert.ToInt32(Scalar("select count(*) from Roles")));
        }

        [Fact]
        public void SqlDbRunsStatementsQueriesAndProcedures()
        {
            Assert.True(SqlDB.ExcuteSql("insert into Roles(rName) values('收银')"));
            // SqlDB.ExcuteSql reports a failed statement as false instead of throwing.
            Assert.False(SqlDB.ExcuteSql("insert into NoTable values(1)"));
            Assert.Equal("收银", SqlDB.Query("select rName from Roles").Tables[0].Rows[0][0]);
            Assert.True(SqlDB.ExcutePro("Pro_InsertNewUser", new[] {
                new SqlParameter("@uName", "li"), new SqlParameter("@RealName", "李"),
                new SqlParameter("@uPwd", "1"), new SqlParameter("@rId", 1) }));
            SqlParameter id = new SqlParameter("@id", SqlDbType.VarChar, 20) { Direction = ParameterDirection.Output };
            // Worked value: the first generated bill of the day is "ZD", then the eight-digit
            // date, then the counter 0001, returned from the output parameter.
            Assert.Equal("ZD" + DateTime.Now.ToString("yyyyMMdd") + "0001", SqlDB.ExcutePro("pro_getNewZD", id));
            DataSet ds = new DataSet();
            // sqlDa returns an adapter that the caller fills itself.
            SqlDB.sqlDa("select * from Users").Fill(ds);
            Assert.Equal("li", ds.Tables[0].Rows[0]["uName"]);
        }

        [Fact]
        public void SqlExecutionRunsBatchesAndSelects()
        {
            Assert.True(SqlExecution.ExecuteBatchSql(new List<string> { "insert into Roles(rName) values('甲')", "insert into Roles(rName) values('乙')" }));
            // The batch runs as one unit: it fails on the missing table, and the count of 2 on the
            // next check shows that its '丙' insert was not kept.
            Assert.False(SqlExecution.ExecuteBatchSql(new List<string> { "insert into Roles(rName) values('丙')", "insert into NoTable values(1)" }));
            Assert.Equal(2, SqlExecution.SelectAllColumns("Roles").Tables[0].Rows.Count);
            Assert.Equal(1, SqlExecution.SelectNeedColumns("rName", "Roles").Tables[0].Columns.Count);
            Assert.True(SqlExecution.ExecuteSqlNoReturnedData("delete from Roles where rName='甲'"));
            Assert.Equal("乙", SqlExecution.ExecuteSqlReturnedData("select rName from Roles").Tables[0].Rows[0][0]);
            // Unlike the bool-returning statement helpers, the select helpers throw on a missing
            // table.
            Assert.ThrowsAny<Exception>(() => SqlExecution.ExecuteSqlReturnedData("select rName from NoTable"));
            Assert.ThrowsAny<Exception>(() => SqlExecution.SelectAllColumns("NoTable"));
            Assert.ThrowsAny<Exception>(() => SqlExecution.SelectNeedColumns("rName", "NoTable"));
            bool[] stored = new bool[100];
            // One hundred inserts run in parallel through the static helper, and every call must
            // return true while the others run.
            System.Threading.Tasks.Parallel.For(0, stored.Length, i => stored[i] = SqlExecution.ExecuteSqlNoReturnedData("insert into Roles(rName) values('丁')"));
            Assert.All(stored, Assert.True);
        }

        [Fact]
        public void WebServiceQueryReturnsRows()
        {
            Exec("insert into Roles(rName) values('收银')");
            // The row written by Exec must come back through the web-service path, so that path
            // reads the same database.
            Assert.Equal("收银", SqlDB.GetLaodianDataSetByWS("select rName from Roles").Tables[0].Rows[0][0]);
        }
    }
}
