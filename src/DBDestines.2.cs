/*
 * Lists, adds, edits and deletes rows of the Destines table through a SqlHelpers instance, mapping
 * each reader row into a CDestines. The three queries share the same column-to-property mapping
 * and differ only in their WHERE clause: none, dCName, or tName. As in the other data classes
 * here, sql and dr are instance fields that each call overwrites, and Dispose disposes the helper
 * whether it was created here or passed in.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common;
using System.Data.SqlClient;
using System.Data;

namespace DA
{
    //放到类库的其中一个类
    public class DBDestines:IDisposable
    {
        #region 属性

        //SQL语句
        private string sql;
        //SQLdatareader实现查询
        private SqlDataReader dr;
        //定义SQLhelper的对象
        private SqlHelpers sqlh;

        #endregion

        #region 构造函数

        /// <summary>
        /// Creates its own helper, which Dispose later releases.
        /// </summary>
        public DBDestines()
        {
            sqlh = new SqlHelpers();
        }

        /// <summary>
        /// The supplied helper is disposed along with this object.
        /// </summary>
        public DBDestines(SqlHelpers sh)
        {
            sqlh = sh;

        }
        #endregion

        #region 方法

        public void Dispose()
        {
            sqlh.Dispose();
        }

        /// <summary>
        /// 实现目的地的查询
        /// </summary>
        /// <returns>目的地的集合</returns>
        public List<CDestines> DBDestinesQuery()
        {
            List<CDestines> lcd = new List<CDestines>();
            sql = "select * from Destines";

            //调用SQLHELPER中的ExcuteReader,进行查询
            dr = sqlh.RQuery(sql, null, CommandType.Text);
            //遍历SQLDATAREADER,完成封装
            while(dr.Read())
            {
                // select * is read by column name, so column order does not matter.
                // Convert.ToInt32 and Convert.ToDateTime throw on a NULL did or dStartTime, while
                // text columns turn NULL into an empty string.
                CDestines cd = new CDestines();
                cd.CdId1 = Convert.ToInt32(dr["did"]);
                cd.CdCName1 = dr["dCName"].ToString();
                cd.CdCLinkphone1 = dr["dCLinkphone"].ToString();
                cd.CrtName1 = dr["rtName"].ToString();
                cd.CtName1 = dr["tName"].ToString();
                cd.CdStartTime1 = Convert.ToDateTime(dr["dStartTime"]);
                cd.CdRemark1 = dr["dRemark"].ToString();

                lcd.Add(cd);
            }

            //关闭对象，返回对象
            dr.Close();
            return lcd;
        }


        public void DBDestinesInsert(CDestines cd)
        {
            List<SqlParameter> lsp = new List<SqlParameter>();
            lsp.Add(new SqlParameter("@dCName", SqlDbType.VarChar, 20)); lsp[0].Value = cd.CdCName1;
            lsp.Add(new SqlParameter("@dCLinkphone", SqlDbType.VarChar, 30)); lsp[1].Value =cd.CdCLinkphone1;
            lsp.Add(new SqlParameter("@rtName", SqlDbType.VarChar, 20)); lsp[2].Value = cd.CrtName1;
            lsp.Add(new SqlParameter("@tName", SqlDbType.VarChar, 20)); lsp[3].Value = cd.CtName1;
            lsp.Add(new SqlParameter("@dStartTime", SqlDbType.DateTime)); lsp[4].Value = cd.CdStartTime1;
            lsp.Add(new SqlParameter("@dRemark", SqlDbType.VarChar, 50)); lsp[5].Value = cd.CdRemark1;
            // With no column list, the values are matched to table columns by position, so the six
            // parameters must follow the table's column order. No id value is supplied.
            sql = "insert into Destines values(@dCName,@dCLinkphone,@rtName,@tName,@dStartTime,@dRemark)";
            sqlh.NonQuery(sql, lsp, CommandType.Text);
        }

        /// <summary>
        /// 删除目的地
        /// </summary>
        /// <param name="tName">目的地名称</param>
        public void DBDestinesDelete(string tName)
        {
            List<SqlParameter> lsp = new List<SqlParameter>();
            lsp.Add(new SqlParameter("@tName", SqlDbType.VarChar, 20));
            // Deletes every row with this tName. The bool from ExcuteInsertUpdateDelete is
            // dropped, so callers cannot tell whether any row matched.
            lsp[0].Value = tName;
            //拼SQL语句
            sql = "delete from destines where tName=@tName";
            //调用SQLhelper，进行删除
            sqlh.ExcuteInsertUpdateDelete(sql, lsp);
        }


        public void DBDestinesUpdate(CDestines d,int did)
        {
            List<SqlParameter> lsp = new List<SqlParameter>();
            lsp.Add(new SqlParameter("@dCName", SqlDbType.VarChar, 20)); lsp[0].Value = d.CdCName1;
            lsp.Add(new SqlParameter("@dCLinkphone", SqlDbType.VarChar, 20)); lsp[1].Value = d.CdCLinkphone1;
            lsp.Add(new SqlParameter("@rtName", SqlDbType.VarChar, 20)); lsp[2].Value = d.CrtName1;
            lsp.Add(new SqlParameter("@tName", SqlDbType.VarChar, 20)); lsp[3].Value = d.CtName1;
            lsp.Add(new SqlParameter("@dStartTime", SqlDbType.DateTime)); lsp[4].Value = d.CdStartTime1;
            lsp.Add(new SqlParameter("@dRemark", SqlDbType.VarChar, 50)); lsp[5].Value = d.CdRemark1;
            lsp.Add(new SqlParameter("@did", SqlDbType.Int));lsp[6].Value = did;
            // The row is chosen by the separate did argument, not by d.CdId1, and all six fields
            // are overwritten.
            sql = "update Destines set dcName=@dCName,dCLinkphone=@dCLinkphone,rtName=@rtName,tName=@tName,dStartTime=@dStartTime,dRemark=@dRemark where did=@did";
            sqlh.ExcuteInsertUpdateDelete(sql, lsp);
        }


        /// <summary>
        /// 按名称实现目的地的查询
        /// </summary>
        /// <returns>目的地的集合</returns>
        public List<CDestines> DBDestinesNameQuery(string cName)
        {
            List<CDestines> lcd = new List<CDestines>();

            List<SqlParameter> lsp = new List<SqlParameter>();
            lsp.Add(new SqlParameter("@dcname", SqlDbType.VarChar, 20));
            lsp[0].Value = cName;

            // Exact equality on dCName with no wildcard; when nothing matches, an empty list is
            // returned.
            sql = "select * from Destines where dCName=@dcname";

            //调用SQLHELPER中的ExcuteReader,进行查询
            dr = sqlh.RQuery(sql, lsp, CommandType.Text);
            //遍历SQLDATAREADER,完成封装
            while (dr.Read())
            {
                CDestines cd = new CDestines();
                cd.CdId1 = Convert.ToInt32(dr["dId"]);
                cd.CdCName1 = dr["dCName"].ToString();
                cd.CdCLinkphone1 = dr["dCLinkphone"].ToString();
                cd.CrtName1 = dr["rtName"].ToString();
                cd.CtName1 = dr["tName"].ToString();
                cd.CdStartTime1 =Convert.ToDateTime(dr["dStartTime"]);
                cd.CdRemark1 = dr["dRemark"].ToString();

                lcd.Add(cd);
            }

            //关闭对象，返回对象
            dr.Close();
            return lcd;
        }


        //根据目的地名称进行查询的方法
        public List<CDestines> DBDestinesIDQuery(string tName)
        {
            List<CDestines> lcd = new List<CDestines>();

            List<SqlParameter> lsp = new List<SqlParameter>();
            lsp.Add(new SqlParameter("@tname", SqlDbType.VarChar, 20));
            lsp[0].Value = tName;

            //单条件查询---按照名称查询，参数化，不拼SQL
            sql = "select * from Destines where tName=@tname";

            //调用SQLHELPER中的ExcuteReader,进行查询
            dr = sqlh.RQuery(sql, lsp, CommandType.Text);
            //遍历SQLDATAREADER,完成封装
            while (dr.Read())
            {
                CDestines cd = new CDestines();
                cd.CdId1 = Convert.ToInt32(dr["dId"]);
                cd.CdCName1 = dr["dCName"].ToString();
                cd.CdCLinkphone1 = dr["dCLinkphone"].ToString();
                cd.CrtName1 = dr["rtName"].ToString();
                cd.CtName1 = dr["tName"].ToString();
                cd.CdStartTime1 = Convert.ToDateTime(dr["dStartTime"]);
                cd.CdRemark1 = dr["dRemark"].ToString();
                lcd.Add(cd);
            }

            //关闭对象，返回对象
            dr.Close();
            return lcd;
        }
        #endregion



    }
}
