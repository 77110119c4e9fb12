/*
 * Saves front-of-house order lines and obtains new bill numbers for the current machine. Bill
 * numbers come from a stored procedure run through a separate data-access helper, while line
 * inserts go through this instance's SqlHelpers. The machine and token identities are read from
 * static PageBase values, so these have to be set before either method is called.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Pub.Common;
using CashRegister.Common;
using System.Collections.Generic;

namespace DA
{
    public class DBFront:IDisposable
    {
        private string sql;
        private SqlHelpers sqlh;
        
        public DBFront()
        {
            sqlh = new SqlHelpers();
        }

        public DBFront(SqlHelpers sh)
        {
            sqlh = sh;
        }
        public void Dispose()
        {
            sqlh.Dispose();
        }
        //获取新的 单据ID
        public string DBGetNewQT()
        {          
            // The procedure receives a title of the form "machineid=" plus the current machine id,
            // and an integer output parameter named @result.
            SqlParameter[] prams = 
			{  
			   XDbHelper.MakeInParam("@title", SqlDbType.NVarChar, 0, ("machineid=" + PageBase.baseMachineId.ToString())),   
                XDbHelper.MakeOutParam("@result", SqlDbType.Int, 4)
			 };
            // The procedure's string result is turned into an int and back into a string; for
            // example, "1023" comes back as "1023".
            int billNumber = TypeConverter.ObjectToInt32(EVNOTRA.DataAccess.CommonSql.RunProReturnString(SqlDB.ConnBrilatorCanyin,"GetContractOrderNo", 1, prams));                                 
            return billNumber.ToString();
        } 

        public void DBFrontInsert(CFront f)
        { 
            // The parameter names @mssId and @mssMoney differ from the column names msId and
            // msMoney; the script maps them explicitly.
            List<SqlParameter> paras = new List<SqlParameter>();
            paras.Add(new SqlParameter("@tId", SqlDbType.VarChar, 20));
            paras[0].Value = f.TId;
            paras.Add(new SqlParameter("@mssId", SqlDbType.Int));
            paras[1].Value = f.MsId;
            paras.Add(new SqlParameter("@msAmount", SqlDbType.Int));
            paras[2].Value = f.MsAmount;
            paras.Add(new SqlParameter("@mssMoney", SqlDbType.Decimal));
            paras[3].Value = f.MsMoney;
            paras.Add(new SqlParameter("@msTime", SqlDbType.DateTime));
            paras[4].Value = f.MsTime;
            paras.Add(new SqlParameter("@msTaste", SqlDbType.VarChar, 20));
            paras[5].Value = f.MsTaste;
            paras.Add(new SqlParameter("@TokenId", SqlDbType.Int));
            paras[6].Value = PageBase.baseTokenId;
            paras.Add(new SqlParameter("@MachineId", SqlDbType.Int));
            paras[7].Value = PageBase.baseMachineId;
            // Looks up the pay type of the open bill whose obId equals the line's tId. When it
            // equals the literal in the script, amount and money are stored negated, so amount 2
            // and money 30.00 become -2 and -30.00. If no bill row matches, @PayType stays NULL,
            // the comparison fails and the values are stored as given. createtime always comes
            // from the server clock, while msTime comes from the caller.
            sql = @"
declare @PayType nvarchar(50)
select @PayType=opPayType from evnotra_KC_OpenBills where obId=@tId

if @PayType='退款'
    begin
        insert into evnotra_KC_Front(
        [tId],[msId],[msAmount],[msMoney],[msTime],[msTaste],[createtime],TokenId,MachineId)values
        (@tId,@mssId,(-1) * @msAmount,(-1) *@mssMoney,@msTime,@msTaste,getdate(),@TokenId,@MachineId)
    end
else

    begin
        insert into evnotra_KC_Front(
        [tId],[msId],[msAmount],[msMoney],[msTime],[msTaste],[createtime],TokenId,MachineId)values
        (@tId,@mssId,@msAmount,@mssMoney,@msTime,@msTaste,getdate(),@TokenId,@MachineId)
    end

";
            sqlh.NonQuery(sql, paras, CommandType.Text);
        }         
    }
}
