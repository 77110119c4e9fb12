using System;
using System.Data.SqlClient;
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

        protected static void Exec(string sql)
        {
            Assert.True(SqlDB.ExcuteSql(sql), sql);
        }
    }
}
