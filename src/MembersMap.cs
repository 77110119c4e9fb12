/*
 * Maps rows of evnotra_KC_Members to Members objects: it adds, updates and deletes members, lists
 * all members or those of one grade, fetches one by mId and searches a chosen column by substring.
 * Statements are formatted strings built from table_name. Text values are escaped by EscapeSql,
 * column names are bracketed by QuoteIdentifier, numbers go in as they format and dates in ISO 8601;
 * SqlExecution runs the result. The two GetMembersNameFromTable overloads turn a result DataSet
 * into objects for the list reads and the single-row reads. Failures are caught and returned as
 * -1, false, null or an empty result.
 */
using System;
using System.Data;
using System.Collections.Generic;
using CashRegister.Common;

namespace DA
{
    public class MembersMap
    {
        public string table_name = "evnotra_KC_Members";//会员信息表名

        /// <summary>
        /// Uses the same quote doubling as MemberGradeMap: it's becomes it''s, and null stays null.
        /// </summary>
        private static string EscapeSql(object value)
        {
            return value == null ? null : value.ToString().Replace("'", "''");
        }

        private static string QuoteIdentifier(string name)
        {
            return "[" + name.Replace("]", "]]") + "]";
        }

        /// <summary>
        /// 新增一行会员信息
        /// </summary>
        /// <returns>-1新增失败，1表示插入成功</returns>
        public int InsertOneline(Members member)
        {
            try
            {
                // Twelve columns are set. mgId and mPoint go in bare, the two dates are written
                // inside quotes in the ISO 8601 form ("s"), which the server reads alike whatever
                // the culture, and mId comes from the caller.
                string sqlTemp = "insert into {0} (mgId,mCardNum, mName, mSex, mLinkphone, mPoint, mBirthday,mStartDate,mState,mRemark,mId,mSpell)  values({1},'{2}','{3}','{4}','{5}',{6},'{7:s}','{8:s}','{9}','{10}','{11}','{12}');";
                string sql = string.Format(sqlTemp, table_name, member.mgId, EscapeSql(member.mCardNum),
                    EscapeSql(member.mName), EscapeSql(member.mSex), EscapeSql(member.mLinkphone), member.mPoint, member.mBirthday,member.mStartDate,EscapeSql(member.mState),
                    EscapeSql(member.mRemark),EscapeSql(member.mId),EscapeSql(member.mSpell));
                bool result = SqlExecution.ExecuteSqlNoReturnedData(sql);
                if (!result)
                    return -1;
                // Success is judged by whether the table has any mId after the insert, not by the
                // new row: any non-empty maximum gives 1, and the id itself is never returned.
                string maxIdSql = string.Format("SELECT max(mId) from {0}", table_name);
                DataSet ds = SqlExecution.ExecuteSqlReturnedData(maxIdSql);
                string getmId = ds.Tables[0].Rows[0][0].ToString();
                if (!string.IsNullOrEmpty(getmId))
                {
                    return 1;
                }
                else
                {
                    return -1;
                }
            }
            catch
            {
                return -1;
            }

        }

        /// <summary>
        /// 删除一行会员信息
        /// </summary>
        public bool DeleteOneline(string mId)
        {
            try
            {
                // mId is text here and is matched as a quoted, escaped literal.
                string sqlTemp = "delete from {0} where mId = '{1}'";
                string sql = string.Format(sqlTemp, table_name, EscapeSql(mId));
                return SqlExecution.ExecuteSqlNoReturnedData(sql);
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// 删除多行会员信息
        /// </summary>
        /// <param name="mIds">1,2,3,4</param>
        public bool DeleteSomeLines(string mIds)
        {
            try
            {
                // Empty parts are dropped, so '1,,3' becomes '1','3'. An input with no ids leaves
                // an empty string whose trailing-comma removal throws, and the catch returns
                // false.
                string[] tempIds = mIds.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                string dealedIds = "";
                //格式化为'1','2','3' 这样的格式
                for (int i = 0; i < tempIds.Length; i++)
                {
                    dealedIds += "'" + EscapeSql(tempIds[i]) + "'" + ",";
                }
                //把最后多出来那个","去掉
                dealedIds = dealedIds.Remove(dealedIds.Length - 1, 1);

                string sqlTemp = "delete from {0} where mId in({1})";
                string sql = string.Format(sqlTemp, table_name, dealedIds);
                return SqlExecution.ExecuteSqlNoReturnedData(sql);
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// 修改一行会员信息
        /// </summary>
        public bool UpdateOneline(Members member)
        {
            try
            {
                // Updates grade, name, sex, phone, points, both dates, state and remark for the
                // row with this mId; mCardNum, mSpell and mId itself stay unchanged.
                string sqlTemp = "update {0} set mgId={1},mName='{2}',mSex='{3}',mLinkphone='{4}',mPoint={5},mBirthday='{6:s}',mStartDate='{7:s}',mState='{8}',mRemark='{9}' where mId = '{10}'";
                string sql = string.Format(sqlTemp, table_name, member.mgId, EscapeSql(member.mName), EscapeSql(member.mSex), EscapeSql(member.mLinkphone), member.mPoint,
                    member.mBirthday,member.mStartDate,EscapeSql(member.mState),EscapeSql(member.mRemark), EscapeSql(member.mId));
                return SqlExecution.ExecuteSqlNoReturnedData(sql);
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// 获取会员信息对象
        /// </summary>
        public List<Members> GetAllColumns()
        {
            DataSet ds = new DataSet();
            List<Members> resultList = new List<Members>();
            try
            {
                // A conversion failure in GetMembersNameFromTable makes this return null, while a
                // failing select returns the empty list.
                ds = SqlExecution.SelectAllColumns(table_name);
                resultList = GetMembersNameFromTable(ds);
            }
            catch (Exception)
            {
                return resultList;
            }
            return resultList;
        }

        /// <summary>
        /// 根据会员Id获取会员信息对象
        /// </summary>
        public Members GetDataByID(string mId)
        {
            DataSet ds = new DataSet();
            try
            {
                // The where clause rides on the table name given to SelectAllColumns. When no
                // member matches, the single-row reader throws on row 0 and null is returned.
                ds = SqlExecution.SelectAllColumns(table_name + "  where mId='" + EscapeSql(mId) + "'");
                return GetMembersNameFromTable(ds, 0);
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// 根据数据集获取会员信息对象
        /// </summary>
        public List<Members> GetMembersNameFromTable(DataSet dataSet)
        {
            try
            {
                List<Members> clsList = new List<Members>();
                // Fills ten fields per row; mCardNum and mSpell are not read and keep their
                // defaults. Dates go to text and back through Convert.ToDateTime. A NULL mgId,
                // mPoint or date in any row throws, which turns the whole result into null.
                for (int i = 0; i < dataSet.Tables[0].Rows.Count; i++)
                {
                    Members member = new Members();
                    member.mId = dataSet.Tables[0].Rows[i]["mId"].ToString();
                    member.mgId = Convert.ToInt32(dataSet.Tables[0].Rows[i]["mgId"].ToString());
                    member.mName = dataSet.Tables[0].Rows[i]["mName"].ToString();
                    member.mSex = dataSet.Tables[0].Rows[i]["mSex"].ToString();
                    member.mLinkphone = dataSet.Tables[0].Rows[i]["mLinkphone"].ToString();
                    member.mPoint = Convert.ToInt32(dataSet.Tables[0].Rows[i]["mPoint"].ToString());
                    member.mBirthday =Convert.ToDateTime(dataSet.Tables[0].Rows[i]["mBirthday"].ToString());
                    member.mStartDate =Convert.ToDateTime(dataSet.Tables[0].Rows[i]["mStartDate"].ToString());
                    member.mState =dataSet.Tables[0].Rows[i]["mState"].ToString();
                    member.mRemark = dataSet.Tables[0].Rows[i]["mRemark"].ToString();
                    clsList.Add(member);
                }
                return clsList;
            }
            catch { return null; }
        }

        /// <summary>
        /// 根据数据集及行数获取会员信息对象
        /// </summary>
        public Members GetMembersNameFromTable(DataSet dataSet, int lineNo)
        {
            try
            {
                // Reads row lineNo of the first table, with the same conversions as the
                // list version; any failure returns null.
                Members member = new Members();
                member.mId = dataSet.Tables[0].Rows[lineNo]["mId"].ToString();
                member.mgId = Convert.ToInt32(dataSet.Tables[0].Rows[lineNo]["mgId"].ToString());
                member.mName = dataSet.Tables[0].Rows[lineNo]["mName"].ToString();
                member.mSex = dataSet.Tables[0].Rows[lineNo]["mSex"].ToString();
                member.mLinkphone = dataSet.Tables[0].Rows[lineNo]["mLinkphone"].ToString();
                member.mPoint = Convert.ToInt32(dataSet.Tables[0].Rows[lineNo]["mPoint"].ToString());
                member.mBirthday = Convert.ToDateTime(dataSet.Tables[0].Rows[lineNo]["mBirthday"].ToString());
                member.mStartDate = Convert.ToDateTime(dataSet.Tables[0].Rows[lineNo]["mStartDate"].ToString());
                member.mState = dataSet.Tables[0].Rows[lineNo]["mState"].ToString();
                member.mRemark = dataSet.Tables[0].Rows[lineNo]["mRemark"].ToString();
                return member;
            }
            catch { return null; }
        }

        /// <summary>
        ///  设置DataSet
        /// </summary>
        public DataSet GetDataSet()
        {
            // If the select fails, the empty DataSet created above is returned, so an error looks
            // the same as an empty table.
            DataSet ds = new DataSet();
            try
            {
                ds = SqlExecution.SelectAllColumns(table_name);
            }
            catch (Exception)
            {
            }
            return ds;
        }

        /// <summary>
        ///根据会员等级 设置DataSet
        /// </summary>
        public DataSet GetDataSet(string mgId)
        {
            DataSet ds = new DataSet();
            try
            {
                // mgId is matched as a quoted literal, which gives all members of that grade;
                // errors leave an empty DataSet.
                string strsql = "select * from " + table_name + " where mgId='" + EscapeSql(mgId) + "'";
                ds = SqlExecution.ExecuteSqlReturnedData(strsql);
            }
            catch (Exception)
            {
            }
            return ds;
        }

        public List<Members> SearchByWord(string colunmName, string value)
        {
            List<Members> clsList = null;
            try
            {
                // mId<>'-1' keeps a member with id '-1' out of searches. The value matches
                // anywhere in the bracketed column, so with colunmName mLinkphone, '138' finds
                // every phone containing it.
                string t_sql = "SELECT * FROM {0} where mId<>'-1'  AND {1} LIKE '%{2}%'";
                t_sql = string.Format(t_sql, table_name, QuoteIdentifier(colunmName), EscapeSql(value));
                DataSet ds = SqlExecution.ExecuteSqlReturnedData(t_sql);
                clsList = GetMembersNameFromTable(ds);
            }
            catch (Exception)
            {
                return null;
            }
            return clsList;
        }

    }

}
