/*
 * Reads and writes the CheckoutMethod table, which holds each order's payment split across cash,
 * member card, bank card, voucher and group purchase, and labels an order's mix of methods in
 * OpenBills. Five report queries each total one method per PaymentTime. CheckOut, Singlestep and
 * ModifyOrders build parameter lists for insert, delete and update by OrderID.
 * JudgeOrdersConsumption loads an order's five amounts and builds a label in the shared copenbills
 * object; after each piece is appended, JudgeOrderType writes the label so far to that order's
 * OpenBills row. All methods share the sql field and one SqlHelpers created with the object.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.SqlClient;
using System.Data;
using Common;


namespace DA
{
    /// <summary>
    /// copenbills is one instance-level object; JudgeOrdersConsumption starts its CopPayType1
    /// afresh for each order.
    /// </summary>
    public class CheckoutMethodDal
    {
        /// <summary>
        /// Scratch text for the statement being run; every method here assigns it before use, so
        /// its value only matters inside the call that set it.
        /// </summary>
        string sql;
        /// <summary>
        /// One helper created with the object and used by every statement in this class.
        /// </summary>
        SqlHelpers sqlh = new SqlHelpers();
        /// <summary>
        /// Carries the OpenBills key and label from JudgeOrdersConsumption to JudgeOrderType, which
        /// reads nothing else, so CobId1 and CopPayType1 must be set before JudgeOrderType runs.
        /// </summary>
        COpenBills copenbills = new COpenBills();
        /// <summary>
        /// 现金结算
        /// </summary>
        /// <param name="checkoutmethod">结算查询函数</param>
        /// <returns>结算查询返回一个表</returns>
        public DataSet CashPayment(CheckoutMethod checkoutmethod)//结算
        {
            List<SqlParameter> param = new List<SqlParameter>();
            // Only rows with a non-negative cash amount are summed, so a PaymentTime whose rows
            // are all zero still forms a group with total 0. The sum column has no alias, so
            // callers should read it by position.
            sql = "select PaymentTime, sum(CashPayment) from CheckoutMethod where CashPayment>=0 group by PaymentTime";
            return sqlh.ExcuteSelect(sql, "CheckoutMethod", param);
        }

        /// <summary>
        /// 会员卡结算
        /// </summary>
        /// <param name="checkoutmethod">结算查询函数</param>
        /// <returns>结算查询返回一个表</returns>
        public DataSet MSCardPayment(CheckoutMethod checkoutmethod)//结算
        {
            List<SqlParameter> param = new List<SqlParameter>();
            // For rows (t1, 30), (t1, 0), (t2, 15) in MSCardPayment this returns t1 with 30 and t2
            // with 15; the filter and grouping match CashPayment.
            sql = "select PaymentTime, sum(MSCardPayment) from CheckoutMethod where MSCardPayment>=0 group by PaymentTime";
            return sqlh.ExcuteSelect(sql, "CheckoutMethod", param);
        }

        /// <summary>
        /// 银行卡结算
        /// </summary>
        /// <param name="checkoutmethod">结算查询函数</param>
        /// <returns>结算查询返回一个表</returns>
        public DataSet BankCardPayment(CheckoutMethod checkoutmethod)//结算
        {
            List<SqlParameter> param = new List<SqlParameter>();
            sql = "select PaymentTime, sum(BankCardPayment) from CheckoutMethod where BankCardPayment>=0 group by PaymentTime";
            return sqlh.ExcuteSelect(sql, "CheckoutMethod", param);
        }

        /// <summary>
        /// 餐卷结算
        /// </summary>
        /// <param name="checkoutmethod">结算查询函数</param>
        /// <returns>结算查询返回一个表</returns>
        public DataSet VoucherPayment(CheckoutMethod checkoutmethod)//结算
        {
            List<SqlParameter> param = new List<SqlParameter>();
            sql = "select PaymentTime, sum(VoucherPayment) from CheckoutMethod where VoucherPayment>=0 group by PaymentTime";
            return sqlh.ExcuteSelect(sql, "CheckoutMethod", param);
        }
        
        /// <summary>
        /// 团购结算
        /// </summary>
        /// <param name="checkoutmethod">结算查询函数</param>
        /// <returns>结算查询返回一个表</returns>
        public DataSet GroupPurchasePayment(CheckoutMethod checkoutmethod)//结算
        {
            List<SqlParameter> param = new List<SqlParameter>();
            // Negative entries are dropped before summing, so for rows 40 and -5 at the same
            // PaymentTime the total is 40, not 35.
            sql = "select PaymentTime, sum(GroupPurchasePayment) from CheckoutMethod where GroupPurchasePayment>=0 group by PaymentTime";
            return sqlh.ExcuteSelect(sql, "CheckoutMethod", param);
        }

          public decimal  CheckOut(CheckoutMethod checkmethod)
        {

              // The insert lists no columns, so the table's columns must run in the order the
              // parameters below supply them: OrderID, PaymentAmount, the five method amounts,
              // then PaymentTime.
              sql = "insert into CheckoutMethod  values(@0,@1,@2,@3,@4,@5,@6,@7)";
            List<SqlParameter> param = new List<SqlParameter>();

            param.Add(new SqlParameter("@0", checkmethod.OrderID));
            param.Add(new SqlParameter("@1", checkmethod.PaymentAmount));
            param.Add(new SqlParameter("@2", checkmethod.CashPayment));
            param.Add(new SqlParameter("@3", checkmethod.MSCardPayment));
            param.Add(new SqlParameter("@4", checkmethod.BankCardPayment));
            param.Add(new SqlParameter("@5", checkmethod.VoucherPayment));
            param.Add(new SqlParameter("@6", checkmethod.GroupPurchasePayment));
            param.Add(new SqlParameter("@7", checkmethod.PaymentTime));
            
         // The returned value is the PaymentAmount passed in, not anything read back from the
         // database.
         return checkmethod.PaymentAmount;
      }



           //删除操作
           public bool Singlestep(CheckoutMethod checkmethod)
       {
          
           // Removes every CheckoutMethod row with this OrderID, not just one; the bool is
           // whatever ExcuteInsertUpdateDelete returns.
           sql = "delete from CheckoutMethod where OrderID=@0";
           List<SqlParameter> param = new List<SqlParameter>();
           
           param.Add(new SqlParameter("@0", checkmethod.OrderID));//这里只需要把订单号找出来
           return sqlh.ExcuteInsertUpdateDelete(sql, param);
       }

            //修改操作
         public bool ModifyOrders(CheckoutMethod checkmethod)
         {
            
          // Placeholder numbers differ from CheckOut's: here @0 is PaymentTime and @7 is OrderID.
          // SqlParameter binds by name, so the order of the Add calls does not matter, but each
          // name must match this text. Every row with the OrderID is updated.
          sql = "update CheckoutMethod set PaymentAmount=@1,CashPayment=@2,MSCardPayment=@3,BankCardPayment=@4,VoucherPayment=@5,GroupPurchasePayment=@6,PaymentTime=@0 where OrderID=@7";

             List<SqlParameter> param = new List<SqlParameter>();
            
             param.Add(new SqlParameter("@7", checkmethod.OrderID));
             param.Add(new SqlParameter("@1", checkmethod.PaymentAmount));
             param.Add(new SqlParameter("@2", checkmethod.CashPayment));
             param.Add(new SqlParameter("@3", checkmethod.MSCardPayment));
             param.Add(new SqlParameter("@4", checkmethod.BankCardPayment));
             param.Add(new SqlParameter("@5", checkmethod.VoucherPayment));
             param.Add(new SqlParameter("@6", checkmethod.GroupPurchasePayment));
             param.Add(new SqlParameter("@0", checkmethod.PaymentTime));
            
            return sqlh.ExcuteInsertUpdateDelete(sql, param);
        }

       /// <summary>
       /// Writes copenbills.CopPayType1 to the OpenBills row whose obId equals copenbills.CobId1
       /// and discards the helper's result. Because JudgeOrdersConsumption calls it after each
       /// append, the row holds each partial label in turn and ends with the full one.
       /// </summary>
       public void JudgeOrderType()//结帐判断订单类型
         {
             sql = "update OpenBills set opPayType=@0 where obId=@obid";
                 List<SqlParameter> param = new List<SqlParameter>();
                 param.Add(new SqlParameter("@0", copenbills.CopPayType1));
                 param.Add(new SqlParameter("@obid", copenbills.CobId1));
                 sqlh.ExcuteInsertUpdateDelete(sql, param);
             
         }

         /// <summary>
         /// Loads an order's five amounts, copies them onto the argument, replacing whatever the
         /// caller had set, and returns a label naming every method with a positive amount. Each
         /// appended piece costs one OpenBills update, so an order paid three ways triggers three
         /// updates.
         /// </summary>
         public string JudgeOrdersConsumption(CheckoutMethod checkmethod)//结帐判断订单类型
         {
             sql = "select CashPayment,MSCardPayment,BankCardPayment,VoucherPayment,GroupPurchasePayment from  CheckoutMethod  where OrderID=@0";
             List<SqlParameter> param = new List<SqlParameter>();
             param.Add(new SqlParameter("@0", checkmethod.OrderID));
             // The order's OrderID is used as the OpenBills obId that JudgeOrderType updates.
             copenbills.CobId1 = checkmethod.OrderID;
             copenbills.CopPayType1 = "";
             DataSet ds = sqlh.ExcuteSelect(sql, "CheckoutMethod", param);
             // Only the first row is read. With no row for this OrderID, Rows[0] throws, and a
             // NULL amount makes Convert.ToDecimal throw; both happen before OpenBills is touched.
             checkmethod.CashPayment = Convert.ToDecimal(ds.Tables[0].Rows[0]["CashPayment"]);
             checkmethod.MSCardPayment = Convert.ToDecimal(ds.Tables[0].Rows[0]["MSCardPayment"]);
             checkmethod.BankCardPayment = Convert.ToDecimal(ds.Tables[0].Rows[0]["BankCardPayment"]);
             checkmethod.VoucherPayment = Convert.ToDecimal(ds.Tables[0].Rows[0]["VoucherPayment"]);
             checkmethod.GroupPurchasePayment = Convert.ToDecimal(ds.Tables[0].Rows[0]["GroupPurchasePayment"]);//我们查找之后，把订单编号对应的结算方式获取。

             // The first positive method, checked in the order cash, member card, bank card,
             // voucher, starts the label. Each other positive method is then appended in turn. For
             // example, cash 50, member card 0, bank card 20 gives "现金银行卡".
             if (checkmethod.CashPayment > 0)
             {
                 copenbills.CopPayType1 += "现金";
                 JudgeOrderType();
                 if (checkmethod.MSCardPayment > 0)
                 {
                     copenbills.CopPayType1 += "会员卡";
                     JudgeOrderType();
                 }
                 if (checkmethod.BankCardPayment > 0)
                 {
                     copenbills.CopPayType1 += "银行卡";
                     JudgeOrderType();
                 }
                 if (checkmethod.VoucherPayment > 0)
                 {
                     copenbills.CopPayType1 += "餐卷";
                     JudgeOrderType();
                 }
                 if (checkmethod.GroupPurchasePayment > 0)
                 {
                     copenbills.CopPayType1 += "团购";
                     JudgeOrderType();
                 }

             }
             else
             {
                 // Reached when cash is not positive, so member card leads and bank card, voucher
                 // and group purchase follow if positive. For example, member 30 and voucher 10
                 // give "会员卡餐卷" after two OpenBills updates.
                 if (checkmethod.MSCardPayment > 0)
                 {
                     copenbills.CopPayType1 += "会员卡";
                     JudgeOrderType();
                     // This branch is reached only when CashPayment is not positive, so this check
                     // is never true.
                     if (checkmethod.CashPayment > 0)
                     {
                         copenbills.CopPayType1 += "现金";
                         JudgeOrderType();
                     }
                     if (checkmethod.BankCardPayment > 0)
                     {
                         copenbills.CopPayType1 += "银行卡";
                         JudgeOrderType();
                     }
                     if (checkmethod.VoucherPayment > 0)
                     {
                         copenbills.CopPayType1 += "餐卷";
                         JudgeOrderType();
                     }
                     if (checkmethod.GroupPurchasePayment > 0)
                     {
                         copenbills.CopPayType1 += "团购";
                         JudgeOrderType();
                     }

                 }
                 else
                 {
                     // Reached with cash and member card both not positive, so the label starts
                     // with bank card and can then gain only voucher and group purchase.
                     if (checkmethod.BankCardPayment > 0)
                     {
                         copenbills.CopPayType1 += "银行卡";
                         JudgeOrderType();
                         if (checkmethod.CashPayment > 0)
                         {
                             copenbills.CopPayType1 += "现金";
                             JudgeOrderType();
                         }
                         if (checkmethod.MSCardPayment > 0)
                         {
                             copenbills.CopPayType1 += "会员卡";
                             JudgeOrderType();
                         }
                         if (checkmethod.VoucherPayment > 0)
                         {
                             copenbills.CopPayType1 += "餐卷";
                             JudgeOrderType();
                         }
                         if (checkmethod.GroupPurchasePayment > 0)
                         {
                             copenbills.CopPayType1 += "团购";
                             JudgeOrderType();
                         }
                     }
                     else
                     {
                         if (checkmethod.VoucherPayment > 0)
                         {
                             // Cash, member card and bank card are all not positive here, so
                             // voucher leads and only group purchase can follow. Plain assignment
                             // gives the same result as += because the label is still empty.
                             copenbills.CopPayType1 = "餐卷";
                             JudgeOrderType();
                             if (checkmethod.CashPayment > 0)
                             {
                                 copenbills.CopPayType1 += "现金";
                                 JudgeOrderType();
                             }
                             if (checkmethod.MSCardPayment > 0)
                             {
                                 copenbills.CopPayType1 += "会员卡";
                                 JudgeOrderType();
                             }
                             if (checkmethod.BankCardPayment > 0)
                             {
                                 copenbills.CopPayType1 += "银行卡";
                                 JudgeOrderType();
                             }
                             if (checkmethod.GroupPurchasePayment > 0)
                             {
                                 copenbills.CopPayType1 += "团购";
                                 JudgeOrderType();
                             }
                         }
                         else
                         {
                             // Reached when none of the first four amounts is positive. The label
                             // becomes "团购" without checking GroupPurchasePayment, so an order
                             // whose five amounts are all zero is still labelled 团购.
                             copenbills.CopPayType1 = "团购";
                             JudgeOrderType();
                             if (checkmethod.CashPayment > 0)
                             {
                                 copenbills.CopPayType1 += "现金";
                                 JudgeOrderType();
                             }
                             if (checkmethod.MSCardPayment > 0)
                             {
                                 copenbills.CopPayType1 += "会员卡";
                                 JudgeOrderType();
                             }
                             if (checkmethod.BankCardPayment > 0)
                             {
                                 copenbills.CopPayType1 += "银行卡";
                                 JudgeOrderType();
                             }
                             if (checkmethod.VoucherPayment > 0)
                             {
                                 copenbills.CopPayType1 += "餐卷";
                                 JudgeOrderType();
                             }

                         }
                     }
                 }



                     
             }
             // The result is the label built for this order.
             return   copenbills.CopPayType1;
        }
        
    }
}
