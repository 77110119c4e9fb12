/*
 * Records member card recharges in MemberPayBills and reports on them: single bills, bills per
 * card or per card and day, totals over accounting periods from T_ACCOUNT_DATE, and a joined
 * detail DataSet. Reads share the instance's reader field, which each method closes before
 * returning. The total methods rely on SUM always returning one row, giving 0 when it is NULL.
 * Disposing the instance disposes its SqlHelpers.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using CashRegister.Common;
using System.Collections.Generic;

namespace DA
{
    public class DBMemberPayBills:IDisposable 
    {
        private string sql;
        private SqlHelpers sqlh;
        private DataSet ds;
        private SqlDataReader dr;
        public DBMemberPayBills()
        {
            sqlh = new SqlHelpers();
        }

        public DBMemberPayBills(SqlHelpers helper)
        {
            sqlh = helper;
        }
        public void Dispose()
        {
            sqlh.Dispose();
        }
        /// <summary>
        /// The caller must pass an Id that exists, because the columns are read straight after Read
        /// without testing its result.
        /// </summary>
        public CMemberPayBills GetById(int id)
        {
            sql = "select * from MemberPayBills where Id=" + id.ToString();
            dr = sqlh.RQuery(sql, null, CommandType.Text);
            dr.Read();
            CMemberPayBills mpb = new CMemberPayBills();
            mpb.Id = Convert.ToInt32(dr["Id"]);
            mpb.Money =Convert.ToDecimal(dr["Money"]);
            mpb.Giving = Convert.ToDecimal( dr["Giving"]);
            mpb.CardNum = dr["CardNum"].ToString();
            mpb.UserId = Convert.ToInt32(dr["UserId"]);
            mpb.CreateTime = Convert.ToDateTime(dr["CreateTime"]);

            dr.Close();
            return mpb;
        }

        public List<CMemberPayBills> GetListByMemberId(string memberId)
        {
            List<SqlParameter> paras = new List<SqlParameter>();
            paras.Add(new SqlParameter("@cardnum", SqlDbType.VarChar, 20));
            // A null card number is sent as DBNull; under default null comparison "CardNum = NULL"
            // matches nothing, so the list is empty.
            paras[0].Value = (object)memberId ?? DBNull.Value;
            sql = "select * from MemberPayBills where CardNum=@cardnum";
            dr = sqlh.RQuery(sql, paras, CommandType.Text);
            List<CMemberPayBills> list = new List<CMemberPayBills>();
            while (dr.Read())
            {
                CMemberPayBills mpb = new CMemberPayBills();
                mpb.Id = Convert.ToInt32(dr["Id"]);
                mpb.Money = Convert.ToDecimal(dr["Money"]);
                mpb.Giving = Convert.ToDecimal(dr["Giving"]);
                mpb.CardNum = dr["CardNum"].ToString();
                mpb.UserId = Convert.ToInt32(dr["UserId"]);
                mpb.CreateTime = Convert.ToDateTime(dr["CreateTime"]);
                list.Add(mpb);
            }
            dr.Close();
            return list;
        }

        /// <summary>
        /// Sums Money, not Giving, from the latest AccEnd in T_ACCOUNT_DATE up to dt. The "s"
        /// format gives yyyy-MM-ddTHH:mm:ss text, which the server converts for the between
        /// comparison.
        /// </summary>
        public decimal GetAllRechargeMoney(DateTime dt)
        {
            List<SqlParameter> paras = new List<SqlParameter>();
            paras.Add(new SqlParameter("@dt", SqlDbType.VarChar, 50));
            paras[0].Value = dt.ToString("s");
            sql = "select sum(mp.Money) as 'TotalMoney'  from MemberPayBills mp where mp.CreateTime  between (select max(AccEnd) from T_ACCOUNT_DATE)  and  @dt";
            dr = sqlh.RQuery(sql, paras, CommandType.Text);
            // An aggregate query always yields exactly one row, so Read is not tested; with no
            // matching bills the sum is NULL and 0 is returned.
            dr.Read();
            object total = dr["TotalMoney"];
            dr.Close();
            if (total != DBNull.Value)
                return Convert.ToDecimal(total);
            else
                return 0m;
        }

        public decimal GetAllRechargeMoneyHistory(DateTime dt)
        {
            List<SqlParameter> paras = new List<SqlParameter>();
            paras.Add(new SqlParameter("@day", SqlDbType.VarChar, 50));
            // AccountDay is matched as six digits, year then month then day, each as two digits.
            paras[0].Value = dt.ToString("yyMMdd");
            // The window runs from the earliest AccountStart to the earliest AccEnd recorded for
            // that day; if the day has no rows, both bounds are NULL, nothing matches and the
            // method returns 0.
            sql = "select sum(mp.Money) as 'TotalMoney'  from MemberPayBills mp  where mp.CreateTime  between  (select min(AccountStart) from T_ACCOUNT_DATE where AccountDay=@day) and  (select min(AccEnd) from T_ACCOUNT_DATE where AccountDay=@day)";
            dr = sqlh.RQuery(sql, paras, CommandType.Text);
            dr.Read();
            object total = dr["TotalMoney"];
            dr.Close();
            if (total != DBNull.Value)
                return Convert.ToDecimal(total);
            else
                return 0m;
        }

        public List<CMemberPayBills> GetListByDate(string member,DateTime date)
        {
            List<SqlParameter> paras = new List<SqlParameter>();
            paras.Add(new SqlParameter("@cardnum", SqlDbType.VarChar, 20));
            paras[0].Value = (object)member ?? DBNull.Value;
            paras.Add(new SqlParameter("@date", SqlDbType.VarChar, 20));
            paras[1].Value = date.ToString("yyyy-MM-dd");
            // Style 120 turns CreateTime into yyyy-mm-dd hh:mi:ss, and varchar(10) keeps only the
            // date part, so every bill from that calendar day matches whatever its time.
            sql = "select * from MemberPayBills where CardNum=@cardnum and convert(varchar(10),[CreateTime],120)=@date";
            dr = sqlh.RQuery(sql, paras, CommandType.Text);
            List<CMemberPayBills> list = new List<CMemberPayBills>();
            while (dr.Read())
            {
                CMemberPayBills mpb = new CMemberPayBills();
                mpb.Id = Convert.ToInt32(dr["Id"]);
                mpb.Money = Convert.ToDecimal(dr["Money"]);
                mpb.Giving = Convert.ToDecimal(dr["Giving"]);
                mpb.CardNum = dr["CardNum"].ToString();
                mpb.UserId = Convert.ToInt32(dr["UserId"]);
                mpb.CreateTime = Convert.ToDateTime(dr["CreateTime"]);
                list.Add(mpb);
            }
            dr.Close();
            return list;
        }

        public int Add(CMemberPayBills payBills)
        {
            List<SqlParameter> paras = new List<SqlParameter>();
            paras.Add(new SqlParameter("@money", SqlDbType.Decimal));
            paras[0].Value = payBills.Money;
            paras.Add(new SqlParameter("@giving", SqlDbType.Decimal));
            paras[1].Value = payBills.Giving;
            paras.Add(new SqlParameter("@cardnum", SqlDbType.VarChar, 20));
            paras[2].Value = payBills.CardNum;
            // UserId is sent as VarChar even though the entity holds an int; the server converts
            // it when inserting.
            paras.Add(new SqlParameter("@userid", SqlDbType.VarChar, 50));
            paras[3].Value = payBills.UserId;
            paras.Add(new SqlParameter("@createtime", SqlDbType.DateTime));
            // The creation time is the client's clock at insert, not the server's.
            paras[4].Value = DateTime.Now;
            sql = "INSERT INTO dbo.MemberPayBills ([Money],Giving,CardNum,UserId,CreateTime)" 
            +"VALUES (@money,@giving,@cardnum,@userid,@createtime)";
            // The returned int is whatever ExcuteInsert reports for this insert.
            return sqlh.ExcuteInsert(sql, paras);            
        }        

        /// <summary>
        /// Fills a DataSet table named "MMU" with recharges joined to member and user, newest
        /// first. Only bills whose card and user both exist in those tables appear, because of the
        /// inner joins.
        /// </summary>
        public DataSet GetPayDetail(string strWhere)
        {
            // Only an empty string selects the unfiltered query, which also returns the mSpell
            // column.
            if (strWhere == "")
            {
                sql = "select mpb.CardNum as 'mCardNum',mpb.Money as 'mPay',mpb.Giving as 'mGiving',m.mName as 'mName',m.mLinkphone as 'mPhoneNum',mpb.CreateTime as 'mPayTime',u.uName as 'mUser',m.mSpell as 'mSpell' from MemberPayBills mpb inner join evnotra_KC_Members m on mpb.CardNum=m.mCardNum inner join Users u on mpb.UserId=u.uId order by mpb.CreateTime DESC";
                ds = sqlh.ExcuteSelect(sql, "MMU", null);
            }
            else
            {
                // strWhere is placed as-is after "where", so it must be valid SQL that uses the
                // aliases mpb, m and u; this branch does not return mSpell.
                sql = "select mpb.CardNum as 'mCardNum',mpb.Money as 'mPay',mpb.Giving as 'mGiving',m.mName as 'mName',m.mLinkphone as 'mPhoneNum',mpb.CreateTime as 'mPayTime',u.uName as 'mUser'from MemberPayBills mpb inner join evnotra_KC_Members m on mpb.CardNum=m.mCardNum inner join Users u on mpb.UserId=u.uId where " + strWhere + " order by mpb.CreateTime DESC";
                ds = sqlh.ExcuteSelect(sql, "MMU", null);
            }
            return ds;
        }
    }
}
