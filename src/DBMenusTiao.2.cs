/*
 * Loads every row of menusTiao into a DataSet, passing menuTiao as the table name to ExcuteSelect,
 * using its own or a passed-in SqlHelpers that Dispose then disposes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.SqlClient;
using System.Data;

namespace DA
{
    public class DBMenusTiao:IDisposable
    {
        private SqlHelpers sqlh;
        private DataSet ds;
        public DBMenusTiao()
        {
            sqlh = new SqlHelpers();
        }
        public DBMenusTiao(SqlHelpers sh)
        {
            this.sqlh = sh;
        }
        public void Dispose()
        {
            sqlh.Dispose();
        }
        public DataSet DBMenusTiaoserch()
        {
            String sql = "select * from menusTiao";
            ds = sqlh.ExcuteSelect(sql, "menuTiao", null);
            return ds;
        }
    }
}
