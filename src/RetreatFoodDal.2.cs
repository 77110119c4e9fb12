/*
 * Records the database side of taking dishes back from an order: it lowers the customer's payment
 * on the open bill, sets the remaining dish quantity, logs the removed item, looks up the bill's
 * payment type and adjusts a member's card balance. Each method fills the shared SQL text and
 * parameter list, then hands both to SqlHelpers. The methods do not call each other, so the caller
 * chooses which to run and in what order.
 */
#region 命名空间
using System;
using System.Collections.Generic;

using System.Data.SqlClient;
using System.Data;
using Common;
#endregion
namespace DA
{
    public class RetreatFoodDal
    {
        #region 字段
        /// <summary>
        /// One helper instance serves every query made through this object.
        /// </summary>
        SqlHelpers sqlh = new SqlHelpers();
        /// <summary>
        /// Shared by most methods, which clear it before adding their own parameters, so two calls
        /// on one instance must not overlap.
        /// </summary>
        List<SqlParameter> pars = new List<SqlParameter>();
        string sql;
        #endregion
        /// <summary>
        /// 退菜后修改顾客付款金额
        /// </summary>
        /// <param name="cOpenBills"></param>
        /// <param name="Money"></param>
        /// <param name="msAmount"></param>
        /// <returns></returns>
        public bool UpdateopClientPayAfterRetreat(COpenBills cOpenBills,decimal Money,int msAmount)
        {
            // The new value comes from the payment held in the passed object, not the stored
            // column: paid 100, price 12.5 and 2 dishes give 100 - 12.5*2 = 75.
            sql = "update OpenBills set opClientPay=@opClientPay-(@Money*@msAmount) where obid=@@obid and mId=@mId";
            pars.Clear();
            // Parameters are then set by index, so each Add must stay in the order its index
            // expects.
            pars.Add(new SqlParameter("@opClientPay", SqlDbType.Float));
            pars[0].Value = cOpenBills.CopClientPay1;
            pars.Add(new SqlParameter("@@obid", SqlDbType.VarChar, 50));
            pars[1].Value = cOpenBills.CobId1;
            pars.Add(new SqlParameter("@mId", SqlDbType.VarChar, 50));
            pars[2].Value = cOpenBills.CmId1;   
            pars.Add(new SqlParameter("@Money", SqlDbType.Money));
            pars[3].Value = Money;
            pars.Add(new SqlParameter("@msAmount", SqlDbType.Int));
            pars[4].Value =msAmount;
            return sqlh.ExcuteInsertUpdateDelete(sql, pars);
        }
        /// <summary>
        /// 修改数量
        /// </summary>
        /// <param name="cFront"></param>
        /// <returns></returns>
        public bool UpdateFrontByID(CFront cFront)
        {
            // Writes the count as given rather than subtracting, so the caller must pass the
            // quantity that remains.
            sql = "update Front set msAmount=@msAmount where tId=@tId and msId=@msId";
            pars.Clear();
            pars.Add(new SqlParameter("@msAmount", SqlDbType.Int));
            pars[0].Value = cFront.MsAmount;
            pars.Add(new SqlParameter("@tId", SqlDbType.VarChar, 50));
            pars[1].Value = cFront.TId;
            pars.Add(new SqlParameter("@msId", SqlDbType.Int));
            pars[2].Value = cFront.MsId;
            return sqlh.ExcuteInsertUpdateDelete(sql, pars);
        }
        /// <summary>
        /// 插入被删除的菜品的记录
        /// </summary>
        /// <param name="cDeleteBillItem"></param>
        /// <returns></returns>
        public bool InSertIntoDeleteBillItem(CDeleteBillItem cDeleteBillItem)
        {
            // With no column list, the six values must match the table's column order and count
            // exactly.
            sql = "insert into DeleteBillItem values(@obid,@msId,@Number,@TotalMoney,@PayType,@DeleteTime)";
            pars.Clear();
            pars.Add(new SqlParameter("@obid", SqlDbType.NVarChar, 50));
            pars[0].Value = cDeleteBillItem.ObId;
            pars.Add(new SqlParameter("@msId", SqlDbType.Int));
            pars[1].Value = cDeleteBillItem.MsId;
            pars.Add(new SqlParameter("@Number", SqlDbType.Int));
            pars[2].Value = cDeleteBillItem.Number;
            pars.Add(new SqlParameter("@TotalMoney", SqlDbType.Money));
            pars[3].Value = cDeleteBillItem.TotalMoney;
            pars.Add(new SqlParameter("@PayType", SqlDbType.NVarChar, 50));
            pars[4].Value = cDeleteBillItem.PayType;
            pars.Add(new SqlParameter("@DeleteTime", SqlDbType.DateTime));
            pars[5].Value = cDeleteBillItem.DeleteTime;
             return sqlh.ExcuteInsertUpdateDelete(sql, pars);
        }
        /// <summary>
        /// 根据单号查找付款类型
        /// </summary>
        /// <param name="copPayType"></param>
        /// <returns></returns>
        public DataSet SelectPayTypeById(CopPayType copPayType)
        {
            // This local list hides the shared field, which keeps the field's contents unchanged
            // here.
            List<SqlParameter> pars = new List<SqlParameter>();
            sql = "select  PTPaytype from opPayType where obID=@obID";
            pars.Add(new SqlParameter("@obID", SqlDbType.VarChar, 50)); 
            pars[0].Value = copPayType.ObID;
             // The rows come back in a DataSet table named opPayType.
             return sqlh.ExcuteSelect(sql, "opPayType", pars);
        }
        /// <summary>
        /// 更改卡内余额
        /// </summary>
        /// <param name="members"></param>
        /// <param name="money"></param>
        /// <returns></returns>
        public DataSet UpdateMMoneyById(Members members, decimal money)
        {
            // Adds to the current balance, so a negative amount lowers it: 50 plus 20 gives 70.
            sql = "Update Members set  mMoney=mMoney+@money where mId=@mId";
            pars.Clear();
            pars.Add(new SqlParameter("@money", SqlDbType.Money));
            pars[0].Value =money;
            pars.Add(new SqlParameter("@mId", SqlDbType.VarChar, 50));
            pars[1].Value = members.mId;
            return sqlh.ExcuteSelect(sql, "Members", pars);
        }
    }
}
