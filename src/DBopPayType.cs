/*
 * Records how each order was paid and reads it back. DBopPayTypeInsert sends one batch that
 * inserts a payment row for an order ID when none exists and otherwise updates it. The batch
 * stamps the current time and the token and machine IDs from PageBase. DBSelectOpPayType lists the
 * pay types stored for an order. Each instance keeps its own SQL text and helper, so disposing one
 * leaves the others working.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CashRegister.Common;
using System.Data;
using System.Data.SqlClient;

namespace DA
{
    public class DBopPayType:IDisposable
    {
        public string sql;
        public SqlHelpers sqlh;
        private DataSet ds;
        private SqlDataReader dr;




        public DBopPayType()
        {
            sqlh = new SqlHelpers();
        }

        public DBopPayType(SqlHelpers sh)
        {
            sqlh = sh;
        }


        public void Dispose()
        {
            sqlh.Dispose();
        }

        #region DBopPayTypeInsert
        /// <summary>
        /// Insert a opPayType Object.
        /// </summary>
        /// <param name="pt"></param>
        /// <returns></returns>
        public int DBopPayTypeInsert(CopPayType pt)
        {
            List<SqlParameter> list = new List<SqlParameter>();

            list.Add(new SqlParameter("@obID", SqlDbType.VarChar, 50));
            list[0].Value = pt.ObID;

            list.Add(new SqlParameter("@PTPaytype", SqlDbType.VarChar, 50));
            list[1].Value = pt.PTPayType;

            list.Add(new SqlParameter("@PTMoney", SqlDbType.VarChar, 50));
            list[2].Value = pt.PTMoney;

            // PTTime is the time of this call, not a value taken from pt, and it is written on
            // update as well as on insert.
            list.Add(new SqlParameter("@PTTime", SqlDbType.DateTime, 50));
            list[3].Value = DateTime.Now;

            list.Add(new SqlParameter("@obj1", SqlDbType.VarChar, 50));
            list[4].Value = "";

            list.Add(new SqlParameter("@obj2", SqlDbType.VarChar, 50));
            list[5].Value = "";

            list.Add(new SqlParameter("@obj3", SqlDbType.VarChar, 50));
            list[6].Value = "";

            list.Add(new SqlParameter("@TokenId", SqlDbType.Int));
            list[7].Value = PageBase.baseTokenId;

            list.Add(new SqlParameter("@MachineId", SqlDbType.Int));
            list[8].Value = PageBase.baseMachineId;
			
			// The existence check looks only at obID, but the update also filters on TokenId and
			// MachineId. A row for that order saved under another token or machine is left
			// unchanged, and nothing is inserted. obj1 to obj3 are set to empty strings only on
			// insert.
			sql = @"
if not exists(select top 1 1 from tkf_KC_OpPayType where obID=@obID)
begin
    insert into tkf_KC_OpPayType(
    [obID],[PTPaytype],[PTMoney],[PTTime],[obj1],[obj2],[obj3],[TokenId],[MachineId])values
    (@obID,@PTPaytype,@PTMoney,@PTTime,@obj1,@obj2,@obj3,@TokenId,@MachineId)
end

else

begin

update tkf_KC_OpPayType set
[PTPaytype]=@PTPaytype
,[PTMoney]=@PTMoney
,[PTTime]=@PTTime

where [TokenId]=@TokenId and [MachineId]=@MachineId and [obID]=@obID


end
";

            return sqlh.ExcuteInsert(sql, list);
		}
		#endregion
		
		#region DBSelectOpPayTypes

        public DataSet DBSelectOpPayType(string obid)
        {
            List<SqlParameter> list = new List<SqlParameter>();
            list.Add(new SqlParameter("@obid", SqlDbType.VarChar, 50));
            list[0].Value = obid;
            sql = "select PTPaytype from tkf_KC_OpPayType where obid=@obid";
            // The result has one table named Newtable with a PTPaytype column and one row per
            // payment stored for the order.
            return sqlh.ExcuteSelect(sql,"Newtable" ,list);
        }
        #endregion
    }
}
