/*
 * Reads and writes member records in a SQL Server database, with their grade names drawn from
 * MemberGrade, and loads related pay-bill rows. Most methods fill a list of typed SqlParameter
 * objects, put the statement text in the shared sql field and hand both to the SqlHelpers instance
 * held in sqlh, which returns a DataSet, a SqlDataReader or nothing. A few methods instead format
 * literal SQL and run it through the static SqlExecution class, so they do not use sqlh or its
 * transaction. The transfer, add-with-bill and pre-charge activation methods call BeginTransaction
 * before their statements and CommitTransaction after them on the same helper. The helper's
 * lifetime is tied to this object through Dispose.
 */
using System;
using System.Data;
using Common;
using System.Data.SqlClient;
using System.Collections.Generic;

namespace DA
{
    /// <summary>
    /// Holds a single SqlHelpers, so every sqlh-based call on one instance shares its connection
    /// and any transaction opened on it.
    /// </summary>
    public class DBMembers : IDisposable
    {
        /// <summary>
        /// Scratch text reused by most methods; each method assigns it right before its call, so
        /// its value between calls means nothing.
        /// </summary>
        private string sql;

        /// <summary>
        /// Created by the parameterless constructor or supplied by the caller; Dispose releases it
        /// in both cases.
        /// </summary>
        SqlHelpers sqlh;

        /// <summary>
        /// Shared slot for the last DataSet produced; each query method overwrites it and returns
        /// the same object.
        /// </summary>
        DataSet ds;

        SqlDataReader dr;                                     //声明只入读取器为全局


        /// <summary>
        /// Creates a private helper for this instance alone.
        /// </summary>
        public DBMembers()
        {
            sqlh = new SqlHelpers();
        }


        /// <summary>
        /// Shares a helper the caller already has, so this object's statements can run inside the
        /// caller's transaction; disposing this object still disposes that helper.
        /// </summary>
        public DBMembers(SqlHelpers sh)
        {

            sqlh = sh;
        }

        public void Dispose()
        {
            // Runs even when the helper came from the other constructor, so any other holder of
            // the same helper cannot use it afterwards.
            sqlh.Dispose();

        }

        /// <summary>
        /// Doubles each single quote so a value stays inside a quoted SQL literal, e.g. a'b becomes
        /// a''b; null passes through, and string.Format then writes it as an empty string.
        /// </summary>
        private static string EscapeSql(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        #region 获取最新的会员编号
        /// <summary>
        /// 获取最新的会员编号
        /// </summary>
        public string DBGetNewHY()
        {
            // The stored procedure writes the new member number into an output parameter rather
            // than returning rows.
            List<SqlParameter> list = new List<SqlParameter>();

            list.Add(new SqlParameter("@id", SqlDbType.VarChar, 20));
            // Marking it Output makes ADO.NET copy the procedure's value back into list[0] once
            // NonQuery returns, which the return line reads.
            list[0].Direction = ParameterDirection.Output;

            sql = "pro_getNewHYZD";

            sqlh.NonQuery(sql, list, CommandType.StoredProcedure);

            return list[0].Value.ToString();
        }
        #endregion


        #region 带标题的查询所有会员
        /// <summary>
        /// 带标题的查询所有会员
        /// </summary>
        public DataSet DBMembersQueryWithTitle()
        {
            // Aliases the columns with Chinese display captions for direct binding to a grid; the
            // inner join drops members whose mgId has no MemberGrade row.
            sql = "select m.mId as '会员编号' ,m.mCardNum as '会员卡号' ,m.mName as '姓名' ,m.mSex as '性别' ,mg.mgName as '会员类型' ,m.mMoney as '会员余额' ,m.mPoint as '会员积分' ,m.mLinkphone as '电话' ,m.mStartDate as '开卡日期',m.mState as '会员状态' from Members m inner join MemberGrade mg on m.mgId=mg.mgId";
            ds = sqlh.ExcuteSelect(sql, "MMG", null);

            return ds;
        }
        #endregion

        /// <summary>
        /// Same rows as the titled query but with raw column names, adding birthday, remark and the
        /// three address columns.
        /// </summary>
        public DataSet DBMembersQuery()
        {
            sql = "select m.mId,m.mCardNum,m.mName,m.mSex,mg.mgName,m.mMoney,m.mPoint,m.mBirthday,m.mLinkphone,m.mStartDate,m.mState,m.mRemark,m.mAddress1,m.mAddress2,m.mAddress3 from Members m inner join MemberGrade mg on m.mgId=mg.mgId";
            ds = sqlh.ExcuteSelect(sql, "MMG", null);

            return ds;
        }

        public DataSet DBMembersQuery2(string mmId)
        {
            // Looks up one member's id, balance and card number by id.
            List<SqlParameter> list = new List<SqlParameter>();

            list.Add(new SqlParameter("@mId", SqlDbType.VarChar, 50));
            // A null id is sent as an empty string, so the query matches mId = '' rather than
            // comparing against NULL.
            list[0].Value = mmId ?? string.Empty;

            sql = "select mId,mMoney,mCardNum from Members where mId=@mId";
            ds = sqlh.ExcuteSelect(sql, "MMG", list);

            return ds;
        }

        /// <summary>
        /// 按用户的名称拼写搜索
        /// </summary>
        public List<CMembers> DBMenusbersQueryMsSpell(string spell)
        {
            // Builds CMembers objects from a forward-only reader instead of a DataSet; only the
            // listed columns are copied.
            List<CMembers> list = new List<CMembers>();

            List<SqlParameter> pars = new List<SqlParameter>();

            pars.Add(new SqlParameter("@spell", SqlDbType.VarChar, 20));

            pars[0].Value = spell;

            // Prefix match: spell "zs" matches any mSpell starting with zs; an empty string
            // matches every member with a non-null mSpell.
            sql = "select * from Members where mSpell like @spell+'%'";

            // Stores the reader in the dr field, so the loop and the Close call below act on
            // whatever this call opened.
            dr = sqlh.RQuery(sql, pars, CommandType.Text);

            while (dr.Read())
            {
                CMembers m = new CMembers();

                m.CmId1 = dr["mId"].ToString();
                m.CmName1 = dr["mName"].ToString();
                m.CmSex1 = dr["mSex"].ToString();
                m.CmgId1 = Convert.ToInt32(dr["mgId"]);
                m.CmCardNum1 = dr["mCardNum"].ToString();
                m.CmMoney1 = Convert.ToDouble(dr["mMoney"]);
                m.CmBirthday1 = Convert.ToDateTime(dr["mBirthday"]);
                m.CmLinkphone1 = dr["mLinkPhone"].ToString();
                m.CmPoint1 = Convert.ToInt32(dr["mPoint"]);
                m.CmState1 = dr["mState"].ToString();
                list.Add(m);
            }

            // Closing releases the reader so the helper's connection can run the next command.
            dr.Close();

            return list;
        }

        public DataSet DBMembersCardNumtomIdQuery(string mCardNum)
        {
            // Maps a card number to the member id; the DataSet holds zero rows if no card matches
            // and one row per match otherwise.
            List<SqlParameter> list = new List<SqlParameter>();

            list.Add(new SqlParameter("@mCardNum", SqlDbType.VarChar, 50));
            list[0].Value = mCardNum ?? string.Empty;

            sql = "select m.mId from Members m where m.mCardNum=@mCardNum";
            ds = sqlh.ExcuteSelect(sql, "MMG", list);

            return ds;
        }


        /// <summary>
        ///按照会员ID进行查询（会员编号）
        /// </summary>
        /// <param name="mId"></param>
        public DataSet DBMemberIDsQuery(string mId)
        {
            // Exact match on member id, returning grade id and name plus balance but not the card
            // number.
            List<SqlParameter> list = new List<SqlParameter>();

            list.Add(new SqlParameter("@mId", SqlDbType.VarChar, 50));

            list[0].Value = mId;

            sql = "select m.mId,m.mName,m.mSex,mg.mgId,mg.mgName,m.mPoint,m.mBirthday,m.mLinkphone,m.mStartDate,m.mState,m.mRemark,m.mAddress1,m.mAddress2,m.mAddress3,m.mMoney from Members m inner join MemberGrade mg on m.mgId=mg.mgId where m.mId=@mId";
            ds = sqlh.ExcuteSelect(sql, "MMG", list);

            return ds;
        }


        /// <summary>
        /// 按照会员卡号进行查询
        /// </summary>
        /// <param name="mCardNum"></param>
        public DataSet DBMemberCardNumQuery(string mCardNum)
        {
            // Exact match on card number; only members with a matching MemberGrade row appear.
            List<SqlParameter> list = new List<SqlParameter>();

            list.Add(new SqlParameter("@mCardNum", SqlDbType.VarChar, 50));

            list[0].Value = mCardNum;

            sql = "select m.mId,m.mCardNum,m.mName,m.mSex,mg.mgId,mg.mgName,m.mMoney,m.mPoint,m.mBirthday,m.mLinkphone,m.mStartDate,m.mState,m.mRemark,m.mAddress1,m.mAddress2,m.mAddress3 from Members m inner join MemberGrade mg on m.mgId=mg.mgId where m.mCardNum=@mCardNum";
            ds = sqlh.ExcuteSelect(sql, "MMG", list);

            return ds;
        }




        /// <summary>
        /// 按照会员等级进行查询
        /// </summary>
        /// <param name="mgName"></param>
        public DataSet DBMemberDJsQuery(string mgName)
        {
            // Filters on the grade's display name, not its id, so the caller passes text such as
            // the name shown in a grade list.
            List<SqlParameter> list = new List<SqlParameter>();

            list.Add(new SqlParameter("@mgName", SqlDbType.VarChar, 10));

            list[0].Value = mgName;

            sql = "select m.mId,m.mCardNum,m.mName,m.mSex,mg.mgName,m.mPoint,m.mMoney,m.mBirthday,m.mLinkphone,m.mStartDate,m.mState,m.mRemark from Members m inner join MemberGrade mg on m.mgId=mg.mgId where mg.mgName=@mgName";
            ds = sqlh.ExcuteSelect(sql, "MMG", list);

            return ds;

        }

        /// <summary>
        /// 按照会员姓名进行查询
        /// </summary>
        /// <param name="mgName"></param>
        public DataSet DBMemberNamesQuery(string mgName)
        {
            // The parameter is named mgName but is bound to @mName and compared with the member's
            // name, by exact equality.
            List<SqlParameter> list = new List<SqlParameter>();

            list.Add(new SqlParameter("@mName", SqlDbType.VarChar, 20));

            list[0].Value = mgName;

            sql = "select m.mId,m.mCardNum,m.mName,m.mSex,mg.mgName,m.mPoint,m.mMoney,m.mBirthday,m.mLinkphone,m.mStartDate,m.mState,m.mRemark from Members m inner join MemberGrade mg on m.mgId=mg.mgId where m.mName=@mName";

            ds = sqlh.ExcuteSelect(sql, "MMG", list);


            return ds;
        }

        public DataSet DBMemberNamesQueryPhoneNum(string PhoneNum)
        {
            // Exact match on mLinkPhone; a partial number returns no rows.
            List<SqlParameter> list = new List<SqlParameter>();

            list.Add(new SqlParameter("@phoneNum", SqlDbType.VarChar, 20));

            list[0].Value = PhoneNum;

            sql = "select m.mId,m.mCardNum,m.mName,m.mSex,mg.mgName,m.mPoint,m.mMoney,m.mBirthday,m.mLinkphone,m.mStartDate,m.mState,m.mRemark from Members m inner join MemberGrade mg on m.mgId=mg.mgId where m.mLinkPhone=@phoneNum";

            ds = sqlh.ExcuteSelect(sql, "MMG", list);


            return ds;
        }

        #region 查询所有会员码

        /// <summary>
        /// Reads every member but keeps only mId in each CMembers, leaving all other properties at
        /// their defaults.
        /// </summary>
        public List<CMembers> DBMembersQueryID()
        {
            List<CMembers> list = new List<CMembers>();

            sql = "select * from dbo.Members";

            // A null parameter list is passed because the statement has no placeholders.
            dr = sqlh.RQuery(sql, null, CommandType.Text);

            while (dr.Read())
            {
                CMembers m = new CMembers();

                m.CmId1 = dr["mId"].ToString();

                list.Add(m);
            }


            dr.Close();

            return list;
        }

        #endregion


        /// <summary>
        /// Sets two members' balances to the given absolute values inside one transaction; the
        /// caller computes both new balances, e.g. moving 50 from a balance of 200 to one of 30
        /// means passing 150 and 80.
        /// </summary>
        public void DBGiveMoney(string id1, decimal money, string id2, decimal money1)
        {
            // Both updates run on sqlh after this call, so they commit together at
            // CommitTransaction below.
            sqlh.BeginTransaction();

            //会员1的sql

            string sql1 = "UPDATE Members SET mMoney=@money WHERE mId=@mid1";

            List<SqlParameter> list1 = new List<SqlParameter>();

            list1.Add(new SqlParameter("@mid1", SqlDbType.VarChar, 50));
            list1[0].Value = id1;
            // The balance is bound as a VarChar parameter, so the server converts the text to the
            // mMoney column type.
            list1.Add(new SqlParameter("@money", SqlDbType.VarChar, 20));
            list1[1].Value = money;

            sqlh.ExcuteInsertUpdateDelete(sql1, list1);


            //会员2的sql

            string sql2 = "UPDATE Members SET mMoney=@money1 WHERE mId=@mid2";
            List<SqlParameter> list2 = new List<SqlParameter>();

            list2.Add(new SqlParameter("@mid2", SqlDbType.VarChar, 50));
            list2[0].Value = id2;
            list2.Add(new SqlParameter("@money1", SqlDbType.VarChar, 20));
            list2[1].Value = money1;

            // If either update throws, CommitTransaction is not reached and the exception leaves
            // this method.
            sqlh.ExcuteInsertUpdateDelete(sql2, list2);

            sqlh.CommitTransaction();
        }



        /// <summary>
        /// 添加会员
        /// </summary>
        /// <param name="m"></param>
        public void DBMemberInsert(CMembers m)
        {
            // Parameters are added in the same order as the column list below and indexed by
            // position, so inserting one in the middle shifts every later index.
            List<SqlParameter> list = new List<SqlParameter>();

            list.Add(new SqlParameter("@mId", SqlDbType.VarChar, 50));
            list[0].Value = m.CmId1;


            list.Add(new SqlParameter("@mName", SqlDbType.VarChar, 20));
            list[1].Value = m.CmName1;



            list.Add(new SqlParameter("@mSex", SqlDbType.Char, 2));
            list[2].Value = m.CmSex1;



            list.Add(new SqlParameter("@mgId", SqlDbType.Int));
            list[3].Value = m.CmgId1;

            list.Add(new SqlParameter("@mPoint", SqlDbType.Int));
            list[4].Value = m.CmPoint1;

            list.Add(new SqlParameter("@mBirthday", SqlDbType.DateTime));
            list[5].Value = m.CmBirthday1;

            list.Add(new SqlParameter("@mLinkphone", SqlDbType.VarChar, 30));
            list[6].Value = m.CmLinkphone1;

            list.Add(new SqlParameter("@mStartDate", SqlDbType.DateTime));
            list[7].Value = m.CmStartDate1;

            list.Add(new SqlParameter("@mState", SqlDbType.VarChar, 10));
            list[8].Value = m.CmState1;

            list.Add(new SqlParameter("@mRemark", SqlDbType.VarChar, 50));
            list[9].Value = m.CmRemark1;

            list.Add(new SqlParameter("@mCardNum", SqlDbType.VarChar, 50));
            list[10].Value = m.CmCardNum1;

            list.Add(new SqlParameter("@mSpell", SqlDbType.VarChar, 20));

            list[11].Value = m.CmSpell1;
           

            // mMoney is not in the column list, so the new row's balance is not set by this
            // insert.
            sql = "insert into Members (mId,mName,mSex,mgId,mPoint,mBirthday,mLinkphone,mStartDate,mState,mRemark,mCardNum,mSpell) values(@mId,@mName,@mSex,@mgId,@mPoint,@mBirthday,@mLinkphone,@mStartDate,@mState,@mRemark,@mCardNum,@mSpell)";

            sqlh.ExcuteInsertUpdateDelete(sql, list);
        }


        public void DBMemberUpdate(CMembers m)
        {

            // Positions here differ from the insert: there is no @mStartDate, so mState is index 7
            // and the rest follow.
            List<SqlParameter> list = new List<SqlParameter>();

            list.Add(new SqlParameter("@mId", SqlDbType.VarChar, 50));
            list[0].Value = m.CmId1;


            list.Add(new SqlParameter("@mName", SqlDbType.VarChar, 20));
            list[1].Value = m.CmName1;



            // The placeholder name @mSexr must match the one in the update text below; renaming
            // one side alone breaks the statement.
            list.Add(new SqlParameter("@mSexr", SqlDbType.Char, 2));
            list[2].Value = m.CmSex1;



            list.Add(new SqlParameter("@mgId", SqlDbType.Int));
            list[3].Value = m.CmgId1;

            list.Add(new SqlParameter("@mPoint", SqlDbType.Int));
            list[4].Value = m.CmPoint1;

            list.Add(new SqlParameter("@mBirthday", SqlDbType.DateTime));
            list[5].Value = m.CmBirthday1;

            list.Add(new SqlParameter("@mLinkphone", SqlDbType.VarChar, 30));
            list[6].Value = m.CmLinkphone1;



            list.Add(new SqlParameter("@mState", SqlDbType.VarChar, 10));
            list[7].Value = m.CmState1;

            list.Add(new SqlParameter("@mCardNum", SqlDbType.VarChar, 50));
            list[8].Value = m.CmCardNum1;

            
            list.Add(new SqlParameter("@mRemark", SqlDbType.VarChar, 50));
            list[9].Value = m.CmRemark1;

            list.Add(new SqlParameter("@mSpell", SqlDbType.VarChar, 50));
            list[10].Value = m.CmSpell1;

            // Every listed column is overwritten, so a caller must fill all of them in the
            // CMembers object, not just the changed ones; mMoney and mStartDate are left as they
            // are.
            sql = "update Members set mName=@mName,mSex=@mSexr,mgId=@mgId,mPoint=@mPoint,mBirthday=@mBirthday,mLinkphone=@mLinkphone,mState=@mState,mCardNum=@mCardNum,mRemark=@mRemark,mSpell=@mSpell where mId=@mId";

            sqlh.ExcuteInsertUpdateDelete(sql, list);
        }


        public void DBMembersDelete(string mId)
        {
            List<SqlParameter> list = new List<SqlParameter>();

            list.Add(new SqlParameter("@mId", SqlDbType.VarChar, 50));
            list[0].Value = mId;

            // Removes the member row only; nothing here touches bills or other tables.
            sql = "delete from Members where mId=@mId";

            sqlh.ExcuteInsertUpdateDelete(sql, list);

        }



        public DataSet DBMembersBirthday(DateTime start, DateTime end)
        {
            List<SqlParameter> list = new List<SqlParameter>();

            list.Add(new SqlParameter("@start", SqlDbType.DateTime));
            list[0].Value = start;

            list.Add(new SqlParameter("@end", SqlDbType.DateTime));
            list[1].Value = end;

            // Both bounds are inclusive and compare the full stored birthday including its year,
            // so a range within one year only finds members born in that year.
            sql = "select m.mId,m.mName,m.mSex,mg.mgName,m.mPoint,m.mBirthday,m.mLinkphone,m.mStartDate,m.mState,m.mRemark from Members m inner join MemberGrade mg on m.mgId=mg.mgId where m.mBirthday>=@start and m.mBirthday<=@end";
            ds = sqlh.ExcuteSelect(sql, "MMG", list);

            return ds;

        }

        /// <summary>
        /// 累计积分,消费多少返多少积分
        /// </summary>
        /// <param name="mId"></param>
        /// <param name="point"></param>
        public void DBMembersUpPoint(string mId, int point)
        {
            // Adds to the current points in SQL rather than overwriting, e.g. 120 stored plus
            // point 30 gives 150; a negative point lowers the total.
            List<SqlParameter> list = new List<SqlParameter>();

            list.Add(new SqlParameter("@mId", SqlDbType.VarChar, 50));
            list[0].Value = mId;


            list.Add(new SqlParameter("@mPoint", SqlDbType.Int));
            list[1].Value = point;

            // Doing the addition on the server avoids a read-then-write round trip; a NULL mPoint
            // stays NULL because NULL plus a number is NULL.
            sql = "update Members set mPoint=mPoint+@mPoint where mId=@mId";

            sqlh.ExcuteInsertUpdateDelete(sql, list);

        }

        /// <summary>
        /// 更改会员状态
        /// </summary>
        /// <param name="mId">会员Id</param>
        /// <param name="mState">会员状态</param>
        public bool DBMembersUpState(string mId, string mState)
        {
            // Any exception is swallowed and false is returned, so the caller only learns whether
            // SqlExecution reported success.
            bool bRet = false;

            try
            {
                // Values are placed into quoted literals with EscapeSql rather than bound as
                // parameters; note the placeholder order, {1} is the state and {0} the id.
                string sqlFormat = @"update Members set mState='{1}' where mId='{0}'";
                string sql = string.Format(sqlFormat, EscapeSql(mId), EscapeSql(mState));
                bRet = SqlExecution.ExecuteSqlNoReturnedData(sql);
            }
            catch (Exception)
            {
            }

            return bRet;
        }

        /// <summary>
        /// 更改会员余额
        /// </summary>
        public bool DBMembersUpMoney(string mId, double money)
        {
            bool bRet = false;

            try
            {
                // The balance is written unquoted using the double's default string form, so it
                // lands in the SQL as a numeric literal.
                string sqlFormat = @"update Members set mMoney={0} where mId='{1}'";
                string sql = string.Format(sqlFormat, money, EscapeSql(mId));
                bRet = SqlExecution.ExecuteSqlNoReturnedData(sql);
            }
            catch (Exception)
            {
            }

            return bRet;
        }



        /// <summary>
        /// Hands the member id and paid amount to the pro_InsertMemberPB stored procedure; what it
        /// records is decided there.
        /// </summary>
        public void DBMemBerPoint(string mId, double moneyPay)
        {
            List<SqlParameter> list = new List<SqlParameter>();

            // Unlike the other id parameters this one is NVarChar.
            list.Add(new SqlParameter("@mId", SqlDbType.NVarChar, 50));
            list[0].Value = mId;

            list.Add(new SqlParameter("@moneyPay", SqlDbType.Float));
            list[1].Value = moneyPay;

            sql = "pro_InsertMemberPB";

            sqlh.NonQuery(sql, list, CommandType.StoredProcedure);
        }


        /// <summary>
        /// 获得会员余额
        /// </summary>
        /// <param name="mId">会员Id</param>
        public string DBMembersGetMoney(string mId)
        {
            // "0" is the result whenever the lookup fails, so a missing member and a zero balance
            // look the same to the caller.
            string result = "0";
            try
            {
                string sqlFormat = @"select mMoney from Members where mId='{0}'";
                string sql = string.Format(sqlFormat, EscapeSql(mId));
                DataSet ds = SqlExecution.ExecuteSqlReturnedData(sql);
                // With no matching row, Rows[0] throws and the catch below keeps the default "0".
                result = ds.Tables[0].Rows[0]["mMoney"].ToString();
            }
            catch (Exception)
            {
            }

            return result;
        }

        public void DBMembersUpAddress(string mId, string addr1, string addr2, string addr3)
        {
            // Overwrites all three address columns at once; passing null for one of them binds no
            // value for that placeholder rather than keeping the old address.
            List<SqlParameter> list = new List<SqlParameter>();

            list.Add(new SqlParameter("@mId", SqlDbType.VarChar, 50));
            list[0].Value = mId;


            list.Add(new SqlParameter("@mAddress1", SqlDbType.VarChar, 50));
            list[1].Value = addr1;

            list.Add(new SqlParameter("@mAddress2", SqlDbType.VarChar, 50));
            list[2].Value = addr2;

            list.Add(new SqlParameter("@mAddress3", SqlDbType.VarChar, 50));
            list[3].Value = addr3;

            sql = "update Members set mAddress1=@mAddress1,mAddress2=@mAddress2,mAddress3=@mAddress3 where mId=@mId";

            sqlh.ExcuteInsertUpdateDelete(sql, list);
        }

        /// <summary>
        /// Inserts a member and its first pay bill inside one transaction on sqlh, so the member
        /// row and the bill are committed together.
        /// </summary>
        public void AddMemberAndBills(CMembers m, CMemberPayBills payBills)
        {
            try
            {
                sqlh.BeginTransaction();
                List<SqlParameter> list1 = new List<SqlParameter>();

                list1.Add(new SqlParameter("@mId", SqlDbType.VarChar, 50));
                list1[0].Value = m.CmId1;


                list1.Add(new SqlParameter("@mName", SqlDbType.VarChar, 20));
                list1[1].Value = m.CmName1;



                list1.Add(new SqlParameter("@mSex", SqlDbType.Char, 2));
                list1[2].Value = m.CmSex1;



                list1.Add(new SqlParameter("@mgId", SqlDbType.Int));
                list1[3].Value = m.CmgId1;

                list1.Add(new SqlParameter("@mPoint", SqlDbType.Int));
                list1[4].Value = m.CmPoint1;

                list1.Add(new SqlParameter("@mBirthday", SqlDbType.DateTime));
                list1[5].Value = m.CmBirthday1;

                list1.Add(new SqlParameter("@mLinkphone", SqlDbType.VarChar, 30));
                list1[6].Value = m.CmLinkphone1;

                list1.Add(new SqlParameter("@mStartDate", SqlDbType.DateTime));
                list1[7].Value = m.CmStartDate1;

                list1.Add(new SqlParameter("@mState", SqlDbType.VarChar, 10));
                list1[8].Value = m.CmState1;

                list1.Add(new SqlParameter("@mRemark", SqlDbType.VarChar, 50));
                list1[9].Value = m.CmRemark1;

                list1.Add(new SqlParameter("@mCardNum", SqlDbType.VarChar, 50));
                list1[10].Value = m.CmCardNum1;

                // This insert sets mMoney from the object but leaves mSpell out, the reverse of
                // DBMemberInsert.
                list1.Add(new SqlParameter("@mMoney", SqlDbType.Money));
                list1[11].Value = m.CmMoney1;

                sql = "insert into Members (mId,mName,mSex,mgId,mPoint,mBirthday,mLinkphone,mStartDate,mState,mMoney,mRemark,mCardNum) values(@mId,@mName,@mSex,@mgId,@mPoint,@mBirthday,@mLinkphone,@mStartDate,@mState,@mMoney,@mRemark,@mCardNum)";

                sqlh.ExcuteInsertUpdateDelete(sql, list1);


                List<SqlParameter> list2 = new List<SqlParameter>();

                list2.Add(new SqlParameter("@money", SqlDbType.Decimal));
                list2[0].Value = payBills.Money;

                list2.Add(new SqlParameter("@giving", SqlDbType.Decimal));
                list2[1].Value = payBills.Giving;

                // The bill is linked to the member only through the card number, so
                // payBills.CardNum should equal m.CmCardNum1.
                list2.Add(new SqlParameter("@cardnum", SqlDbType.VarChar, 20));
                list2[2].Value = payBills.CardNum;

                list2.Add(new SqlParameter("@userid", SqlDbType.VarChar, 50));
                list2[3].Value = payBills.UserId;

                list2.Add(new SqlParameter("@createtime", SqlDbType.DateTime));
                // The bill's creation time is taken from this machine's clock, not from the
                // database server.
                list2[4].Value = DateTime.Now;

                list2.Add(new SqlParameter("@status", SqlDbType.Int));
                list2[5].Value = payBills.Status;

                string billSql = "INSERT INTO MemberPayBills ([Money],Giving,CardNum,UserId,CreateTime,Status)VALUES (@money,@giving,@cardnum,@userid,@createtime,@status)";
                // Uses ExcuteInsert rather than ExcuteInsertUpdateDelete for the bill row, still
                // on the same helper and transaction.
                sqlh.ExcuteInsert(billSql, list2);
                
                sqlh.CommitTransaction();
                
            }
            catch (Exception)
            {
                // Rethrows the original exception unchanged, so CommitTransaction is skipped and
                // the caller sees the failure.
                throw;
            }
        }

        public DataSet DBMemberQueryByPhone(string telephone)
        {
            // Returns the same column set as the name query, matched by exact phone number.
            List<SqlParameter> list = new List<SqlParameter>();

            list.Add(new SqlParameter("@mLinkphone", SqlDbType.VarChar, 30));
            list[0].Value = telephone;

            sql = "select m.mId,m.mCardNum,m.mName,m.mSex,mg.mgName,m.mPoint,m.mBirthday,m.mLinkphone,m.mStartDate,m.mState,m.mRemark from Members m inner join MemberGrade mg on m.mgId=mg.mgId where m.mLinkphone=@mLinkphone";
            ds = sqlh.ExcuteSelect(sql, "MMG", list);

            return ds;
        }

        /// <summary>
        /// 修改预充会员状态
        /// </summary>
        public void SureLoad(string cardNum, string name, string nameSpell, string telephone,string sex)
        {
            try
            {
                // Both updates below run in this transaction, so the member's activation and the
                // bill reset commit together.
                sqlh.BeginTransaction();
                List<SqlParameter> list = new List<SqlParameter>();
                list.Add(new SqlParameter("@mCardNum", SqlDbType.VarChar, 50));
                list[0].Value = cardNum;

                list.Add(new SqlParameter("@mName", SqlDbType.VarChar, 20));
                list[1].Value = name;

                list.Add(new SqlParameter("@mSex", SqlDbType.Char, 2));
                list[2].Value = sex;

                list.Add(new SqlParameter("@mLinkphone", SqlDbType.VarChar, 30));
                list[3].Value = telephone;

                list.Add(new SqlParameter("@mSpell", SqlDbType.VarChar, 30));
                list[4].Value = nameSpell;

                // Only a member still in the '预充' state is filled in and switched to '可用'; calling
                // it again for an active card updates no member row.
                sql = "update Members set mName=@mName,mSex=@mSex,mLinkphone=@mLinkphone,mState='可用',mSpell=@mSpell where mCardNum=@mCardNum and mState='预充'";
                sqlh.ExcuteInsertUpdateDelete(sql, list);

                List<SqlParameter> list2 = new List<SqlParameter>();
                list2.Add(new SqlParameter("@cardnum", SqlDbType.VarChar, 50));
                list2[0].Value = cardNum;

                list2.Add(new SqlParameter("@CreateTime", SqlDbType.DateTime));
                list2[1].Value = DateTime.Now;

                // Resets every bill for the card to status '0' with the current time, whether or
                // not the member update above matched a row.
                string billSql = @"update MemberPayBills set Status='0',CreateTime=@CreateTime where CardNum=@cardnum";
                sqlh.ExcuteInsertUpdateDelete(billSql, list2);
                sqlh.CommitTransaction();
            }

            catch (Exception)
            {
                throw;
            }
        }
        
        /// <summary>
        /// Passes the card number, point count and obId to pro_MemberPointReduce, which does the
        /// deduction on the server.
        /// </summary>
        public int PointReduce(string cardNum, int mPoint, string obId)
        {
            List<SqlParameter> list = new List<SqlParameter>();

            list.Add(new SqlParameter("@mCardNum", SqlDbType.VarChar, 50));
            list[0].Value = cardNum;

            list.Add(new SqlParameter("@mPoint", SqlDbType.Int));
            list[1].Value = mPoint;

            list.Add(new SqlParameter("@obId", SqlDbType.VarChar, 50));
            list[2].Value = obId;

            sql = "pro_MemberPointReduce";

            sqlh.NonQuery(sql, list, CommandType.StoredProcedure);

            // Reads the @mPoint parameter back after the procedure call and converts it to an int
            // for the caller.
            return Convert.ToInt32(list[1].Value);
        }
        
    }
}
