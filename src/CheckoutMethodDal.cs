/*
 * Records, totals and labels how bills were paid. Each order has a CheckoutMethod row holding the
 * total, an amount for each of five payment methods, and a payment time. The five summary queries
 * each total one method per PaymentTime. CheckOut inserts a row, Singlestep deletes an order's
 * rows, and ModifyOrders rewrites them in place. JudgeOrdersConsumption reads an order's row back
 * and builds a text label from the methods with positive amounts, keeping it in the shared
 * copenbills field and calling JudgeOrderType after each piece is added.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.SqlClient;
using CashRegister.Common;

namespace DA
{
    public class CheckoutMethodDal
    {
        /// <summary>
        /// Holds the SQL text of the current call; each method assigns it just before handing it to
        /// sqlh, so its value only matters within that one call.
        /// </summary>
        private string sql;
        /// <summary>
        /// Every query in this class runs through this helper, which is created together with the
        /// object.
        /// </summary>
        private SqlHelpers sqlh = new SqlHelpers();
        /// <summary>
        /// Carries the payment-type label to JudgeOrderType. JudgeOrdersConsumption starts the
        /// label afresh in CopPayType1 for each order and builds it, and JudgeOrderType reads
        /// CopPayType1 and CobId1.
        /// </summary>
        private COpenBills copenbills = new COpenBills();

        #region 结账统计
        /// <summary>
        /// 现金支付汇总
        /// </summary>
        /// <param name="checkoutmethod"></param>
        /// <returns></returns>
        public DataSet CashPayment(CheckoutMethod checkoutmethod)
        {
            // The query takes no parameters, so the list stays empty. Rows with CashPayment >= 0
            // are grouped by exact PaymentTime, so two payments share a total only when their
            // times are equal. The summed column comes back without a name, so it is best read by
            // index 1.
            List<SqlParameter> pms = new List<SqlParameter>();
            sql = "select PaymentTime, sum(CashPayment) from CheckoutMethod where CashPayment>=0 group by PaymentTime";
            return sqlh.ExcuteSelect(sql, "CheckoutMethod", pms);
        }

        /// <summary>
        /// 会员卡支付汇总
        /// </summary>
        /// <param name="checkoutmethod"></param>
        /// <returns></returns>
        public DataSet MSCardPayment(CheckoutMethod checkoutmethod)
        {
            // Same shape as the cash total, but sums MSCardPayment per PaymentTime; rows with a
            // negative member-card amount are left out.
            List<SqlParameter> pms = new List<SqlParameter>();
            sql = "select PaymentTime, sum(MSCardPayment) from CheckoutMethod where MSCardPayment>=0 group by PaymentTime";
            return sqlh.ExcuteSelect(sql, "CheckoutMethod", pms);
        }

        /// <summary>
        /// 银行卡支付汇总
        /// </summary>
        /// <param name="checkoutmethod"></param>
        /// <returns></returns>
        public DataSet BankCardPayment(CheckoutMethod checkoutmethod)
        {
            // Same shape as the cash total, but sums BankCardPayment per PaymentTime; rows with a
            // negative amount are left out.
            List<SqlParameter> pms = new List<SqlParameter>();
            sql = "select PaymentTime, sum(BankCardPayment) from CheckoutMethod where BankCardPayment>=0 group by PaymentTime";
            return sqlh.ExcuteSelect(sql, "CheckoutMethod", pms);
        }

        /// <summary>
        /// 代金券支付汇总
        /// </summary>
        /// <param name="checkoutmethod"></param>
        /// <returns></returns>
        public DataSet VoucherPayment(CheckoutMethod checkoutmethod)
        {
            // Same shape as the cash total, but sums VoucherPayment per PaymentTime; rows with a
            // negative amount are left out.
            List<SqlParameter> pms = new List<SqlParameter>();
            sql = "select PaymentTime, sum(VoucherPayment) from CheckoutMethod where VoucherPayment>=0 group by PaymentTime";
            return sqlh.ExcuteSelect(sql, "CheckoutMethod", pms);
        }

        /// <summary>
        /// 团购支付汇总
        /// </summary>
        /// <param name="checkoutmethod"></param>
        /// <returns></returns>
        public DataSet GroupPurchasePayment(CheckoutMethod checkoutmethod)
        {
            // Same shape as the cash total, but sums GroupPurchasePayment per PaymentTime; rows
            // with a negative amount are left out.
            List<SqlParameter> pms = new List<SqlParameter>();
            sql = "select PaymentTime, sum(GroupPurchasePayment) from CheckoutMethod where GroupPurchasePayment>=0 group by PaymentTime";
            return sqlh.ExcuteSelect(sql, "CheckoutMethod", pms);
        }

        /// <summary>
        /// 结账
        /// </summary>
        /// <param name="checkmethod"></param>
        /// <returns></returns>
        public decimal CheckOut(CheckoutMethod checkmethod)
        {
            // The values are positional, so the table's columns must run OrderID, PaymentAmount,
            // the five method amounts, then PaymentTime. Adding or reordering a table column
            // changes what this insert writes.
            sql = "insert into CheckoutMethod  values(@0,@1,@2,@3,@4,@5,@6,@7)";
            List<SqlParameter> pms = new List<SqlParameter>();
            pms.Add(new SqlParameter("@0", checkmethod.OrderID));
            pms.Add(new SqlParameter("@1", checkmethod.PaymentAmount));
            pms.Add(new SqlParameter("@2", checkmethod.CashPayment));
            pms.Add(new SqlParameter("@3", checkmethod.MSCardPayment));
            pms.Add(new SqlParameter("@4", checkmethod.BankCardPayment));
            pms.Add(new SqlParameter("@5", checkmethod.VoucherPayment));
            pms.Add(new SqlParameter("@6", checkmethod.GroupPurchasePayment));
            pms.Add(new SqlParameter("@7", checkmethod.PaymentTime));
            // The helper throws on any failure, so the amount below is returned only once the row
            // is stored.
            sqlh.ExcuteInsertUpdateDelete(sql, pms);
            // Returns the amount the caller passed in rather than anything read back from the
            // table; a PaymentAmount of 120.50 comes back as 120.50.
            return checkmethod.PaymentAmount;
        }

        /// <summary>
        /// 出现销售差异修改订单后结账
        /// </summary>
        /// <param name="checkmethod"></param>
        /// <returns></returns>
        public bool Singlestep(CheckoutMethod checkmethod)
        {
            // Removes every payment row carrying this OrderID, not just one. The bool returned is
            // the helper's result for the delete.
            sql = "delete from CheckoutMethod where OrderID=@0";
            List<SqlParameter> pms = new List<SqlParameter>();
            pms.Add(new SqlParameter("@0", checkmethod.OrderID));
            return sqlh.ExcuteInsertUpdateDelete(sql, pms);
        }

        public bool ModifyOrders(CheckoutMethod checkmethod)
        {
            // SqlParameter binds by name, so the parameters below can be added in any order. Here
            // @0 is PaymentTime and @7 is OrderID, the reverse of CheckOut, where @0 is OrderID.
            // Every row with the OrderID receives the same new values.
            sql = "update CheckoutMethod set PaymentAmount=@1,CashPayment=@2,MSCardPayment=@3,BankCardPayment=@4,VoucherPayment=@5,GroupPurchasePayment=@6,PaymentTime=@0 where OrderID=@7";
            List<SqlParameter> pms = new List<SqlParameter>();
            pms.Add(new SqlParameter("@7", checkmethod.OrderID));
            pms.Add(new SqlParameter("@1", checkmethod.PaymentAmount));
            pms.Add(new SqlParameter("@2", checkmethod.CashPayment));
            pms.Add(new SqlParameter("@3", checkmethod.MSCardPayment));
            pms.Add(new SqlParameter("@4", checkmethod.BankCardPayment));
            pms.Add(new SqlParameter("@5", checkmethod.VoucherPayment));
            pms.Add(new SqlParameter("@6", checkmethod.GroupPurchasePayment));
            pms.Add(new SqlParameter("@0", checkmethod.PaymentTime));
            return sqlh.ExcuteInsertUpdateDelete(sql, pms);
        }

        /// <summary>
        /// Writes the label to the bill's OpPayType. Takes no arguments and works only from
        /// the shared copenbills object, so CopPayType1 and CobId1 must hold the current label and
        /// bill ID before each call.
        /// </summary>
        public void JudgeOrderType()
        {
            sql = "update tkf_KC_OpenBills set OpPayType=@0 where obId=@obid";
            List<SqlParameter> pms = new List<SqlParameter>();
            pms.Add(new SqlParameter("@0", copenbills.CopPayType1));
            pms.Add(new SqlParameter("@obid", copenbills.CobId1));
            sqlh.ExcuteInsertUpdateDelete(sql, pms);
        }
        public string JudgeOrdersConsumption(CheckoutMethod checkmethod)
        {
            // Reads the five method amounts for one order and uses only the first row returned. An
            // order with no row makes Rows[0] throw before any label is built. A NULL amount makes
            // Convert.ToDecimal throw, because DBNull cannot be converted.
            sql = "select CashPayment,MSCardPayment,BankCardPayment,VoucherPayment,GroupPurchasePayment from  CheckoutMethod  where OrderID=@0";
            List<SqlParameter> pms = new List<SqlParameter>();
            pms.Add(new SqlParameter("@0", checkmethod.OrderID));
            copenbills.CobId1 = checkmethod.OrderID;
            copenbills.CopPayType1 = "";
            DataSet ds = sqlh.ExcuteSelect(sql, "CheckoutMethod", pms);
            // The amounts are written back onto the caller's object, and the branches below test
            // those copies.
            checkmethod.CashPayment = Convert.ToDecimal(ds.Tables[0].Rows[0]["CashPayment"]);
            checkmethod.MSCardPayment = Convert.ToDecimal(ds.Tables[0].Rows[0]["MSCardPayment"]);
            checkmethod.BankCardPayment = Convert.ToDecimal(ds.Tables[0].Rows[0]["BankCardPayment"]);
            checkmethod.VoucherPayment = Convert.ToDecimal(ds.Tables[0].Rows[0]["VoucherPayment"]);
            checkmethod.GroupPurchasePayment = Convert.ToDecimal(ds.Tables[0].Rows[0]["GroupPurchasePayment"]);
            // The outer branch is chosen by the first positive amount, checked in the order cash,
            // member card, bank card, voucher. Inside a branch, each other method with a positive
            // amount is added in turn. For example, cash 50, member card 20, bank card 0 and
            // voucher 30 gives 现金会员卡餐卷.
            if (checkmethod.CashPayment > 0)
            {
                copenbills.CopPayType1 = copenbills.CopPayType1 + "现金";
                // JudgeOrderType runs after every piece is added, each time seeing the label as
                // built so far.
                this.JudgeOrderType();
                if (checkmethod.MSCardPayment > 0)
                {
                    copenbills.CopPayType1 = copenbills.CopPayType1 + "会员卡";
                    this.JudgeOrderType();
                }
                if (checkmethod.BankCardPayment > 0)
                {
                    copenbills.CopPayType1 = copenbills.CopPayType1 + "银行卡";
                    this.JudgeOrderType();
                }
                if (checkmethod.VoucherPayment > 0)
                {
                    copenbills.CopPayType1 = copenbills.CopPayType1 + "餐卷";
                    this.JudgeOrderType();
                }
                if (checkmethod.GroupPurchasePayment > 0)
                {
                    copenbills.CopPayType1 = copenbills.CopPayType1 + "团购";
                    this.JudgeOrderType();
                }
            }
            else if (checkmethod.MSCardPayment > 0)
            {
                copenbills.CopPayType1 = copenbills.CopPayType1 + "会员卡";
                this.JudgeOrderType();
                if (checkmethod.CashPayment > 0)
                {
                    copenbills.CopPayType1 = copenbills.CopPayType1 + "现金";
                    this.JudgeOrderType();
                }
                if (checkmethod.BankCardPayment > 0)
                {
                    copenbills.CopPayType1 = copenbills.CopPayType1 + "银行卡";
                    this.JudgeOrderType();
                }
                if (checkmethod.VoucherPayment > 0)
                {
                    copenbills.CopPayType1 = copenbills.CopPayType1 + "餐卷";
                    this.JudgeOrderType();
                }
                if (checkmethod.GroupPurchasePayment > 0)
                {
                    copenbills.CopPayType1 = copenbills.CopPayType1 + "团购";
                    this.JudgeOrderType();
                }
            }
            else if (checkmethod.BankCardPayment > 0)
            {
                copenbills.CopPayType1 = copenbills.CopPayType1 + "银行卡";
                this.JudgeOrderType();
                if (checkmethod.CashPayment > 0)
                {
                    copenbills.CopPayType1 = copenbills.CopPayType1 + "现金";
                    this.JudgeOrderType();
                }
                if (checkmethod.MSCardPayment > 0)
                {
                    copenbills.CopPayType1 = copenbills.CopPayType1 + "会员卡";
                    this.JudgeOrderType();
                }
                if (checkmethod.VoucherPayment > 0)
                {
                    copenbills.CopPayType1 = copenbills.CopPayType1 + "餐卷";
                    this.JudgeOrderType();
                }
                if (checkmethod.GroupPurchasePayment > 0)
                {
                    copenbills.CopPayType1 = copenbills.CopPayType1 + "团购";
                    this.JudgeOrderType();
                }
            }
            else if (checkmethod.VoucherPayment > 0)
            {
                copenbills.CopPayType1 = "餐卷";
                this.JudgeOrderType();
                if (checkmethod.CashPayment > 0)
                {
                    copenbills.CopPayType1 = copenbills.CopPayType1 + "现金";
                    this.JudgeOrderType();
                }
                if (checkmethod.MSCardPayment > 0)
                {
                    copenbills.CopPayType1 = copenbills.CopPayType1 + "会员卡";
                    this.JudgeOrderType();
                }
                if (checkmethod.BankCardPayment > 0)
                {
                    copenbills.CopPayType1 = copenbills.CopPayType1 + "银行卡";
                    this.JudgeOrderType();
                }
                if (checkmethod.GroupPurchasePayment > 0)
                {
                    copenbills.CopPayType1 = copenbills.CopPayType1 + "团购";
                    this.JudgeOrderType();
                }
            }
            else
            {
                // Taken when none of the four amounts tested above is positive, so the label
                // starts with 团购 whatever GroupPurchasePayment holds; a row of all zeros is
                // labelled 团购.
                copenbills.CopPayType1 = "团购";
                this.JudgeOrderType();
                if (checkmethod.CashPayment > 0)
                {
                    copenbills.CopPayType1 = copenbills.CopPayType1 + "现金";
                    this.JudgeOrderType();
                }
                if (checkmethod.MSCardPayment > 0)
                {
                    copenbills.CopPayType1 = copenbills.CopPayType1 + "会员卡";
                    this.JudgeOrderType();
                }
                if (checkmethod.BankCardPayment > 0)
                {
                    copenbills.CopPayType1 = copenbills.CopPayType1 + "银行卡";
                    this.JudgeOrderType();
                }
                if (checkmethod.VoucherPayment > 0)
                {
                    copenbills.CopPayType1 = copenbills.CopPayType1 + "餐卷";
                    this.JudgeOrderType();
                }
            }
            // Returns the label kept in the shared field.
            return copenbills.CopPayType1;
        }

        #endregion
    }
}
