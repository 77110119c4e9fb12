/*
 * Holds a SqlHelpers instance for product attributes, created here or passed in. Update takes a
 * CProductAttr and returns 1 without running any query, and Dispose disposes the helper.
 */
using CashRegister.Common;
using System.Data;
using System.Data.SqlClient;


namespace DA
{
    public class DBProductAttr
    {
        private string sql;
        private SqlHelpers sqlh;
        DataSet ds;
        SqlDataReader dr;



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



        #region ProductAttr
        public int Update(CProductAttr pa)
        {
            return 1;
        }
        #endregion
    }
}
