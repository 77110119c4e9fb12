/*
 * Loads the whole menusTiao table into a DataSet under the table name menuTiao, through a
 * SqlHelpers instance that is disposed with this object.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.SqlClient;
using System.Data;
using CashRegister.Common;

namespace DA
{
    public class DBMenusTiao : IDisposable
    {
        private SqlHelpers sqlh;
        DataSet ds;
        public DBMenusTiao()
        {
            sqlh = new SqlHelpers();
        }

        public DBMenusTiao(SqlHelpers sh)
        {
            sqlh = sh;
        }

        public void Dispose()
        {
            sqlh.Dispose();
        }

        public DataSet DBMenusTiaoserch()
        {
            string s = "select * from menusTiao";
            ds = sqlh.ExcuteSelect(s, "menuTiao", null);
            return ds;
        }
    }
}
