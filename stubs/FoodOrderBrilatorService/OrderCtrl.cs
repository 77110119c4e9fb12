/*
 * Stand-in (stubs/) for the other server's web service DA.FoodOrderBrilatorService, which cannot
 * be had here. GetLaodianDataSet runs the SQL it is given on the database of the connection string
 * "FoodOrderBrilatorService" in the configuration and returns the rows; the header is taken as
 * given.
 */
using System.Configuration;
using System.Data;
using System.Data.SqlClient;

namespace DA.FoodOrderBrilatorService
{
    public class TKFSoapHeader
    {
        public int MemId { get; set; }
        public string UserName { get; set; }
        public string PassWord { get; set; }
    }

    public class OrderCtrl
    {
        public TKFSoapHeader TKFSoapHeaderValue { get; set; }

        public DataSet GetLaodianDataSet(string StrSql)
        {
            DataSet ds = new DataSet();
            new SqlDataAdapter(StrSql, ConfigurationManager.ConnectionStrings["FoodOrderBrilatorService"].ConnectionString).Fill(ds);
            return ds;
        }
    }
}
