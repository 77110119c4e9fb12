/*
 * Maps the MemberGrade table to MemberGrade objects: it inserts, updates and deletes one or
 * several grades, lists them, fetches one by id and searches a chosen column by substring. Each
 * operation formats a SQL string from table_name and values, escaping text through EscapeSql and
 * column names through QuoteIdentifier, and runs it through SqlExecution. Every public method
 * catches its errors and returns -1, false, null or an empty result instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace DA
{
    public class MemberGradeMap
    {
        /// <summary>
        /// Public and mutable; every statement in the class is built from it, so changing it points
        /// all operations at another table.
        /// </summary>
        public string table_name = "MemberGrade";//会员等级表名

        /// <summary>
        /// Doubles each single quote so a value can sit inside a '...' SQL literal: it's becomes
        /// it''s. A null value stays null, which string.Format writes as nothing.
        /// </summary>
        private static string EscapeSql(object value)
        {
            return value == null ? null : value.ToString().Replace("'", "''");
        }

        /// <summary>
        /// Wraps a column name in brackets and doubles any ']' inside it, so a]b becomes [a]]b].
        /// </summary>
        private static string QuoteIdentifier(string name)
        {
            return "[" + name.Replace("]", "]]") + "]";
        }

        /// <summary>
        /// 新增一行会员等级信息
        /// </summary>
        /// <returns>-1新增失败，其他返回会员等级Id编号</returns>
        public int InsertOneline(CashRegister.Common.MemberGrade memberGrade)
        {
            try
            {
                // The name is quoted and escaped; start point and discount are written as bare
                // numbers, using the current culture's formatting.
                string sql = string.Format("insert into {0} (mgName,mgStartPoint,mgDiscount)  values('{1}',{2},{3});",
                    table_name, EscapeSql(memberGrade.mgName), memberGrade.mgStartPoint, memberGrade.mgDiscount);
                bool result = SqlExecution.ExecuteSqlNoReturnedData(sql);
                if (!result)
                    return -1;
                // The new id is read back as the largest mgId after the insert, so with grades 1
                // to 4 present the call returns 5. A NULL maximum fails the conversion, and a
                // non-positive one is rejected; both return -1.
                string maxIdSql = string.Format("SELECT max(mgId) from {0}", table_name);
                DataSet ds = SqlExecution.ExecuteSqlReturnedData(maxIdSql);
                int newMgId = Convert.ToInt32(ds.Tables[0].Rows[0][0].ToString());
                if (newMgId > 0)
                {
                    return newMgId;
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
        /// 删除一行会员等级信息
        /// </summary>
        public bool DeleteOneline(string mgId)
        {
            try
            {
                // mgId is escaped and placed inside quotes; the method returns what
                // ExecuteSqlNoReturnedData reports.
                string sqlTemp = "delete from {0} where mgId = '{1}'";
                string sql = string.Format(sqlTemp, table_name, EscapeSql(mgId));
                return SqlExecution.ExecuteSqlNoReturnedData(sql);
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// 修改一行会员等级信息
        /// </summary>
        public bool UpdateOneline(CashRegister.Common.MemberGrade memberGrade)
        {
            try
            {
                // mgId is written unquoted from the object; only name, start point and discount
                // are changed.
                string sqlTemp = "update {0} set mgName='{1}',mgStartPoint={2},mgDiscount={3} where mgId = {4}";
                string sql = string.Format(sqlTemp, table_name, EscapeSql(memberGrade.mgName), memberGrade.mgStartPoint, memberGrade.mgDiscount, memberGrade.mgId);
                return SqlExecution.ExecuteSqlNoReturnedData(sql);
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// 获取会员等级信息对象
        /// </summary>
        public List<CashRegister.Common.MemberGrade> GetAllColumns()
        {
            DataSet ds = new DataSet();
            List<CashRegister.Common.MemberGrade> resultList = new List<CashRegister.Common.MemberGrade>();
            try
            {
                // When a row fails to convert, GetClassesFromTable returns null, so this method
                // can return null too; the empty list comes back only when the select itself
                // throws.
                ds = SqlExecution.SelectAllColumns(table_name);
                resultList = GetClassesFromTable(ds);
            }
            catch (Exception)
            {
                return resultList;
            }
            return resultList;
        }

        /// <summary>
        ///  设置DataSet
        /// </summary>
        public DataSet GetDataSet()
        {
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
        /// 根据ID返回实体对象
        /// </summary>
        public CashRegister.Common.MemberGrade GetDataByID(string mgId)
        {
            DataSet ds = new DataSet();
            try
            {
                // The where clause is appended to the table name passed to SelectAllColumns. With
                // no match, reading row 0 throws inside GetClassFromTable and null comes back.
                ds = SqlExecution.SelectAllColumns(table_name + "  where mgId='" + EscapeSql(mgId) + "'");
                return GetClassFromTable(ds, 0);
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// 获取会员等级信息对象
        /// </summary>
        public List<CashRegister.Common.MemberGrade> GetClassesFromTable(DataSet dataSet)
        {
            try
            {
                List<CashRegister.Common.MemberGrade> clsList = new List<CashRegister.Common.MemberGrade>();
                // Each value is converted through its text form. A NULL or non-numeric mgId,
                // mgStartPoint or mgDiscount in any row throws, and the whole list becomes null
                // instead of that row being skipped.
                for (int i = 0; i < dataSet.Tables[0].Rows.Count; i++)
                {
                    CashRegister.Common.MemberGrade memberGrade = new CashRegister.Common.MemberGrade();
                    memberGrade.mgId = Convert.ToInt32(dataSet.Tables[0].Rows[i]["mgId"].ToString());
                    memberGrade.mgName = dataSet.Tables[0].Rows[i]["mgName"].ToString();
                    memberGrade.mgStartPoint = Convert.ToInt32(dataSet.Tables[0].Rows[i]["mgStartPoint"].ToString());
                    memberGrade.mgDiscount = Convert.ToDouble(dataSet.Tables[0].Rows[i]["mgDiscount"].ToString());
                    clsList.Add(memberGrade);
                }
                return clsList;
            }
            catch { return null; }
        }

        /// <summary>
        /// 获取会员等级信息对象
        /// </summary>
        public CashRegister.Common.MemberGrade GetClassFromTable(DataSet dataSet, int lineNo)
        {
            try
            {
                // Reads row lineNo of the first table; a missing row throws and null is
                // returned.
                CashRegister.Common.MemberGrade memberGrade = new CashRegister.Common.MemberGrade();
                memberGrade.mgId = Convert.ToInt32(dataSet.Tables[0].Rows[lineNo]["mgId"].ToString());
                memberGrade.mgName = dataSet.Tables[0].Rows[lineNo]["mgName"].ToString();
                memberGrade.mgStartPoint = Convert.ToInt32(dataSet.Tables[0].Rows[lineNo]["mgStartPoint"].ToString());
                memberGrade.mgDiscount = Convert.ToDouble(dataSet.Tables[0].Rows[lineNo]["mgDiscount"].ToString());
                return memberGrade;
            }
            catch { return null; }
        }

        public List<CashRegister.Common.MemberGrade> SearchByWord(string colunmName, string value)
        {
            List<CashRegister.Common.MemberGrade> clsList = null;
            try
            {
                // mgId<>-1 keeps any row with id -1 out of every search. The value matches
                // anywhere in the column, so 'VIP' builds LIKE '%VIP%', and a '%' or '_' in the
                // value acts as a wildcard.
                string t_sql = "SELECT * FROM {0} where mgId<>-1  AND {1} LIKE '%{2}%'";
                t_sql = string.Format(t_sql, table_name, QuoteIdentifier(colunmName), EscapeSql(value));
                DataSet ds = SqlExecution.ExecuteSqlReturnedData(t_sql);
                clsList = GetClassesFromTable(ds);
            }
            catch (Exception)
            {
                return null;
            }
            return clsList;
        }

        /// <summary>
        /// 删除多行
        /// </summary>
        public bool DeleteSomeLines(string mgIds)
        {
            try
            {
                // Splitting drops empty parts, so '1,,3' gives '1' and '3', and the list becomes
                // '1','3' inside in(...).
                string[] tempIds = mgIds.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                string dealedIds = "";
                for (int i = 0; i < tempIds.Length; i++)
                {
                    dealedIds += "'" + EscapeSql(tempIds[i]) + "'" + ",";
                }
                // Removes the trailing comma. When no ids remain, the string is empty, so
                // Remove(-1, 1) throws and the catch returns false without touching the table.
                dealedIds = dealedIds.Remove(dealedIds.Length - 1, 1);

                string sqlTemp = "delete from {0} where mgId in({1})";
                string sql = string.Format(sqlTemp, table_name, dealedIds);
                return SqlExecution.ExecuteSqlNoReturnedData(sql);
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
