/*
 * Reads and writes rows of the T_ACCOUNT_DATE table through a SqlHelpers instance: it inserts one
 * record from a CTaccount_date, lists the records whose AccountDay falls in a date range, and
 * deletes one record by ID. Each method builds a typed SqlParameter list and passes it, with one
 * of the SQL text fields, to the helper. The placeholder names in those fields and the parameter
 * names must therefore stay in step. The helper is either created here or supplied by the caller,
 * and Dispose releases it in both cases.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using Common;
namespace DA
{
 public   class DBAccountday:IDisposable
    {
       private string sql;
       private SqlHelpers sqlh;
       private SqlDataReader dr;

       string sqlInsert = @"INSERT INTO [T_ACCOUNT_DATE]

           ([AccountDay]
           ,[AccountStart]
           ,[AccEnd]

           ,[createuser]
           ,[createtime]
           ,[updateby]
           ,[updatetime]
           ,[ShopID]
                       ,[obj1]
            ,[obj2])
     VALUES
           (@AccountDay
           ,@AccountStart
           ,@AccountEnd
           ,@createby
           ,@createtime
           ,@updateby
           ,@updatetime
           ,@ShopID,@obj1
            ,@obj2);";


       /// <summary>
       /// Dates come back as strings in style 120, which is yyyy-mm-dd for AccountDay and
       /// yyyy-mm-dd hh:mi:ss for the others. Timelength is DATEDIFF in hours, which counts hour
       /// boundaries crossed, so 08:59 to 09:01 gives 1. BETWEEN includes both ends of the range.
       /// </summary>
       string sqlselectbyDate = @"SELECT ID,convert(varchar(10), [AccountDay],120) AccountDay
      ,convert(varchar(19), [AccountStart],120 ) AccountStart 
      ,convert(varchar(19), [AccEnd],120 ) AccEnd 
      ,DATEDIFF(hour,[AccountStart],[AccEnd]) Timelength
      ,[createuser]
      ,convert(varchar(19), [createtime],120 ) createtime
      ,[updateby]
      ,convert(varchar(19), [updatetime],120 ) updatetime
      ,[ShopID]
      ,[obj1]
      ,[obj2]
  FROM T_ACCOUNT_DATE
 where AccountDay between @startdate and @enddate";

       string delsqlbyid = @"DELETE FROM T_ACCOUNT_DATE WHERE ID=@ID";

        public DBAccountday()
        {
            sqlh = new SqlHelpers();
        }

        /// <summary>
        /// Uses a helper owned by the caller, but Dispose still disposes it, so a helper shared
        /// with other objects becomes unusable once this one is disposed.
        /// </summary>
        public DBAccountday(SqlHelpers sh)
        {
            sqlh = sh;
        }
        public void Dispose()
        {
            sqlh.Dispose();
        }

        public int T_Account_date_Insert(CTaccount_date ctacc) 
        {
            int r = 0;
            // Each value is set by index, so the Add order fixes which index holds which
            // parameter, and adding a parameter in the middle shifts every later index.
            List<SqlParameter> lsp = new List<SqlParameter>();
            lsp.Add(new SqlParameter("@AccountDay",SqlDbType.DateTime));
            lsp[0].Value = ctacc.AccountDay ;

            lsp.Add(new SqlParameter("@AccountStart",SqlDbType.DateTime));
            lsp[1].Value = ctacc.AccountStart;

            lsp.Add(new SqlParameter("@AccountEnd",SqlDbType.DateTime));
            lsp[2].Value = ctacc.AccountEnd;
            
            lsp.Add(new SqlParameter("@createby",SqlDbType.NVarChar));
            lsp[3].Value = ctacc.createby;

            lsp.Add(new SqlParameter("@createtime",SqlDbType.DateTime));
            lsp[4].Value = ctacc.createtime;

            lsp.Add(new SqlParameter("@updateby",SqlDbType.NVarChar));
            lsp[5].Value = ctacc.updateby;

            lsp.Add(new SqlParameter("@updatetime",SqlDbType.DateTime));
            lsp[6].Value = ctacc.updatetime;

            lsp.Add(new SqlParameter("@ShopID",SqlDbType.NVarChar));
            lsp[7].Value = ctacc.ShopID;

            lsp.Add(new SqlParameter("@obj1",SqlDbType.NVarChar));
            lsp[8].Value = ctacc.obj1;

            lsp.Add(new SqlParameter("@obj2",SqlDbType.NVarChar));
            lsp[9].Value = ctacc.obj2;


            r = sqlh.ExcuteInsert(sqlInsert, lsp);

            return r;
        }

        public DataTable GetAccountByDate(DateTime startdate,DateTime enddate,out String message) 
        {
            DataTable dt=new DataTable () ;
            // message is set to empty and no path here writes any text into it.
            message = string.Empty;

            List<SqlParameter> lsp= new List<SqlParameter>();
            lsp.Add(new SqlParameter("@startdate",SqlDbType.DateTime));
            lsp[0].Value = startdate;
            lsp.Add(new SqlParameter("@enddate", SqlDbType.DateTime));
            lsp[1].Value = enddate;


        // Only the first table of the returned DataSet is used, and "acco" is the name passed for
        // that table.
        dt = sqlh.ExcuteSelect(sqlselectbyDate,"acco",lsp ).Tables[0];

            



            
            return dt;
        }


        public bool DelAccountDayByID(int id)
        {

            bool r;

            

            List<SqlParameter> lsp=new  List<SqlParameter>();
            lsp.Add(new SqlParameter("@ID",SqlDbType.Int));
            lsp[0].Value = id;



            //接收返回值
            r = sqlh.ExcuteInsertUpdateDelete(delsqlbyid, lsp);


            return r;
        
        }

        
    }
}
