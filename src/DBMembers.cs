/*
 * Reads and writes member rows in tkf_KC_Members, joined with MemberGrade for the grade name, and
 * top-up records in MemberPayBills. It serves lookups, card creation and activation, edits, and
 * balance, point, state and address changes. Most methods run through the one SqlHelpers held in
 * sqlh, which is created by the default constructor or passed in by the caller. Queries return a
 * DataSet whose table is named "MMG", or map reader rows into CMembers lists. The state,
 * money-update and money-read methods instead build SQL with string.Format over quote-doubled
 * values and run it through SqlExecution; the first two return false when anything throws, and the
 * money read returns "0". The methods that write more than one statement wrap them in
 * BeginTransaction and CommitTransaction on sqlh.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;

namespace DA
{
   /// <summary>
   /// The sql, ds and dr fields only hold the statement, result set or reader of the call in
   /// progress. Each method assigns them before use, so nothing in them carries over from one call
   /// to the next.
   /// </summary>
   public class DBMembers: IDisposable
    {
        //获得数据处理对象
        string sql;
       
        /// <summary>
        /// Every parameterized query, write and stored-procedure call goes through this helper. The
        /// helper's instance therefore decides which connection and transaction those statements
        /// use.
        /// </summary>
        SqlHelpers sqlh;
        //创建数据集对象
        DataSet ds;
        //创建读取器
        SqlDataReader dr;
         //默认构造函数
        public DBMembers()
        {
            // A helper created here belongs to this object, and Dispose releases it.
            sqlh = new SqlHelpers();
           
          
        }
        //2.自定义构造函数，主要为了事务处理
        public  DBMembers(SqlHelpers sh)
        {
            // Dispose disposes whatever helper is stored here, including one handed in by the
            // caller. Only dispose this object when that shared helper should end too.
            this.sqlh = sh;
        }
        //提供一个释放资源的接口
        public void Dispose()
        {
            // Releases sqlh whichever constructor supplied it.
            sqlh.Dispose();     
        }

        /// <summary>
        /// Used only by the string.Format methods, to keep a value inside its quoted literal.
        /// </summary>
        private static string EscapeSql(string value)
        {
            // Doubles every single quote, so a'b becomes a''b and is read back by SQL Server as
            // a'b. Null passes through unchanged, and string.Format then writes nothing between
            // the quotes.
            return value == null ? null : value.Replace("'", "''");
        }

       public string DBGetNewHY()
        {
            List<SqlParameter > ls = new List<SqlParameter >();
            ls.Add(new SqlParameter("@id", SqlDbType.VarChar, 20));
            // Without the Output direction, the procedure's value would not be copied back into
            // ls[0].Value.
            ls[0].Direction = ParameterDirection.Output;
            // The procedure name is stored in the shared sql field, then run as
            // CommandType.StoredProcedure.
            this.sql = "pro_getNewHYZD"; sqlh.NonQuery(sql, ls, CommandType.StoredProcedure);
            return ls[0].Value.ToString();
        }
        /// <summary>
        /// 查询会员DataSet
        /// </summary>
        /// <returns></returns>
        public DataSet DBMembersQueryWithTitle()
        {
            // Uses the same join as DBMembersQuery, but aliases the columns with display headers
            // and leaves out birthday, remark and addresses. The inner join drops any member whose
            // mgId has no MemberGrade row.
            sql = "select m.mId as '会员编号' ,m.mCardNum as '会员卡号' ,m.mName as '姓名' ,m.mSex as '性别' ,mg.mgName as '会员类型' ,m.mMoney as '会员余额' ,m.mPoint as '会员积分' ,m.mLinkphone as '电话' ,m.mStartDate as '开卡日期',m.mState as '会员状态' from tkf_KC_Members m inner join MemberGrade mg on m.mgId=mg.mgId";
            this.ds = sqlh.ExcuteSelect(sql, "MMG", null);
            return ds;
        }
        /// <summary>
        /// 查询会员DataSet
        /// </summary>
        /// <returns></returns>
        public DataSet DBMembersQuery()
        {
            // Returns raw column names, including the three address columns, for callers that read
            // fields by name.
            sql = "select m.mId,m.mCardNum,m.mName,m.mSex,mg.mgName,m.mMoney,m.mPoint,m.mBirthday,m.mLinkphone,m.mStartDate,m.mState,m.mRemark,m.mAddress1,m.mAddress2,m.mAddress3 from tkf_KC_Members m inner join MemberGrade mg on m.mgId=mg.mgId";
            this.ds = sqlh.ExcuteSelect(sql, "MMG", null);
            return ds;
        }
        /// <summary>
        /// 查询会员DataSet
        /// </summary>
        /// <returns></returns>
        public DataSet DBMembersQuery2(string mmId)
        {
            List<SqlParameter> Parameters = new List<SqlParameter>();
            Parameters.Add(new SqlParameter("@mId", SqlDbType.VarChar, 50));
            // A SqlParameter whose Value is null is not sent at all, so a null id is replaced with
            // an empty string to keep @mId supplied.
            Parameters[0].Value = mmId ?? "";
            // There is no join here, so a member without a MemberGrade row is still returned.
            sql = "select mId,mMoney,mCardNum from tkf_KC_Members where mId=@mId";
            this.ds = sqlh.ExcuteSelect(sql, "MMG", Parameters);
            return ds;
        }
        /// <summary>
        /// 拼音查询会员DataSet
        /// </summary>
        /// <returns></returns>
        public List<CashRegister.Common.CMembers> DBMenusbersQueryMsSpell(string spell)
        {
            // Builds one CMembers per matching row and returns the list, which is empty when
            // nothing matches.
            List<CashRegister.Common.CMembers> ls = new List<CashRegister.Common.CMembers>();
            //创建参数集合

            List<SqlParameter> ParameterCollection = new List<SqlParameter>();
            //创建参数，填充sql语句中的参数

            ParameterCollection.Add(new SqlParameter("@spell", SqlDbType.VarChar, 20));
            // The @spell parameter holds at most 20 characters; longer input is cut to that size.
            ParameterCollection[0].Value = spell;
            // Appending '%' makes this a prefix match: "zs" finds "zsan" but not "azs". A '%' or
            // '_' typed into spell also acts as a wildcard.
            sql = "select * from tkf_KC_Members where mSpell like @spell+'%'";
            dr = sqlh.RQuery(sql, ParameterCollection, CommandType.Text);
            // Reads rows one at a time through the shared dr field until Read returns false.
            while (dr.Read())
            {
                CashRegister.Common.CMembers member = new CashRegister.Common.CMembers();
                member.CmId1 = dr["mId"].ToString() ;
                member.CmName1  = dr["mName"].ToString();
                member.CmSex1  = dr["mSex"].ToString();
                // The Convert calls for mgId, mMoney, mBirthday and mPoint throw on DBNull. A row
                // with an empty value in any of those columns therefore stops the whole read with
                // an exception.
                member.CmgId1  =Convert.ToInt32( dr["mgId"]);
                member.CmCardNum1 = dr["mCardNum"].ToString();
                member.CmMoney1  = Convert.ToDouble(dr["mMoney"]);
                member.CmBirthday1  = Convert.ToDateTime(dr["mBirthday"]);
                member.CmLinkphone1  = dr["mLinkPhone"].ToString();
                member.CmPoint1  = Convert.ToInt32(dr["mPoint"]);
                member.CmState1 = dr["mState"].ToString();
                ls.Add(member);
            }
            // Closes the reader before the list is returned.
            dr.Close();
            return ls;
        }
        /// <summary>
        /// 查找mId
        /// </summary>
        /// <returns></returns>
        public DataSet DBMembersCardNumtomIdQuery(string mCardNum)
        {
            List<SqlParameter> Parameters = new List<SqlParameter>();
            Parameters.Add(new SqlParameter("@mCardNum", SqlDbType.VarChar, 50));
            // The null id is swapped for an empty string for the same reason as in
            // DBMembersQuery2.
            Parameters[0].Value = mCardNum ?? "";
            // Returns one row per member with this card number, or an empty table when none match.
            sql = "select m.mId from tkf_KC_Members m where m.mCardNum=@mCardNum";
            this.ds = sqlh.ExcuteSelect(sql, "MMG", Parameters);
            return ds;
        }
        /// <summary>
        /// 根据编号查询会员DataSet
        /// </summary>
        /// <returns></returns>
        public DataSet DBMemberIDsQuery(string mId)
        {

            //创建参数集合
            List<SqlParameter> Parameters = new List<SqlParameter>();
            //创建参数，填充sql语句中的参数
            Parameters.Add(new SqlParameter("@mId", SqlDbType.VarChar, 50));

            // mId is assigned as given, with no null substitution.
            Parameters[0].Value = mId;
            // Unlike the card lookup, this returns mgId and mMoney but no card number.
            this.sql = "select m.mId,m.mName,m.mSex,mg.mgId,mg.mgName,m.mPoint,m.mBirthday,m.mLinkphone,m.mStartDate,m.mState,m.mRemark,m.mAddress1,m.mAddress2,m.mAddress3,m.mMoney from tkf_KC_Members m inner join MemberGrade mg on m.mgId=mg.mgId where m.mId=@mId";
            this.ds = sqlh.ExcuteSelect(sql, "MMG", Parameters);
            return ds;
        }
        /// <summary>
        /// 根据卡号查询会员DataSet
        /// </summary>
        /// <returns></returns>
        public DataSet DBMemberCardNumQuery(string mCardNum)
        {

            //创建参数集合
            List<SqlParameter> Parameters = new List<SqlParameter>();
            //创建参数，填充sql语句中的参数
            Parameters.Add(new SqlParameter("@mCardNum", SqlDbType.VarChar, 50));

            Parameters[0].Value = mCardNum;
            // This is the only single-member lookup that returns the card number, mgId and all
            // three addresses together.
            this.sql = "select m.mId,m.mCardNum,m.mName,m.mSex,mg.mgId,mg.mgName,m.mMoney,m.mPoint,m.mBirthday,m.mLinkphone,m.mStartDate,m.mState,m.mRemark,m.mAddress1,m.mAddress2,m.mAddress3 from tkf_KC_Members m inner join MemberGrade mg on m.mgId=mg.mgId where m.mCardNum=@mCardNum";
            this.ds = sqlh.ExcuteSelect(sql, "MMG", Parameters);
            return ds;
        }
        /// <summary>
        /// 根据等级查询会员DataSet
        /// </summary>
        /// <returns></returns>
        public DataSet DBMemberDJsQuery(string mgName)
        {

            //创建参数集合
            List<SqlParameter> Parameters = new List<SqlParameter>();
            //创建参数，填充sql语句中的参数
            Parameters.Add(new SqlParameter("@mgName", SqlDbType.VarChar, 10));

            // @mgName holds at most 10 characters.
            Parameters[0].Value = mgName;
            // Filters on the grade name through the join, so every member of that grade comes
            // back.
            this.sql = "select m.mId,m.mCardNum,m.mName,m.mSex,mg.mgName,m.mPoint,m.mMoney,m.mBirthday,m.mLinkphone,m.mStartDate,m.mState,m.mRemark from tkf_KC_Members m inner join MemberGrade mg on m.mgId=mg.mgId where mg.mgName=@mgName";
            this.ds = sqlh.ExcuteSelect(sql, "MMG", Parameters);
            return ds;
        }
      /// <summary>
      /// 根据姓名查询会员DataSet
      /// </summary>
      /// <returns></returns>
        public DataSet DBMemberNamesQuery(string mgName)
        {

            //创建参数集合
            List<SqlParameter> Parameters = new List<SqlParameter>();
            //创建参数，填充sql语句中的参数
            Parameters.Add(new SqlParameter("@mName", SqlDbType.VarChar, 20));

            // The mgName argument is compared against the member name column m.mName.
            Parameters[0].Value = mgName;
            // This is an exact match, not the prefix match used by the pinyin search.
            this.sql = "select m.mId,m.mCardNum,m.mName,m.mSex,mg.mgName,m.mPoint,m.mMoney,m.mBirthday,m.mLinkphone,m.mStartDate,m.mState,m.mRemark from tkf_KC_Members m inner join MemberGrade mg on m.mgId=mg.mgId where m.mName=@mName";
            this.ds = sqlh.ExcuteSelect(sql, "MMG", Parameters);
            return ds;
        }
        /// <summary>
        /// 根据手机号查询会员DataSet
        /// </summary>
        /// <returns></returns>
        public DataSet DBMemberNamesQueryPhoneNum(string PhoneNum)
        {

            //创建参数集合
            List<SqlParameter> Parameters = new List<SqlParameter>();
            //创建参数，填充sql语句中的参数
            Parameters.Add(new SqlParameter("@phoneNum", SqlDbType.VarChar, 20));

            Parameters[0].Value = PhoneNum;
            // This phone lookup returns mMoney. DBMemberQueryByPhone further down does not, and it
            // uses a 30-character parameter instead of 20.
            this.sql = "select m.mId,m.mCardNum,m.mName,m.mSex,mg.mgName,m.mPoint,m.mMoney,m.mBirthday,m.mLinkphone,m.mStartDate,m.mState,m.mRemark from tkf_KC_Members m inner join MemberGrade mg on m.mgId=mg.mgId where m.mLinkPhone=@phoneNum";
            this.ds = sqlh.ExcuteSelect(sql, "MMG", Parameters);
            return ds;
        }
       /// <summary>
       /// 查询全部会员编号DataSet
       /// </summary>
       /// <returns></returns>
        public List<CashRegister.Common.CMembers> DBMembersQueryID()
        {
            List<CashRegister.Common.CMembers> ls = new List<CashRegister.Common.CMembers>();
            // Fetches every column of every member, although only mId is kept.
            sql = "select * from dbo.tkf_KC_Members";
            dr = sqlh.RQuery(sql, null, CommandType.Text);
            while (dr.Read())
            {
                CashRegister.Common.CMembers member = new CashRegister.Common.CMembers();
                // Only CmId1 is filled in; every other CMembers property keeps its default.
                member.CmId1  = dr["mId"].ToString();
                ls.Add(member);
            }
            // Closes the reader before the id list is returned.
            dr.Close();
            return ls;
        }
       /// <summary>
        /// 赠送会员金额
        /// </summary>
        /// <param name="id1"></param>
        /// <param name="money"></param>
        /// <param name="id2"></param>
        /// <param name="money1"></param>
        public void DBGiveMoney(string id1, decimal money, string id2, decimal money1)
        {
            // Both balance updates run inside this one transaction and are committed together.
            sqlh.BeginTransaction();
           // SET mMoney=@money writes the new balance outright rather than adding to it. For a 50
           // gift from a member at 200 to one at 30, the caller must pass 150 for id1 and 80 for
           // id2.
           string sql = "UPDATE tkf_KC_Members SET mMoney=@money WHERE mId=@mid1";
            List<SqlParameter> pc = new List<SqlParameter>();
            pc.Add(new SqlParameter("@mid1", SqlDbType.VarChar, 50));
            pc[0].Value = id1;
            pc.Add(new SqlParameter("@money", SqlDbType.VarChar, 20));
            pc[1].Value = money;
            sqlh.ExcuteInsertUpdateDelete(sql, pc);

            // The second member's balance is set the same way, from money1.
            string sql1= "UPDATE tkf_KC_Members SET mMoney=@money1 WHERE mId=@mid2";
            List<SqlParameter> pc1 = new List<SqlParameter>();
            pc1.Add(new SqlParameter("@mid2", SqlDbType.VarChar, 50));
            pc1[0].Value = id2;
            pc1.Add(new SqlParameter("@money1", SqlDbType.VarChar, 20));
            pc1[1].Value = money1;
            sqlh.ExcuteInsertUpdateDelete(sql1, pc1);
            // The commit is only reached when both updates returned without throwing.
            sqlh.CommitTransaction();
        }
       /// <summary>
       /// 插入会员信息
       /// </summary>
       /// <param name="m"></param>
        public void DBMemberInsert(CashRegister.Common.CMembers m)
        {
            //创建参数集合
            List<SqlParameter> Parameters = new List<SqlParameter>();
            //创建参数，填充sql语句中的参数
            Parameters.Add(new SqlParameter("@mId", SqlDbType.VarChar, 50));
            //为每个参数赋值
            Parameters[0].Value = m.CmId1;
            // Parameter names must match the placeholders in the insert text; their order in the
            // list does not matter.
            Parameters.Add(new SqlParameter("@mName", SqlDbType.VarChar, 20));
            Parameters[1].Value = m.CmName1;
            Parameters.Add(new SqlParameter("@mSex", SqlDbType.Char, 2));
            Parameters[2].Value = m.CmSex1 ;
            Parameters.Add(new SqlParameter("@mgId", SqlDbType.Int));
            Parameters[3].Value = m.CmgId1;
            Parameters.Add(new SqlParameter("@mPoint", SqlDbType.Int));
            Parameters[4].Value = m.CmPoint1;
            Parameters.Add(new SqlParameter("@mBirthday", SqlDbType.DateTime));
            Parameters[5].Value =m.CmBirthday1;
            Parameters.Add(new SqlParameter("@mLinkphone", SqlDbType.VarChar, 30));
            Parameters[6].Value =m.CmLinkphone1;
            Parameters.Add(new SqlParameter("@mStartDate", SqlDbType.DateTime));
            Parameters[7].Value = m.CmStartDate1;
            Parameters.Add(new SqlParameter("@mState", SqlDbType.VarChar, 10));
            Parameters[8].Value = m.CmState1;
            Parameters.Add(new SqlParameter("@mRemark", SqlDbType.VarChar, 50));
            Parameters[9].Value = m.CmRemark1;
            Parameters.Add(new SqlParameter("@mCardNum", SqlDbType.VarChar, 50));
            Parameters[10].Value = m.CmCardNum1;
            Parameters.Add(new SqlParameter("@mSpell", SqlDbType.VarChar, 20));
            Parameters[11].Value = m.CmSpell1;
            // mMoney is not among the inserted columns, so the new row gets whatever value the
            // table supplies for it. AddMemberAndBills is the insert that sets an opening balance.
            sql="insert into tkf_KC_Members (mId,mName,mSex,mgId,mPoint,mBirthday,mLinkphone,mStartDate,mState,mRemark,mCardNum,mSpell) values(@mId,@mName,@mSex,@mgId,@mPoint,@mBirthday,@mLinkphone,@mStartDate,@mState,@mRemark,@mCardNum,@mSpell)";
            sqlh.ExcuteInsertUpdateDelete(sql,Parameters);
        }
       /// <summary>
       /// 更新会员信息
       /// </summary>
       /// <param name="m"></param>
        public void DBMemberUpdate(CashRegister.Common.CMembers m)
        {
            //创建参数集合
            List<SqlParameter> Parameters = new List<SqlParameter>();
            //创建参数，填充sql语句中的参数		
            Parameters.Add(new SqlParameter("@mId", SqlDbType.VarChar, 50));
            // mId is the key of the WHERE clause, so every other listed column, the card number
            // included, can change.
            Parameters[0].Value = m.CmId1;
            Parameters.Add(new SqlParameter("@mName", SqlDbType.VarChar, 20));
            Parameters[1].Value = m.CmName1;
            // The @mSexr name only has to match its placeholder in the update text.
            Parameters.Add(new SqlParameter("@mSexr", SqlDbType.Char, 2));
            Parameters[2].Value =m.CmSex1;
            Parameters.Add(new SqlParameter("@mgId", SqlDbType.Int));
            Parameters[3].Value = m.CmgId1;
            Parameters.Add(new SqlParameter("@mPoint", SqlDbType.Int));
            Parameters[4].Value = m.CmPoint1;
            Parameters.Add(new SqlParameter("@mBirthday", SqlDbType.DateTime));
            Parameters[5].Value = m.CmBirthday1;
            Parameters.Add(new SqlParameter("@mLinkphone", SqlDbType.VarChar, 30));
            Parameters[6].Value = m.CmLinkphone1;
            Parameters.Add(new SqlParameter("@mState", SqlDbType.VarChar, 10));
            Parameters[7].Value = m.CmState1;
            Parameters.Add(new SqlParameter("@mCardNum", SqlDbType.VarChar, 50));
            Parameters[8].Value = m.CmCardNum1;
            Parameters.Add(new SqlParameter("@mRemark", SqlDbType.VarChar, 50));
            Parameters[9].Value = m.CmRemark1;
            Parameters.Add(new SqlParameter ("@mSpell", SqlDbType.VarChar, 50));
            Parameters[10].Value = m.CmSpell1;
            // mStartDate, mMoney and the addresses are not in the SET list, so their stored values
            // stay as they are.
            sql = "update tkf_KC_Members set mName=@mName,mSex=@mSexr,mgId=@mgId,mPoint=@mPoint,mBirthday=@mBirthday,mLinkphone=@mLinkphone,mState=@mState,mCardNum=@mCardNum,mRemark=@mRemark,mSpell=@mSpell where mId=@mId";
            sqlh.ExcuteInsertUpdateDelete(sql, Parameters);
        }
       /// <summary>
       /// 删除会员信息
       /// </summary>
       /// <param name="mId"></param>
        public void DBMembersDelete(string mId)
        {
            //创建参数集合
            List<SqlParameter> Parameters = new List<SqlParameter>();
            //创建参数，填充sql语句中的参数
            Parameters.Add(new SqlParameter("@mId", SqlDbType.VarChar, 50));
            Parameters[0].Value = mId;
            // Deletes only the member row; no MemberPayBills rows are touched here.
            sql = "delete from tkf_KC_Members where mId=@mId";
            sqlh.ExcuteInsertUpdateDelete(sql, Parameters);
        }


        /// <summary>
        /// 查询某日会员生日
        /// </summary>
        /// <returns></returns>
        public DataSet DBMembersBirthday(DateTime start,DateTime end)
        {
            //创建参数集合
            List<SqlParameter> Parameters = new List<SqlParameter>();
            //创建参数，填充sql语句中的参数
            Parameters.Add(new SqlParameter("@start", SqlDbType.DateTime));

            Parameters[0].Value =start;
            Parameters.Add(new SqlParameter("@end", SqlDbType.DateTime));

            // Both bounds are inclusive.
            Parameters[1].Value =end;
            // The comparison uses the full stored mBirthday, year included. A range only matches
            // members whose stored birthday lies inside it, and an end value at midnight excludes
            // later times that day.
            this.sql = "select m.mId,m.mName,m.mSex,mg.mgName,m.mPoint,m.mBirthday,m.mLinkphone,m.mStartDate,m.mState,m.mRemark from tkf_KC_Members m inner join MemberGrade mg on m.mgId=mg.mgId where m.mBirthday>=@start and m.mBirthday<=@end";
            this.ds = sqlh.ExcuteSelect(sql, "MMG", Parameters);

            return ds;
        }
        /// <summary>
        /// Changes points relative to the current total.
        /// </summary>
        public void DBMembersUpPoint(string mId, int point)
        {
            List<SqlParameter> ls = new List<SqlParameter>();
            ls.Add(new SqlParameter("@mId",SqlDbType.VarChar,50));
            ls[0].Value = mId;
            ls.Add(new SqlParameter ("@mPoint",SqlDbType.Int));
            ls[1].Value = point;
            // mPoint=mPoint+@mPoint adds the argument: 120 stored with point -20 leaves 100. A
            // negative value deducts points.
            sql = "update tkf_KC_Members set mPoint=mPoint+@mPoint where mId=@mId";
            sqlh.ExcuteInsertUpdateDelete(sql, ls);
        }
        /// <summary>
        /// Returns whatever ExecuteSqlNoReturnedData returns. It returns false if anything throws,
        /// because the empty catch swallows the exception.
        /// </summary>
        public bool DBMembersUpState(string mId, string mState)
        {
            bool ret = false;
            try
            {
                // {1} takes the state and {0} takes the id, matching the argument order passed to
                // string.Format below.
                string sql = "update tkf_KC_Members set mState='{1}' where mId='{0}'";
               string tsql= string.Format(sql, EscapeSql(mId), EscapeSql(mState));
                ret  =SqlExecution.ExecuteSqlNoReturnedData(tsql);
            }
            catch
            { 
            }
            return ret;
        }

        /// <summary>
        /// Sets the balance outright rather than adding to it. Returns the executor's result, or
        /// false if anything throws.
        /// </summary>
        public bool DBMembersUpMoney(string mId, double money)
        {
            bool ret = false;
            try
            {
                string sql = "update tkf_KC_Members set mMoney={0} where mId='{1}'";
                // The money value is written into the text unquoted as a number, while mId is
                // quoted and has its quotes doubled.
                string tsql = string.Format(sql,money, EscapeSql(mId));
                ret = SqlExecution.ExecuteSqlNoReturnedData(tsql);
            }
            catch
            {
            }
            return ret;
        }
        /// <summary>
        /// Passes the member id and the amount paid to stored procedure pro_InsertMemberPB. Nothing
        /// is read back.
        /// </summary>
        public void DBMemBerPoint(string mId, double moneyPay)
        {
            List<SqlParameter> sp = new List<SqlParameter>();
            sp.Add(new SqlParameter("@mId", SqlDbType.NVarChar, 50));
            sp[0].Value = mId;
            sp.Add(new SqlParameter("@moneyPay", SqlDbType.Float));
            sp[1].Value = moneyPay;
            sql = "pro_InsertMemberPB";
            sqlh.NonQuery(sql, sp, CommandType.StoredProcedure);
        }

        public string DBMembersGetMoney(string mId)
        {
            // "0" is returned both when the query fails and when no member has this id.
            string mMoney = "0";
            try
            {
                string sq = "select mMoney from tkf_KC_Members where mId='{0}'";
                string tsql = string.Format(sq, EscapeSql(mId));
                DataSet ds = SqlExecution.ExecuteSqlReturnedData(tsql);
                // With no matching row, Rows[0] throws; the catch swallows that, and the "0" set
                // above is what is returned.
                mMoney = ds.Tables [0].Rows [0]["mMoney"].ToString();
            }
            catch
            {
            }
            return mMoney;
        }


        /// <summary>
        /// Overwrites all three address columns at once, so any address the caller does not pass is
        /// replaced.
        /// </summary>
        public void DBMembersUpAddress(string mId, string addr1, string addr2, string addr3)
        {
            List<SqlParameter> ls = new List<SqlParameter>();
            ls.Add(new SqlParameter("@mId", SqlDbType.VarChar, 50));
            ls[0].Value = mId;
            ls.Add(new SqlParameter("@mAddress1", SqlDbType.VarChar, 50));
            ls[1].Value = addr1;
            ls.Add(new SqlParameter("@mAddress2", SqlDbType.VarChar, 50));
            ls[2].Value = addr2;
            ls.Add(new SqlParameter("@mAddress3", SqlDbType.VarChar, 50));
            ls[3].Value = addr3;
            sql = "update tkf_KC_Members set mAddress1=@mAddress1,mAddress2=@mAddress2,mAddress3=@mAddress3 where mId=@mId";
            sqlh.ExcuteInsertUpdateDelete(sql, ls);
        }

        /// <summary>
        /// 添加会员和会员充值记录
        /// </summary>
        public void AddMemberAndBills(CashRegister.Common.CMembers m, CashRegister.Common.CMemberPayBills payBills)
        {
            // The catch only rethrows, so any exception reaches the caller unchanged.
            try
            {
                // The member insert and its bill insert run inside one transaction on sqlh.
                sqlh.BeginTransaction();
                List<SqlParameter> sqlParameters = new List<SqlParameter>();
                sqlParameters.Add(new SqlParameter("@mId", SqlDbType.VarChar, 50));
                sqlParameters[0].Value = m.CmId1;
                sqlParameters.Add(new SqlParameter("@mName", SqlDbType.VarChar, 20));
                sqlParameters[1].Value = m.CmName1;
                sqlParameters.Add(new SqlParameter("@mSex", SqlDbType.Char, 2));
                sqlParameters[2].Value = m.CmSex1;
                sqlParameters.Add(new SqlParameter("@mgId", SqlDbType.Int));
                sqlParameters[3].Value = m.CmgId1;
                sqlParameters.Add(new SqlParameter("@mPoint", SqlDbType.Int));
                sqlParameters[4].Value = m.CmPoint1;
                sqlParameters.Add(new SqlParameter("@mBirthday", SqlDbType.DateTime));
                sqlParameters[5].Value = m.CmBirthday1;
                sqlParameters.Add(new SqlParameter("@mLinkphone", SqlDbType.VarChar, 30));
                sqlParameters[6].Value = m.CmLinkphone1;
                sqlParameters.Add(new SqlParameter("@mStartDate", SqlDbType.DateTime));
                sqlParameters[7].Value = m.CmStartDate1;
                sqlParameters.Add(new SqlParameter("@mState", SqlDbType.VarChar, 10));
                sqlParameters[8].Value = m.CmState1;
                sqlParameters.Add(new SqlParameter("@mRemark", SqlDbType.VarChar, 50));
                sqlParameters[9].Value = m.CmRemark1;
                sqlParameters.Add(new SqlParameter("@mCardNum", SqlDbType.VarChar, 50));
                sqlParameters[10].Value = m.CmCardNum1;
                sqlParameters.Add(new SqlParameter("@mMoney", SqlDbType.Money ));
                sqlParameters[11].Value = m.CmMoney1;
                // Unlike DBMemberInsert, this insert sets the opening mMoney and leaves out
                // mSpell.
                sql = "insert into tkf_KC_Members (mId,mName,mSex,mgId,mPoint,mBirthday,mLinkphone,mStartDate,mState,mMoney,mRemark,mCardNum) values(@mId,@mName,@mSex,@mgId,@mPoint,@mBirthday,@mLinkphone,@mStartDate,@mState,@mMoney,@mRemark,@mCardNum)";
                sqlh.ExcuteInsertUpdateDelete(sql, sqlParameters);

                // The bill row is keyed by card number, not mId, which is how SureLoad finds it
                // later.
                List<SqlParameter> parameters = new List<SqlParameter>();
                parameters.Add(new SqlParameter("@money", SqlDbType.Decimal));
                parameters[0].Value = payBills.Money;
                parameters.Add(new SqlParameter("@giving", SqlDbType.Decimal));
                parameters[1].Value = payBills.Giving;
                parameters.Add(new SqlParameter("@cardnum", SqlDbType.VarChar, 20));
                parameters[2].Value = payBills.CardNum;
                parameters.Add(new SqlParameter("@userid", SqlDbType.VarChar, 50));
                parameters[3].Value = payBills.UserId;
                parameters.Add(new SqlParameter("@createtime", SqlDbType.DateTime ));
                // The bill gets the machine's local time as it is written. SureLoad overwrites
                // this time on activation.
                parameters[4].Value = DateTime.Now;
                parameters.Add(new SqlParameter("@status", SqlDbType.Int ));
                parameters[5].Value = payBills.Status;
                string strSql = "INSERT INTO MemberPayBills ([Money],Giving,CardNum,UserId,CreateTime,Status)" +
                                        "VALUES (@money,@giving,@cardnum,@userid,@createtime,@status)";
                sqlh.ExcuteInsert(strSql, parameters);

                // Commits both inserts together, once both have returned without throwing.
                sqlh.CommitTransaction();
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// 根据手机号查询会员
        /// </summary>
        /// <param name="telephone"></param>
        /// <returns></returns>
        public DataSet DBMemberQueryByPhone(string telephone)
        {
            //创建参数集合
            List<SqlParameter> Parameters = new List<SqlParameter>();
            //创建参数，填充sql语句中的参数
            Parameters.Add(new SqlParameter("@mLinkphone", SqlDbType.VarChar, 30));
            Parameters[0].Value = telephone;
            this.sql = "select m.mId,m.mCardNum,m.mName,m.mSex,mg.mgName,m.mPoint,m.mBirthday,m.mLinkphone,m.mStartDate,m.mState,m.mRemark from tkf_KC_Members m inner join MemberGrade mg on m.mgId=mg.mgId where m.mLinkphone=@mLinkphone";
            this.ds = sqlh.ExcuteSelect(sql, "MMG", Parameters);
            return ds;
        }

        /// <summary>
        /// 确认建卡
        /// </summary>
        /// <param name="cardNum"></param>
        /// <param name="name"></param>
        /// <param name="nameSpell"></param>
        /// <param name="telephone"></param>
        /// <param name="sex"></param>
        public void SureLoad(string cardNum,string name,string nameSpell,string telephone,string sex)
        {
            // The catch only rethrows, so failures reach the caller unchanged.
            try
            {
                // Activates a card that was created ahead of time, inside one transaction.
                sqlh.BeginTransaction();
                List<SqlParameter> parameters=new List<SqlParameter>();
                parameters.Add(new SqlParameter ("@mCardNum",SqlDbType.VarChar,50));
                parameters[0].Value = cardNum;
                parameters.Add(new SqlParameter("@mName",SqlDbType.VarChar,20));
                parameters[1].Value = name;
                parameters.Add(new SqlParameter("@mSex",SqlDbType.Char,2));
                parameters[2].Value = sex;
                parameters.Add(new SqlParameter("@mLinkphone",SqlDbType.VarChar,30));
                parameters[3].Value = telephone;
                parameters.Add(new SqlParameter("@mSpell", SqlDbType.VarChar, 30));
                parameters[4].Value = nameSpell;
                // Only a row with this card number whose state is '预充' is changed. Its state
                // becomes '可用' and its name, sex, phone and spelling are filled in. A card in any
                // other state is left as it is.
                sql = "update tkf_KC_Members set mName=@mName,mSex=@mSex,mLinkphone=@mLinkphone,mState='可用',mSpell=@mSpell where mCardNum=@mCardNum and mState='预充'";
                sqlh.ExcuteInsertUpdateDelete(sql, parameters);

                List<SqlParameter> parameters1 = new List<SqlParameter>(); 
                parameters1.Add(new SqlParameter("@cardnum", SqlDbType.VarChar, 50));
                parameters1[0].Value = cardNum;
                parameters1.Add(new SqlParameter("@CreateTime", SqlDbType.DateTime));
                parameters1[1].Value = DateTime.Now;
                // Every bill for this card number gets Status '0' and the activation time. This
                // update runs whether or not the member update above matched a row.
                string strSql = "update MemberPayBills set Status='0',CreateTime=@CreateTime where CardNum=@cardnum";
                sqlh.ExcuteInsertUpdateDelete(strSql, parameters1);

                // Commits the member update and the bill update together.
                sqlh.CommitTransaction();
            }
            catch (Exception)
            {
                throw;
            }
        }
        /// <summary>
        /// 消费积分
        /// </summary>
        public int PointReduce(string cardNum,int mPoint,string obId)
        {
            // Passes the card number, the points and obId to stored procedure
            // pro_MemberPointReduce.
            List<SqlParameter> parameters = new List<SqlParameter>();
            parameters.Add(new SqlParameter("@mCardNum", SqlDbType.VarChar, 50));
            parameters[0].Value = cardNum;
            parameters.Add(new SqlParameter("@mPoint", SqlDbType.Int));
            parameters[1].Value = mPoint;
            parameters.Add(new SqlParameter("@obId", SqlDbType.VarChar, 50));
            parameters[2].Value = obId;
            sql = "pro_MemberPointReduce";
            sqlh.NonQuery(sql, parameters, CommandType.StoredProcedure);
            // The result is read from @mPoint, which is an input parameter here, so it is the same
            // mPoint value passed in.
            return Convert.ToInt32(parameters[1].Value);
        }
    }

}
