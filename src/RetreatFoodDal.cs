/*
 * Writes the database side of returning a dish from an open bill. It lowers the bill's client
 * payment, sets the dish count in the Front table, logs the returned item and adds refunds to a
 * member's balance, and it can also list the bill's payment types. The write methods share the
 * instance fields sql and pars and clear pars before refilling it, so one instance should not run
 * two of them at the same time. Values are set by list index in the order the parameters are
 * added, so inserting or reordering a parameter shifts every later index.
 */
using CashRegister.Common;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;

namespace DA
{
    public class RetreatFoodDal
    {
        /// <summary>
        /// 更改账单数据
        /// </summary>
        /// <param name="cOpenBills"></param>
        /// <param name="Money"></param>
        /// <param name="msAmount"></param>
        /// <returns></returns>
        SqlHelpers sqlh = new SqlHelpers();
        /// <summary>
        /// Shared by every method except SelectPayTypeById. Each method calls Clear first so that
        /// parameters from the previous call are not sent again.
        /// </summary>
        List<SqlParameter> pars = new List<SqlParameter>();
        string sql;

        /// <summary>
        /// The new payment comes from the value passed in cOpenBills, not from the stored column.
        /// For example, CopClientPay1 100, Money 12.5 and msAmount 2 store 75. The result is
        /// whatever ExcuteInsertUpdateDelete reports.
        /// </summary>
        public bool UpdateopClientPayAfterRetreat(COpenBills cOpenBills, decimal Money, int msAmount)
        {
            // The key placeholder is spelled @@obid, and the parameter added for it below must
            // keep the same spelling to bind.
            sql = @"update tkf_KC_OpenBills set opClientPay=@opClientPay-(@Money*@msAmount) where obid=@@obid and mId=@mId";
            pars.Clear();
            pars.Add(new SqlParameter("@opClientPay", SqlDbType.Float));
            pars[0].Value = cOpenBills.CopClientPay1;
            pars.Add(new SqlParameter("@@obid", SqlDbType.VarChar, 50));
            pars[1].Value = cOpenBills.CobId1;
            pars.Add(new SqlParameter("@mId", SqlDbType.VarChar, 50));
            pars[2].Value = cOpenBills.CmId1;
            pars.Add(new SqlParameter("@Money", SqlDbType.Money));
            pars[3].Value = Money;
            pars.Add(new SqlParameter("@msAmount", SqlDbType.Int));
            pars[4].Value = msAmount;
            return sqlh.ExcuteInsertUpdateDelete(sql, pars);
        }
        /// <summary>
        /// 退菜-- 如果只退一道菜，修改 Front表数据
        /// </summary>
        /// <param name="cFront"></param>
        /// <returns></returns>
        public bool UpdateFrontByID(CFront cFront)
        {
            // Writes the count as an absolute value rather than subtracting from it, so
            // cFront.MsAmount must already hold the remaining quantity for that table and dish.
            sql = @"update tkf_KC_Front set msAmount=@msAmount where tId=@tId and msId=@msId";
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
        /// 新插入删除或退菜数据
        /// </summary>
        /// <param name="cDeleteBillItem"></param>
        /// <returns></returns>
        public bool InSertIntoDeleteBillItem(CDeleteBillItem cDeleteBillItem)
        {
            // Operator is written as a literal in the SQL text rather than as a parameter, so
            // nothing in cDeleteBillItem reaches that column.
            sql = @"insert into tkf_KC_DeleteBillItem(
[obId],[msId],[Number],[TotalMoney],[PayType],[DeleteTime],[Operator],[TokenId],[MachineId])
values(@obid,@msId,@Number,@TotalMoney,@PayType,@DeleteTime,'',@TokenId,@MachineId)";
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
            // TokenId and MachineId are taken from the static PageBase values, not from
            // cDeleteBillItem, so they follow the current session rather than the item.
            pars.Add(new SqlParameter("@TokenId", SqlDbType.Int));
            pars[6].Value = PageBase.baseTokenId;
            pars.Add(new SqlParameter("@MachineId", SqlDbType.Int));
            pars[7].Value = PageBase.baseMachineId;
            return sqlh.ExcuteInsertUpdateDelete(sql, pars);
        }
        /// <summary>
        /// 修改单个菜肴作废状态时，查询付款方式
        /// </summary>
        /// <param name="copPayType"></param>
        /// <returns></returns>
        public DataSet SelectPayTypeById(CopPayType copPayType)
        {
            // Uses a local list so that the shared pars of a write method are left untouched. The
            // shared sql field is still overwritten.
            List<SqlParameter> ppars = new List<SqlParameter>();
            sql = @"select  PTPaytype from tkf_KC_OpPayType where obID=@obID";
            ppars.Add(new SqlParameter("@obID", SqlDbType.VarChar, 50));
            ppars[0].Value = copPayType.ObID;
            return sqlh.ExcuteSelect(sql, "tkf_KC_OpPayType", ppars);
        }
        /// <summary>
        /// 修改会员余额退款
        /// </summary>
        /// <param name="member"></param>
        /// <param name="money"></param>
        /// <returns></returns>
        public DataSet UpdateMMoneyById(Members member, decimal money)
        {
            // The refund is added to the stored balance inside SQL, unlike the bill update, which
            // starts from a value passed in. For example, a stored mMoney of 50 and money of 20
            // leave 70.
            sql = @"Update tkf_KC_Members set  mMoney=mMoney+@money where mId=@mId";
            pars.Clear();
            pars.Add(new SqlParameter("@money", SqlDbType.Money));
            pars[0].Value = money;
            pars.Add(new SqlParameter("@mId", SqlDbType.VarChar, 50));
            pars[1].Value = member.mId;
            // The update goes through ExcuteSelect, so the caller receives a DataSet rather than a
            // success flag.
            return sqlh.ExcuteSelect(sql, "tkf_KC_Members", pars);
        }
    }
}
