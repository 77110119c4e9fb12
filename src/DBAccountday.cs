/*
 * Stores, lists and deletes accounting-day records in T_ACCOUNT_DATE. Each record gives a day, its
 * start and end times, creator and updater names and times, a shop ID and two free-text fields.
 * Queries run through a SqlHelpers instance that the object either creates itself or receives, and
 * Dispose disposes that helper in both cases. Listing is limited to the token and machine IDs held
 * in PageBase's static fields, so those must be set before GetAccountByDate is called.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using CashRegister.Common;

namespace DA
{
    public class DBAccountday:IDisposable
    {
        private string sql;
        private SqlHelpers sqlh;
        private SqlDataReader dr;
        #region insert t_Account_date
        /// <summary>
        /// 插入数据
        /// </summary>
        /// <param name="ctacc"></param>
        /// <returns></returns>
        

        private string sqlInsert ="INSERT INTO [T_ACCOUNT_DATE]  ([AccountDay] ,[AccountStart] ,[AccEnd]  ,[createuser] ,[createtime],[updateby],[updatetime],[ShopID],[obj1] ,[obj2],[TokenId],[MachineId]) VALUES  (@AccountDay ,@AccountStart ,@AccountEnd ,@createby ,@createtime ,@updateby ,@updatetime ,@ShopID,@obj1  ,@obj2,@TokenId,@MachineId);";

        public DBAccountday()
        {
            sqlh = new SqlHelpers();
        }
        /// <summary>
        /// The passed helper becomes owned by this object: disposing this object disposes sh too,
        /// so a helper shared with other data classes must not be used after that.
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
            List<SqlParameter> pmsList = new List<SqlParameter>();
            pmsList.Add(new SqlParameter("@AccountDay", System.Data.SqlDbType.DateTime));
            pmsList[0].Value = ctacc.AccountDay;
            pmsList.Add(new SqlParameter("@AccountStart", System.Data.SqlDbType.DateTime));
            pmsList[1].Value = ctacc.AccountStart;
            pmsList.Add(new SqlParameter("@AccountEnd", System.Data.SqlDbType.DateTime));
            pmsList[2].Value = ctacc.AccountEnd;
            pmsList.Add(new SqlParameter("@createby", System.Data.SqlDbType.NVarChar));
            pmsList[3].Value = ctacc.createby;

            pmsList.Add(new SqlParameter("@createtime", System.Data.SqlDbType.DateTime));
            pmsList[4].Value = ctacc.createtime;

            pmsList.Add(new SqlParameter("@updateby", System.Data.SqlDbType.NVarChar));
            pmsList[5].Value = ctacc.updateby;

            pmsList.Add(new SqlParameter("@updatetime", System.Data.SqlDbType.DateTime));
            pmsList[6].Value = ctacc.updatetime;
            pmsList.Add(new SqlParameter("@ShopID", System.Data.SqlDbType.NVarChar));
            pmsList[7].Value = ctacc.ShopID;
            pmsList.Add(new SqlParameter("@obj1", System.Data.SqlDbType.NVarChar));
            pmsList[8].Value = ctacc.obj1;
            pmsList.Add(new SqlParameter("@obj2", System.Data.SqlDbType.NVarChar));
            pmsList[9].Value = ctacc.obj2;
            // The token and machine IDs come from PageBase's static fields rather than from ctacc.
            pmsList.Add(new SqlParameter("@TokenId", System.Data.SqlDbType.NVarChar));
            pmsList[10].Value = PageBase.baseTokenId;
            pmsList.Add(new SqlParameter("@MachineId", System.Data.SqlDbType.NVarChar));
            pmsList[11].Value = PageBase.baseMachineId;


            // Returns whatever ExcuteInsert returns for this insert.
            return sqlh.ExcuteInsert(sqlInsert,pmsList);
        }
        #endregion

        #region 按照日期查询T_Account_date

        /// <summary>
        /// 查询结账记录，按照日期查询
        /// </summary>
        /// <param name="startdate"></param>
        /// <param name="enddate"></param>
        /// <returns></returns>
        private string sqlselectbyDate = "SELECT ID,convert(varchar(10), [AccountDay],120) AccountDay\r\n      ,convert(varchar(19), [AccountStart],120 ) AccountStart \r\n      ,convert(varchar(19), [AccEnd],120 ) AccEnd \r\n      ,DATEDIFF(hour,[AccountStart],[AccEnd]) Timelength\r\n      ,[createuser]\r\n      ,convert(varchar(19), [createtime],120 ) createtime\r\n      ,[updateby]\r\n      ,convert(varchar(19), [updatetime],120 ) updatetime\r\n      ,[ShopID]\r\n      ,[obj1]\r\n      ,[obj2]\r\n  FROM T_ACCOUNT_DATE\r\n where AccountDay between @startdate and @enddate and tokenid=@TokenId and MachineId=@MachineId";
        /// <summary>
        /// Dates are formatted with style 120. AccountDay therefore comes back as a 10-character
        /// yyyy-mm-dd string, and the times as 19-character yyyy-mm-dd hh:mi:ss strings. Timelength
        /// is DATEDIFF in hours, which counts hour boundaries crossed: 08:59 to 09:01 gives 1.
        /// BETWEEN includes both ends, and rows are limited to the current token and machine IDs.
        /// </summary>
        public System.Data.DataTable GetAccountByDate(DateTime startdate, DateTime enddate, out string message)
        {
            // message is always returned empty; this method puts no error text into it.
            message = string.Empty;
            List<SqlParameter> pmsList = new List<SqlParameter>();
            pmsList.Add(new SqlParameter("@startdate", System.Data.SqlDbType.DateTime));
            pmsList[0].Value = startdate;
            pmsList.Add(new SqlParameter("@enddate", System.Data.SqlDbType.DateTime));
            pmsList[1].Value = enddate;
            pmsList.Add(new SqlParameter("@TokenId", System.Data.SqlDbType.NVarChar));
            pmsList[2].Value = PageBase.baseTokenId;
            pmsList.Add(new SqlParameter("@MachineId", System.Data.SqlDbType.NVarChar));
            pmsList[3].Value = PageBase.baseMachineId;
            // Only the first table of the returned DataSet is handed back.
            return sqlh.ExcuteSelect(sqlselectbyDate, "acco", pmsList).Tables[0];
            
        }
        #endregion

        #region 根据ID删除记录
        /// <summary>
        /// 根据ID删除记录
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        private string delsqlbyid="DELETE FROM T_ACCOUNT_DATE WHERE ID=@ID";
        /// <summary>
        /// Deletes the row with this ID and returns the helper's result.
        /// </summary>
        public bool DelAccountDayByID(int id)
        {
            
            List<SqlParameter> pmsList = new List<SqlParameter>();
            pmsList.Add(new SqlParameter("@ID", System.Data.SqlDbType.Int));
            pmsList[0].Value = id;
            return sqlh.ExcuteInsertUpdateDelete(delsqlbyid, pmsList);
        }
        #endregion
    }
}
