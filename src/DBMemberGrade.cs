/*
 * Reads and maintains member grades in the MemberGrade table and answers single-value lookups
 * about a grade: its start point, id, discount or name, plus how many members in
 * evnotra_KC_Members hold it. Lists and discount or name lookups read rows through a SqlDataReader
 * kept in an instance field. Integer lookups and the count go through SqlHelpers.ExcuteInsert, and
 * changes go through ExcuteInsertUpdateDelete. Disposing the instance disposes its SqlHelpers.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using CashRegister.Common;
using System.Collections.Generic;

namespace DA
{
    public class DBMemberGrade:IDisposable
    {
        private string sql;
         private SqlHelpers sqlh;
         private SqlDataReader dr;
         public DBMemberGrade()
        {
            sqlh = new SqlHelpers();
        }

        public DBMemberGrade(SqlHelpers sh)
        {
            sqlh = sh;
        }
        public void Dispose()
        {
            sqlh.Dispose();
        }
        /// <summary>
        /// Returns every grade; mgDiscount is narrowed to float with Convert.ToSingle.
        /// </summary>
        public List<CMemberGrade> DBMemberGradeQuery()
        {
            List<CMemberGrade> list = new List<CMemberGrade>();
            sql = "select * from MemberGrade";
            dr = sqlh.RQuery(sql, null, CommandType.Text);
            while (dr.Read())
            {
                CMemberGrade mg = new CMemberGrade();
                mg.CmgId1 = Convert.ToInt32(dr["mgId"]);
                mg.CmgName1 = dr["mgName"].ToString();
                mg.CmgStartPoint1 = Convert.ToInt32(dr["mgStartPoint"]);
                mg.CmgDiscount1 = Convert.ToSingle(dr["mgDiscount"]);
                list.Add(mg);
            }
            dr.Close();
            return list;
        }

        /// <summary>
        /// Returns whatever ExcuteInsert yields for this single-column select; if grade names
        /// repeat, which row is used is not controlled here.
        /// </summary>
        public int DBMemberGradePoint(string mgName)
        {
            List<SqlParameter> paras = new List<SqlParameter>();
            paras.Add(new SqlParameter("@mgName", SqlDbType.VarChar, 10));
            paras[0].Value = mgName;
            sql = "select mgStartPoint from MemberGrade where mgName=@mgName";
            return sqlh.ExcuteInsert(sql, paras);
        }

        /// <summary>
        /// Turns a grade name into its id through the same ExcuteInsert path as the start-point
        /// lookup.
        /// </summary>
        public int DBMemberGradeID(string mgName)
        {
            List<SqlParameter> paras = new List<SqlParameter>();
            paras.Add(new SqlParameter("@mgName", SqlDbType.VarChar, 10));
            paras[0].Value = mgName;
            sql = "select mgId from MemberGrade where mgName=@mgName";
            return sqlh.ExcuteInsert(sql, paras);
        }

        public void DBMemberGradeInsert(CMemberGrade mg)
        {
            List<SqlParameter> paras = new List<SqlParameter>();
            paras.Add(new SqlParameter("@mgName", SqlDbType.VarChar, 10));
            paras[0].Value = mg.CmgName1;
            paras.Add(new SqlParameter("@mgStartPoint", SqlDbType.Int));
            paras[1].Value = mg.CmgStartPoint1;
            paras.Add(new SqlParameter("@mgDiscount", SqlDbType.Decimal));
            paras[2].Value = mg.CmgDiscount1;
            // The values bind by position to the table's columns in declared order; mgId is not
            // supplied.
            sql = "insert into MemberGrade values(@mgName,@mgStartPoint,@mgDiscount)";
            sqlh.ExcuteInsertUpdateDelete(sql, paras);
        }

        public void DBMemberGradeUpdate(CMemberGrade mg)
        {
            List<SqlParameter> paras = new List<SqlParameter>();
            paras.Add(new SqlParameter("@mgId", SqlDbType.Int));
            paras[0].Value = mg.CmgId1;
            paras.Add(new SqlParameter("@mgName", SqlDbType.VarChar, 10));
            paras[1].Value = mg.CmgName1;
            paras.Add(new SqlParameter("@mgStartPoint", SqlDbType.Int));
            paras[2].Value = mg.CmgStartPoint1;
            // The discount is sent as Float here, while the insert sends it as Decimal.
            paras.Add(new SqlParameter("@mgDiscount", SqlDbType.Float));
            paras[3].Value = mg.CmgDiscount1;
            sql = "update MemberGrade set mgName=@mgName,mgStartPoint=@mgStartPoint,mgDiscount=@mgDiscount where mgId=@mgId";
            sqlh.ExcuteInsertUpdateDelete(sql, paras);
        }

        public void DBMemberGradeDelete(int mgId)
        {
            List<SqlParameter> paras = new List<SqlParameter>();
            paras.Add(new SqlParameter("@mgId", SqlDbType.Int));
            paras[0].Value = mgId;
            sql = "delete from MemberGrade where mgId=@mgId";
            sqlh.ExcuteInsertUpdateDelete(sql, paras);
        }

        /// <summary>
        /// Counts the members assigned to the grade; zero means no member refers to it.
        /// </summary>
        public int DBMemberGradeSelect(int mgId)
        {
            List<SqlParameter> paras = new List<SqlParameter>();
            paras.Add(new SqlParameter("@mgId", SqlDbType.Int));
            paras[0].Value = mgId;
            sql = "select count (*) from evnotra_KC_Members where mgId=@mgId";
            return sqlh.ExcuteInsert(sql,paras);
        }

        /// <summary>
        /// Returns 0 when no grade has this id, which is the same value as a stored discount of
        /// zero.
        /// </summary>
        public float DBMemberGradeDiscount(int mgId)
        {
            float discount = 0f;
            List<SqlParameter> paras = new List<SqlParameter>();
            paras.Add(new SqlParameter("@mgId", SqlDbType.Int));
            paras[0].Value = mgId;
            sql = "select mgDiscount from MemberGrade where mgId=@mgId";
            dr = sqlh.RQuery(sql,paras,CommandType.Text);
            if (dr.Read())
            {
                discount = Convert.ToSingle(dr["mgDiscount"]);
            }
            dr.Close();            
            return discount;
        }

        public string DBMemberMgName(int mgId)
        {
            // The id is an int, so the text is digits only; for example, 3 gives "where mgId=3".
            // An unknown id returns an empty string.
            sql = "select mgName from MemberGrade where mgId="+mgId.ToString();
            string mgName = "";
            dr = sqlh.RQuery(sql,null,CommandType.Text);
            if (dr.Read())
            {
                mgName = dr["mgName"].ToString();
            }
            dr.Close();           
             return mgName;
        }        
    }
}
