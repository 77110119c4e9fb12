/*
 * Holds a SqlHelpers, either created here or passed in, for product-attribute data access. Dispose
 * is a plain public method because the class does not declare IDisposable, so it must be called
 * explicitly.
 */
using System.Data.SqlClient;
using Common;
using System.Data;

namespace DA
{
    public class DBProductAttr
    {
        private string sql;
        private SqlHelpers sqlh;
        DataSet ds;
        private SqlDataReader dr;
                              
        public DBProductAttr()
        {
            sqlh = new SqlHelpers();
        }

        public DBProductAttr(SqlHelpers helper)
        {
            sqlh = helper;
        }

        public void Dispose()
        {
            sqlh.Dispose();
        }

        public int Update(CProductAttr pa)
        {
            int state = 1;
            return state;
        }

    }
}
