/*
 * Maps rows of the Members table to Members objects by building SQL text with string.Format and
 * running it through the static SqlExecution helpers. String values pass through SafeValue, and
 * the search column through QuoteName, before being spliced in; numbers and dates are formatted
 * directly. Read methods turn the first table of a DataSet into Members through the two
 * GetMembersNameFromTable overloads. No method lets an exception escape: depending on the method,
 * failures come back as -1, false, null, an empty list or an empty DataSet.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using Common;

namespace DA
{
    public class MembersMap
    {
        /// <summary>
        /// Spliced unquoted into every statement, so changing it redirects all queries of this
        /// instance.
        /// </summary>
        public string table_name = "Members";
        //转义SQL字符串中的单引号
        private static string SafeValue(object value)
        {
            // Example: it's becomes it''s; a null value turns into an empty string through
            // Convert.ToString.
            return Convert.ToString(value).Replace("'", "''");
        }
        //将列名作为SQL标识符引用
        private static string QuoteName(string name)
        {
            // Doubles any closing bracket, so a]b becomes [a]]b].
            return "[" + name.Replace("]", "]]") + "]";
        }
        public int InsertOneline(Members members)
        {
            try
            {

                // mgId is left unquoted and must be a number. mPoint, mBirthday and mStartDate are
                // quoted without SafeValue; the dates are written in the ISO 8601 form ("s"),
                // which the server reads alike whatever the culture.
                string strSql = @"insert into {0} (mgId,mCardNum, mName, mSex, mLinkphone, mPoint, mBirthday,mStartDate,mState,mRemark,mId,mSpell)  values({1},'{2}','{3}','{4}','{5}','{6}','{7:s}','{8:s}','{9}','{10}','{11}','{12}');";
                // mId is supplied by the caller and written explicitly, not generated by the
                // insert.
                string insertSql = string.Format(strSql, table_name, members.mgId, SafeValue(members.mCardNum), SafeValue(members.mName), SafeValue(members.mSex), SafeValue(members.mLinkphone), members.mPoint, members.mBirthday, members.mStartDate, SafeValue(members.mState), SafeValue(members.mRemark), SafeValue(members.mId), SafeValue(members.mSpell));
                bool result = SqlExecution.ExecuteSqlNoReturnedData(insertSql);
                if(!result) 
                    return -1;
                
                // Returns 1 when max(mId) over the table is non-empty, which holds as soon as any
                // row exists; returns -1 for a failed insert, an empty max or any exception.
                string selectMaxSql = string.Format(@"SELECT max(mId) from {0}",table_name);
                DataSet dataSet = SqlExecution.ExecuteSqlReturnedData(selectMaxSql);
                string mId = dataSet.Tables[0].Rows[0][0].ToString();
                if(!string.IsNullOrEmpty(mId) )
                    return 1;//成功
                else
                    return -1;//失败

            }
            catch
            {
                 return -1;
            }
        }
        public bool DeleteOneline(string mId)
        {
            try
            {
                string strSql = @"delete from {0} where mId = '{1}'";
                string deleteSql = string.Format(strSql, table_name, SafeValue(mId));
                bool result = SqlExecution.ExecuteSqlNoReturnedData(deleteSql);
                if (result)
                    return true;
                else
                    return false;

            }
            catch(Exception e)
            {
              string s= e.ToString();
                return false;
            }
        }
        public bool DeleteSomeLines(string mIds)
        {
            try
            {
                // Empty pieces are dropped but spaces are kept: "3,,7" yields '3','7' once the
                // trailing comma is removed, while "3, 7" looks for ' 7'.
                string[] mId = mIds.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                string m_Id = "";
                for (int i = 0; i < mId.Length; i++)
                {
                    m_Id += "'" + SafeValue(mId[i]) + "',";
                }
                // With no ids left, m_Id is empty and Remove(-1, 1) throws, so the call returns
                // false; a null mIds ends the same way through Split.
                m_Id = m_Id.Remove(m_Id.Length-1, 1);
                string strSql = @"delete from {0} where mId in({1})";
                string deleteSql = string.Format(strSql, table_name, m_Id);
                bool result = SqlExecution.ExecuteSqlNoReturnedData(deleteSql);
                if (result)
                    return true;
                else
                    return false;
            }
            catch (Exception e)
            {
                string s = e.ToString();
                return false;
            }
        }
        //根据ID更新member
        public bool UpdateOneline(Members members)
        {
            try
            {

                // Keyed by mId; mCardNum and mSpell are not in the set list and keep their stored
                // values, and mgId and mPoint go in as bare numbers.
                string strSql = @"update {0} set mgId={1},mName='{2}',mSex='{3}',mLinkphone='{4}',mPoint={5},mBirthday='{6:s}',mStartDate='{7:s}',mState='{8}',mRemark='{9}' where mId = '{10}'";
                string updateSql = string.Format(strSql, table_name, members.mgId, SafeValue(members.mName), SafeValue(members.mSex), SafeValue(members.mLinkphone), members.mPoint, members.mBirthday, members.mStartDate, SafeValue(members.mState), SafeValue(members.mRemark), SafeValue(members.mId));
                bool result = SqlExecution.ExecuteSqlNoReturnedData(updateSql);
                if (result)
                    return true;
                else
                    return false;
            }
            catch (Exception e)
            {
                string s = e.ToString();
                return false;
            }
        }
        //查询所有的会员
        public List<Members> GetAllColumns()
        {
            DataSet dataSet = new DataSet();
            List<Members> members = new List<Members>();
            try
            {
                dataSet = SqlExecution.SelectAllColumns(table_name);
                // If any row fails to convert, the helper returns null and so does this method;
                // the empty list comes back only when SelectAllColumns throws.
                members = GetMembersNameFromTable(dataSet);
            }
            catch (Exception e)
            {
                string s = e.ToString();
                return members;//返回没有元素的list
            }
            return members;
        }

        //根据id查询member
        public Members GetDataByID(string mId)
        {
            DataSet dataSet = new DataSet();
            try
            {
                // The where clause rides in on the table-name argument. For an unknown mId no row
                // comes back, the helper's Rows[0] throws inside its own catch, and null is
                // returned.
                dataSet = SqlExecution.SelectAllColumns(table_name + @"  where mId='" + SafeValue(mId) + "'");
                Members members = GetMembersNameFromTable(dataSet,0);
                return members;
            }
            catch (Exception e)
            {
                string s = e.ToString();
                return null;
            }
        }

        /// <summary>
        /// Builds one Members per row of the first table, without reading mCardNum or mSpell.
        /// Values go through ToString and Convert, so an empty mgId or mPoint, or a DBNull date,
        /// throws and the whole list comes back null.
        /// </summary>
        public List<Members> GetMembersNameFromTable(DataSet dataSet)
        {
            try
            {
                List<Members> lisOperateTeam = new List<Members>();
                for (int i = 0; i < dataSet.Tables[0].Rows.Count; i++)
                {
                    Members s = new Members();
                    s.mId = dataSet.Tables[0].Rows[i]["mId"].ToString();
                    s.mgId =Convert.ToInt32(dataSet.Tables[0].Rows[i]["mgId"].ToString());
                    s.mName = dataSet.Tables[0].Rows[i]["mName"].ToString();
                    s.mSex= dataSet.Tables[0].Rows[i]["mSex"].ToString();
                    s.mLinkphone = dataSet.Tables[0].Rows[i]["mLinkphone"].ToString();
                    s.mPoint = Convert.ToInt32(dataSet.Tables[0].Rows[i]["mPoint"].ToString());
                    s.mBirthday= Convert.ToDateTime(dataSet.Tables[0].Rows[i]["mBirthday"].ToString());
                    s.mStartDate= Convert.ToDateTime(dataSet.Tables[0].Rows[i]["mStartDate"].ToString());
                    s.mState = dataSet.Tables[0].Rows[i]["mState"].ToString();
                    s.mRemark= dataSet.Tables[0].Rows[i]["mRemark"].ToString();
                    lisOperateTeam.Add(s);
                }
                return lisOperateTeam;
            }
            catch
            {
                return null;
            }
        }
        //从dataset中获取member
        public Members GetMembersNameFromTable(DataSet dataSet, int lineNo)
        {
            try
            {
                Members members = new Members();
                // Reads row 0 of the first table; a missing row or a failed conversion returns
                // null.
                members.mId = dataSet.Tables[0].Rows[0]["mId"].ToString();
                members.mgId = Convert.ToInt32(dataSet.Tables[0].Rows[0]["mgId"].ToString());
                members.mName = dataSet.Tables[0].Rows[0]["mName"].ToString();
                members.mSex = dataSet.Tables[0].Rows[0]["mSex"].ToString();
                members.mLinkphone = dataSet.Tables[0].Rows[0]["mLinkphone"].ToString();
                members.mPoint = Convert.ToInt32(dataSet.Tables[0].Rows[0]["mPoint"].ToString());
                members.mBirthday = Convert.ToDateTime(dataSet.Tables[0].Rows[0]["mBirthday"].ToString());
                members.mStartDate = Convert.ToDateTime(dataSet.Tables[0].Rows[0]["mStartDate"].ToString());
                members.mState = dataSet.Tables[0].Rows[0]["mState"].ToString();
                members.mRemark = dataSet.Tables[0].Rows[0]["mRemark"].ToString();
                return members;
            }
            catch
            {
                return null;
            }
        }
        //返回dataset
        public DataSet GetDataSet()
        {
            DataSet dataSet= new DataSet();
            try
            {
                dataSet=SqlExecution.SelectAllColumns(table_name);
            }
            catch (Exception e)
            {
                string s = e.ToString();
            }
            // Returns an empty DataSet with no tables when SelectAllColumns throws.
            return dataSet;
        }
        public DataSet GetDataSet(string mgId)
        {
            DataSet dataSet = new DataSet();
            try
            {
                // mgId is converted to int before splicing: a null mgId becomes 0, and a
                // non-numeric value throws a FormatException, so an empty DataSet with no tables
                // is returned.
                string strSql=@"select * from "+table_name+" where mgId="+Convert.ToInt32(mgId);
                dataSet = SqlExecution.ExecuteSqlReturnedData(strSql);
            }
            catch (Exception e)
            {
                string s = e.ToString();
            }
            return dataSet;
        }
        //根据查询条件搜索会员
        public List<Members> SearchByWord(string colunmName,string value)
        {
            List<Members> operateTeams = null;
            try
            {
                // Rows whose mId is '-1' are always left out. The value is matched anywhere in the
                // column, and % or _ inside it act as LIKE wildcards because SafeValue only
                // doubles quotes; column mName with value an gives LIKE '%an%'.
                string strSql = "SELECT * FROM {0} where mId<>'-1'  AND {1} LIKE '%{2}%'"; 
                strSql = string.Format(strSql,table_name,QuoteName(colunmName),SafeValue(value));
                DataSet SearchName = SqlExecution.ExecuteSqlReturnedData(strSql);
                // Null comes back both on a query error and when a row fails to convert.
                operateTeams = GetMembersNameFromTable(SearchName);
            }
            catch (Exception e)
            {
                string str = e.ToString();
                return null;
            }
            return operateTeams;
        }
    }
}
