/*
 * Maps MemberGrade rows to Common.MemberGrade objects through the static SqlExecution helpers,
 * building each statement by string formatting instead of parameters. Before they are spliced into
 * the SQL, text values pass through EscapeText, id strings through IsNumberList and column names
 * through IsColumnName. Every public method catches all exceptions and reports failure by a value
 * instead: -1, false, null or an empty result, depending on the method. GetClassesFromTable and
 * GetClassFromTable turn a loaded DataSet into objects and are shared by the read methods.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;

namespace DA
{
    public class MemberGradeMap
    {
        /// <summary>
        /// Public and writable, so changing it points every statement in this class at another
        /// table.
        /// </summary>
        public string table_name = "MemberGrade";

        /// <summary>
        /// Doubles each single quote so the value stays inside its quoted SQL literal, for example
        /// ab'c becomes ab''c; null is returned unchanged, and string.Format then writes it as an
        /// empty string.
        /// </summary>
        private static string EscapeText(string value)
        {
            return value == null ? value : value.Replace("'", "''");
        }

        /// <summary>
        /// Accepts only digits, commas, spaces and minus signs and rejects null or empty input, so
        /// '3, 7' and '-1' pass while '3 or 1=1' does not.
        /// </summary>
        private static bool IsNumberList(string value)
        {
            if (string.IsNullOrEmpty(value)) return false;
            foreach (char ch in value)
            {
                if ((ch < '0' || ch > '9') && ch != ',' && ch != ' ' && ch != '-') return false;
            }
            return true;
        }

        /// <summary>
        /// Accepts only ASCII letters, digits and underscores, so mgName passes but anything with
        /// spaces, quotes or brackets is refused.
        /// </summary>
        private static bool IsColumnName(string value)
        {
            if (string.IsNullOrEmpty(value)) return false;
            foreach (char ch in value)
            {
                if (!((ch >= 'a' && ch <= 'z') || (ch >= 'A' && ch <= 'Z') || (ch >= '0' && ch <= '9') || ch == '_')) return false;
            }
            return true;
        }

        public int InsertOneline(Common.MemberGrade memberGrade)
        {
            try
            {
                string sql = "insert into {0} (mgName,mgStartPoint,mgDiscount)  values('{1}',{2},{3});";
                sql = string.Format(sql,table_name, EscapeText(memberGrade.mgName), memberGrade.mgStartPoint, memberGrade.mgDiscount);
                bool flag = SqlExecution.ExecuteSqlNoReturnedData(sql);
                // A false result from the insert ends the method here with -1, before any id is
                // read.
                if (!flag) return -1;

                // The new id is taken as the largest mgId in the table after the insert; a result
                // that is not above zero gives -1.
                string sql_sel = "SELECT max(mgId) from {0}";
                sql_sel = string.Format(sql_sel, table_name);
                DataSet ds = SqlExecution.ExecuteSqlReturnedData(sql_sel);
                int table_id = Convert.ToInt32(ds.Tables[0].Rows[0][0].ToString());
                if (table_id > 0)
                    return table_id;
                return -1;

            }
            catch
            {
                return -1;
            }
        }

        //删除记录 

        public bool DeleteOneline(string mgId)
        {
            try
            {
                // Ids containing other characters are rejected before the id is spliced unquoted
                // into the where clause.
                if (!IsNumberList(mgId)) return false;

                string sql = "delete from {0} where mgId = {1}";

                string sql_sel = string.Format(sql, table_name, mgId);

                return SqlExecution.ExecuteSqlNoReturnedData(sql_sel);

            }
            catch
            {
                return false;
            }
        }

        //修改记录 

        public bool UpdateOneline(Common.MemberGrade memberGrade)
        {
            try
            {
                string sql = "update {0} set mgName='{1}',mgStartPoint={2},mgDiscount={3} where mgId = {4}";

                // The name is escaped and quoted, while start point, discount and id are written
                // unquoted in their default string form.
                string sql_sel = string.Format(sql, table_name, EscapeText(memberGrade.mgName), memberGrade.mgStartPoint, memberGrade.mgDiscount, memberGrade.mgId);

                return SqlExecution.ExecuteSqlNoReturnedData(sql_sel);

            }
            catch
            {
                return false;
            }
        }

        //获取当前表的所有记录  

        public List<Common.MemberGrade> GetAllColumns()
        {
            DataSet ds = new DataSet();
            List<Common.MemberGrade> memberGrade = new List<Common.MemberGrade>();
            try
            {
                ds = SqlExecution.SelectAllColumns(table_name);
                // GetClassesFromTable returns null instead of throwing when a row fails, so this
                // method can return null as well as the empty list it returns on an exception.
                memberGrade = GetClassesFromTable(ds);
                return memberGrade;
            }
            catch
            {
                return memberGrade;
            }
        }

        public DataSet GetDataSet()
        {
            DataSet ds = new DataSet();
            try
            {
                ds = SqlExecution.SelectAllColumns(table_name);
                return ds;
            }
            catch
            {
                // On failure the new, empty DataSet is returned rather than null.
                return ds;
            }
        }
        //获取当前表指定ID的数据行 

        public Common.MemberGrade GetDataByID(string mgId)
        {
            DataSet ds = new DataSet();
            try
            {
                if (!IsNumberList(mgId)) return null;
                // The where clause travels inside the table-name argument, so for mgId '4' the
                // helper receives 'MemberGrade  where mgId=4'.
                ds = SqlExecution.SelectAllColumns(table_name + "  where mgId=" + mgId);
                // When no row matches, reading row 0 throws inside GetClassFromTable, which then
                // returns null.
                return GetClassFromTable(ds, 0);
            }
            catch
            {
                return null;
            }
        }

        //获取数据集中多行的方法  

        public List<Common.MemberGrade> GetClassesFromTable(DataSet dataSet)
        {
            try
            {
                List<Common.MemberGrade> memberGrades = new List<Common.MemberGrade>();

                // An empty table gives an empty list, but one row whose id, start point or
                // discount fails to convert makes the whole call return null.
                for (int i = 0; i < dataSet.Tables[0].Rows.Count; i++)
                {
                    Common.MemberGrade memberGrade = new Common.MemberGrade();
                    memberGrade.mgId = Convert.ToInt32(dataSet.Tables[0].Rows[i]["mgId"].ToString());
                    memberGrade.mgName = dataSet.Tables[0].Rows[i]["mgName"].ToString();
                    memberGrade.mgStartPoint = Convert.ToInt32(dataSet.Tables[0].Rows[i]["mgStartPoint"].ToString());
                    // Each value goes through ToString and back, so the discount is parsed with
                    // the current culture's number format.
                    memberGrade.mgDiscount = Convert.ToDouble(dataSet.Tables[0].Rows[i]["mgDiscount"].ToString());
                    memberGrades.Add(memberGrade);
                }
                return memberGrades;
            }
            catch
            {
                return null;
            }
        }

        //获取数据集中指定行数据的方法 

        public Common.MemberGrade GetClassFromTable(DataSet dataSet, int lineNo)
        {
            try
            {
                Common.MemberGrade memberGrade = new Common.MemberGrade();
                // lineNo must be a valid row index; an index out of range or a value that fails to
                // convert yields null.
                memberGrade.mgId = Convert.ToInt32(dataSet.Tables[0].Rows[lineNo]["mgId"].ToString());
                memberGrade.mgName = dataSet.Tables[0].Rows[lineNo]["mgName"].ToString();
                memberGrade.mgStartPoint = Convert.ToInt32(dataSet.Tables[0].Rows[lineNo]["mgStartPoint"].ToString());
                memberGrade.mgDiscount = Convert.ToDouble(dataSet.Tables[0].Rows[lineNo]["mgDiscount"].ToString());
                return memberGrade;
            }
            catch
            {
                return null;
            }
        }

        //根据某列的值查找数据集并返回 

        public List<Common.MemberGrade> SearchByWord(string colunmName, string value)
        {
            List<Common.MemberGrade> memberGrades = new List<Common.MemberGrade>();
            try
            {
                // An invalid column name returns null, not an empty list.
                if (!IsColumnName(colunmName)) return null;
                // mgId<>-1 only leaves out a row whose id is -1; the value is matched as a
                // substring, so 'Gold' finds 'Gold' and 'Rose Gold', a null value becomes '%%',
                // and % or _ in it still act as wildcards.
                string sql = "SELECT * FROM {0} where mgId<>-1  AND {1} LIKE '%{2}%'";
                sql = string.Format(sql, table_name, colunmName, EscapeText(value));
                DataSet ds = SqlExecution.ExecuteSqlReturnedData(sql);
                memberGrades = GetClassesFromTable(ds);
                return memberGrades;
            }
            catch
            {
                return null;
            }
        }

        //删除多条记录 

        public bool DeleteSomeLines(string mgIds)
        {
            try
            {
                if (!IsNumberList(mgIds)) return false;

                // For mgIds '1,2,3' the statement becomes delete from MemberGrade where mgId
                // in(1,2,3); the list is checked only for its characters.
                string sql = "delete from {0} where mgId in({1})";

                string sql_sel = string.Format(sql, table_name, mgIds);

                return SqlExecution.ExecuteSqlNoReturnedData(sql_sel);

            }
            catch
            {
                return false;
            }
        }
    }

}
