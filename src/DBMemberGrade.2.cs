/*
 * Reads and writes the MemberGrade table, and counts Members rows per grade, through one
 * SqlHelpers instance that each method hands a SQL text and a list of typed parameters. Multi-row
 * and text lookups read through a data reader kept in the dr field and close it once the rows are
 * read. Single-value lookups return whatever int the helper's ExcuteInsert gives back. The sql and
 * dr fields are overwritten by every call, so all methods on one instance share them, and Dispose
 * passes on to the helper.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using Common;
using System.Data;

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



        /// <summary>
        /// Disposes the helper whichever constructor supplied it, so a SqlHelpers passed in from
        /// outside is disposed along with this object.
        /// </summary>
        public void Dispose()
        {
            sqlh.Dispose();
        }

        //查询会员等级
        public List<CMemberGrade> DBMemberGradeQuery()
        {
            List<CMemberGrade> linmg = new List<CMemberGrade>();
            sql = "select * from MemberGrade";
            dr = sqlh.RQuery(sql, null, CommandType.Text);
            while (dr.Read())
            {
                CMemberGrade mg = new CMemberGrade();
                // Convert.ToInt32 and Convert.ToSingle throw on a DBNull column, so a row with a
                // NULL mgId, start point or discount ends the read with an exception; a NULL
                // mgName instead becomes an empty string.
                mg.CmgId1 = Convert.ToInt32(dr["mgId"]);
                mg.CmgName1 = dr["mgName"].ToString();
                mg.CmgStartPoint1 = Convert.ToInt32(dr["mgStartPoint"]);
                mg.CmgDiscount1 = Convert.ToSingle(dr["mgDiscount"]);
                linmg.Add(mg);
            }
            dr.Close();
            return linmg;
        }

        //查询  仅仅查询满足条件的一条会员
        public int DBMemberGradePoint(string mgName)
        {
            List<SqlParameter> sls = new List<SqlParameter>();
            // The name is declared as varchar(10); DBMemberGradeID below builds the same parameter
            // and differs only in the column it selects.
            sls.Add(new SqlParameter("@mgName", SqlDbType.VarChar, 10));
            sls[0].Value = mgName;
            sql = "select mgStartPoint from MemberGrade where mgName=@mgName";
            return sqlh.ExcuteInsert(sql, sls);
        }

        

        //查询  仅仅查询满足条件的一条会员等级对应的会员ID
        public int DBMemberGradeID(string mgName)
        {
            List<SqlParameter> sls = new List<SqlParameter>();
            sls.Add(new SqlParameter("@mgName", SqlDbType.VarChar, 10));
            sls[0].Value = mgName;
            sql = "select mgId from MemberGrade where mgName=@mgName";
            return sqlh.ExcuteInsert(sql, sls);
        }


        //插入会员
        public void DBMemberGradeInsert(CMemberGrade mg)
        {
            List<SqlParameter> sls = new List<SqlParameter>();
            sls.Add(new SqlParameter("@mgName", SqlDbType.VarChar, 10));
            sls[0].Value = mg.CmgName1;
            sls.Add(new SqlParameter("@mgStartPoint", SqlDbType.Int));
            sls[1].Value = mg.CmgStartPoint1;
            sls.Add(new SqlParameter("@mgDiscount", SqlDbType.Decimal));
            sls[2].Value = mg.CmgDiscount1;
            // With no column list, the three values must line up with the table's writable columns
            // in this order; the discount is bound as Decimal here while the update binds it as
            // Float.
            sql = "insert into MemberGrade values(@mgName,@mgStartPoint,@mgDiscount)";
            sqlh.ExcuteInsertUpdateDelete(sql, sls);
        }


        //修改会员等级
        public void DBMemberGradeUpdate(CMemberGrade mg)
        {
            List<SqlParameter> sls = new List<SqlParameter>();
            sls.Add(new SqlParameter("@mgId", SqlDbType.Int));
            sls[0].Value = mg.CmgId1;
            sls.Add(new SqlParameter("@mgName", SqlDbType.VarChar,10));
            sls[1].Value = mg.CmgName1;
            sls.Add(new SqlParameter("@mgStartPoint", SqlDbType.Int));
            sls[2].Value = mg.CmgStartPoint1;
            sls.Add(new SqlParameter("@mgDiscount", SqlDbType.Float));
            sls[3].Value = mg.CmgDiscount1;
            // Every column but the key is overwritten from mg and matched on mgId; an mgId with no
            // row updates nothing.
            sql = "update MemberGrade set mgName=@mgName,mgStartPoint=@mgStartPoint,mgDiscount=@mgDiscount where mgId=@mgId";
            sqlh.ExcuteInsertUpdateDelete(sql, sls);
        }


        //删除会员等级信息
        public void DBMemberGradeDelete(int mgId)
        {
            List<SqlParameter> sls = new List<SqlParameter>();
            sls.Add(new SqlParameter("@mgId", SqlDbType.Int));
            sls[0].Value = mgId;
            sql = "delete from MemberGrade where mgId=@mgId";
            sqlh.ExcuteInsertUpdateDelete(sql, sls);
        }

        //查询会员等级有无被占用
        public int DBMemberGradeSelect(int mgId)
        {
            List<SqlParameter> sls = new List<SqlParameter>();
            sls.Add(new SqlParameter("@mgId", SqlDbType.Int));
            sls[0].Value = mgId;
            // Counts Members rows whose mgId is this grade, for example 3 when three members hold
            // it and 0 when none do.
            sql = "select count (*) from Members where mgId=@mgId";
            return sqlh.ExcuteInsert(sql, sls);
        }


        //查询打折率
        public float DBMemberGradeDiscount(int mgId)
        {
            // Stays 0 when no grade has this mgId, so a missing grade reads as a discount of 0
            // rather than an error.
            float dis = 0;
            List<SqlParameter> sls = new List<SqlParameter>();
            sls.Add(new SqlParameter("@mgId", SqlDbType.Int));
            sls[0].Value = mgId;
            sql = "select mgDiscount from MemberGrade where mgId=@mgId";
            dr = sqlh.RQuery(sql, sls, CommandType.Text);
            if (dr.Read())
            {
                 dis = Convert.ToSingle(dr["mgDiscount"]);
            }
            dr.Close();
            return dis;
        }


        //查询会员等级名
        public string DBMemberMgName(int mgId)
        {
            List<SqlParameter> sls = new List<SqlParameter>();
            sls.Add(new SqlParameter("@mgId", SqlDbType.Int));
            sls[0].Value = mgId;
            sql = "select mgName from MemberGrade where mgId=@mgId";string mgname;
            // An empty string is returned when no row matches; a NULL mgName also yields an empty
            // string, because DBNull converts to an empty string.
            mgname = "";
            dr = sqlh.RQuery(sql,sls,CommandType.Text);
            if (dr.Read())
            {
                 mgname = dr["mgName"].ToString();
                 
            }
            dr.Close();
            return mgname;
        }
    }
}
