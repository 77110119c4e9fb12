/*
 * Reads and writes customer deposit rows in the Destines table through a SqlHelpers instance,
 * mapping each row to a CDestines object. The three query methods share the same
 * column-to-property mapping and return a list that is empty when no row matches. Insert, update
 * and delete build typed parameter lists and hand them to the helper. The sql and dr fields are
 * reused by every call, and the helper, whether created here or passed in, is disposed with this
 * object.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.SqlClient;
using CashRegister.Common;

namespace DA
{
    public class DBDestines : IDisposable
    {
        /// <summary>
        /// Holds only the statement of the most recent call, because each method overwrites it
        /// before use.
        /// </summary>
        private string sql;
        /// <summary>
        /// Reader for the current query; each query method closes it after copying every row into
        /// its list.
        /// </summary>
        private SqlDataReader dr;
        private SqlHelpers sqlh;

        public DBDestines()
        {
            sqlh = new SqlHelpers();
        }

        /// <summary>
        /// Uses a helper supplied by the caller, for example one shared with other data classes;
        /// Dispose below disposes that same helper.
        /// </summary>
        public DBDestines(SqlHelpers sh)
        {
            sqlh = sh;
        }

        public void Dispose()
        {
            sqlh.Dispose();
        }

        /// <summary>
        /// 查询押金
        /// </summary>
        /// <returns></returns>
        public List<CDestines> DBDestinesQuery()
        {
            List<CDestines> ldes = new List<CDestines>();
            // With no WHERE or ORDER BY, every deposit row comes back in whatever order the server
            // chooses.
            sql = "select * from Destines";
            dr = sqlh.RQuery(sql, null, System.Data.CommandType.Text);
            while (dr.Read())
            {
                CDestines cd = new CDestines();
                // Convert.ToInt32 and Convert.ToDateTime throw on a NULL column value, while
                // ToString on a NULL value gives an empty string, so only did and dStartTime must
                // be non-null for a row to load.
                cd.CdId1 = Convert.ToInt32(dr["did"]);
                cd.CdCName1 = dr["dCName"].ToString();
                cd.CdCLinkphone1 = dr["dCLinkphone"].ToString();
                cd.CrtName1 = dr["rtName"].ToString();
                cd.CtName1 = dr["tName"].ToString();
                cd.CdStartTime1 = Convert.ToDateTime(dr["dStartTime"]);
                cd.CdRemark1 = dr["dRemark"].ToString();
                ldes.Add(cd);
            }
            dr.Close();
            return ldes;
        }

        /// <summary>
        /// 插入押金
        /// </summary>
        /// <param name="cd">类型：CDestines（一条押金记录）</param>
        public void DBDestinesInsert(CDestines cd)
        {
            List<SqlParameter> ls = new List<SqlParameter>();
            ls.Add(new SqlParameter("@dCName", System.Data.SqlDbType.VarChar, 20));
            // Each Value is set right after its Add, so each ls index follows the order of the Add
            // calls.
            ls[0].Value = cd.CdCName1;
            ls.Add(new SqlParameter("@dCLinkphone", System.Data.SqlDbType.VarChar, 30));
            ls[1].Value = cd.CdCLinkphone1;
            ls.Add(new SqlParameter("@rtName", System.Data.SqlDbType.VarChar, 20));
            ls[2].Value = cd.CrtName1;
            ls.Add(new SqlParameter("@tName", System.Data.SqlDbType.VarChar, 20));
            ls[3].Value = cd.CtName1;
            ls.Add(new SqlParameter("@dStartTime", System.Data.SqlDbType.DateTime));
            ls[4].Value = cd.CdStartTime1;
            ls.Add(new SqlParameter("@dRemark", System.Data.SqlDbType.VarChar, 50));
            ls[5].Value = cd.CdRemark1;

            // There is no column list, so the six values fill the table's insertable columns in
            // their declared order, and this parameter order must match those columns.
            sql = "insert into Destines values(@dCName,@dCLinkphone,@rtName,@tName,@dStartTime,@dRemark)";
            sqlh.NonQuery(sql, ls, System.Data.CommandType.Text);
        }

        /// <summary>
        /// 删除押金
        /// </summary>
        /// <param name="tName">类型：string（席位名称），用席位名称标识要删除的押金记录。</param>
        public void DBDestinesDelete(string tName)
        {
            List<SqlParameter> ls = new List<SqlParameter>();
            ls.Add(new SqlParameter("@tName", System.Data.SqlDbType.VarChar, 20));
            ls[0].Value = tName;

            // Removes every deposit row whose tName equals the argument, so two deposits on the
            // same seat are deleted together.
            sql = "delete from destines where tName=@tName";
            sqlh.ExcuteInsertUpdateDelete(sql, ls);
        }

        /// <summary>
        /// 修改押金
        /// </summary>
        /// <param name="d">类型：CDestines（新的押金信息）</param>
        /// <param name="did">要修改的押金记录的编号</param>
        public void DBDestinesUpdate(CDestines d, int did)
        {
            List<SqlParameter> ls = new List<SqlParameter>();
            ls.Add(new SqlParameter("@dCName", System.Data.SqlDbType.VarChar, 20));
            ls[0].Value = d.CdCName1;
            ls.Add(new SqlParameter("@dCLinkphone", System.Data.SqlDbType.VarChar, 20));
            ls[1].Value = d.CdCLinkphone1;
            ls.Add(new SqlParameter("@rtName", System.Data.SqlDbType.VarChar, 20));
            ls[2].Value = d.CrtName1;
            ls.Add(new SqlParameter("@tName", System.Data.SqlDbType.VarChar, 20));
            ls[3].Value = d.CtName1;
            ls.Add(new SqlParameter("@dStartTime", System.Data.SqlDbType.DateTime));
            ls[4].Value = d.CdStartTime1;
            ls.Add(new SqlParameter("@dRemark", System.Data.SqlDbType.VarChar, 50));
            ls[5].Value = d.CdRemark1;
            ls.Add(new SqlParameter("@did", System.Data.SqlDbType.Int));
            ls[6].Value = did;

            // The row is picked by did alone, so the tName set here can move the deposit to
            // another seat.
            sql = "update Destines set dcName=@dCName,dCLinkphone=@dCLinkphone,rtName=@rtName,tName=@tName,dStartTime=@dStartTime,dRemark=@dRemark where did=@did";

            sqlh.ExcuteInsertUpdateDelete(sql, ls);
        }

        /// <summary>
        /// 按客户姓名查询押金
        /// </summary>
        /// <param name="cName">类型：string（客户姓名）</param>
        /// <returns></returns>
        public List<CDestines> DBDestinesNameQuery(string cName)
        {
            List<CDestines> ldes = new List<CDestines>();
            List<SqlParameter> ls = new List<SqlParameter>();
            ls.Add(new SqlParameter("@dcname", System.Data.SqlDbType.VarChar, 20));
            ls[0].Value = cName;
            // Exact match on the name, so a partial name returns an empty list.
            sql = "select * from Destines where dCName=@dcname";
            dr = sqlh.RQuery(sql, ls, System.Data.CommandType.Text);
            while (dr.Read())
            {
                CDestines cd = new CDestines();
                // Reads dId where DBDestinesQuery reads did; SqlDataReader falls back to a
                // case-insensitive name lookup, so both find the same column.
                cd.CdId1 = Convert.ToInt32(dr["dId"]);
                cd.CdCName1 = dr["dCName"].ToString();
                cd.CdCLinkphone1 = dr["dCLinkphone"].ToString();
                cd.CrtName1 = dr["rtName"].ToString();
                cd.CtName1 = dr["tName"].ToString();
                cd.CdStartTime1 = Convert.ToDateTime(dr["dStartTime"]);
                cd.CdRemark1 = dr["dRemark"].ToString();
                ldes.Add(cd);
            }
            dr.Close();
            return ldes;
        }

        /// <summary>
        /// 根据席位号查找押金信息
        /// </summary>
        /// <param name="tName"></param>
        public List<CDestines> DBDestinesIDQuery(string tName)
        {
            List<CDestines> ldes = new List<CDestines>();
            List<SqlParameter> ls = new List<SqlParameter>();
            ls.Add(new SqlParameter("@tname", System.Data.SqlDbType.VarChar, 20));
            ls[0].Value = tName;
            // Every deposit on the seat is returned, and DBDestinesDelete with the same tName
            // would remove all of them.
            sql = "select * from Destines where tName=@tname";
            dr = sqlh.RQuery(sql, ls, System.Data.CommandType.Text);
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
                ldes.Add(cd);
            }
            dr.Close();
            return ldes;
        }
    }
}
