/*
 * Reads and writes rows of the FillShops table through a SqlHelpers instance, mapping each row to
 * a CFillShops object. The three read methods run a select, walk the returned SqlDataReader row by
 * row, copy the same seven columns into new objects, close the reader and return the list. Delete,
 * insert and update build typed SqlParameter lists and hand them to NonQuery. The SQL text and
 * reader are kept in instance fields, so each call overwrites what the previous call left there.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using CashRegister.Common;
using System.Collections.Generic;

namespace DA
{
    /// <summary>
    /// Disposing an instance disposes its SqlHelpers, including one passed in by the caller, so a
    /// helper shared between several data classes is closed for all of them.
    /// </summary>
    public class DBFillShops:IDisposable 
    {
        private string sql;
        private SqlHelpers sqlh;
        /// <summary>
        /// Each read method stores its reader here and closes it after the loop, so one instance
        /// should run only one read at a time.
        /// </summary>
        private SqlDataReader dr;        
        public DBFillShops()
        {
            sqlh = new SqlHelpers();
        }

        /// <summary>
        /// Lets several data classes share one SqlHelpers; the helper becomes owned by this
        /// instance for disposal.
        /// </summary>
        public DBFillShops(SqlHelpers sh)
        {
            sqlh = sh;
        }
        public void Dispose()
        {
            sqlh.Dispose();
        }
        /// <summary>
        /// Returns every FillShops row in table order; an empty table gives an empty list, not
        /// null.
        /// </summary>
        public List<CFillShops> DBFillShopsQuery()
        {
            List<CFillShops> list = new List<CFillShops>();
            sql = "select * from FillShops";
            dr =sqlh.RQuery(sql, null,CommandType.Text);
            while (dr.Read())
            {
                CFillShops f = new CFillShops();
                // fsId is converted with Convert.ToInt32, while the text columns go through
                // ToString, so a database NULL in a text column becomes an empty string.
                f.CfsId1 = Convert.ToInt32(dr["fsId"]);
                f.CfsName1 = dr["fsName"].ToString();
                f.FsSpell = dr["fsSpell"].ToString();
                f.CfsLinkman1=dr["fsLinkman"].ToString();
                f.CfsLinkphone1=dr["fsLinkphone"].ToString();
                f.CfsAddress1=dr["fsAddress"].ToString();
                f.CfsRemark1=dr["fsRemark"].ToString();
                list.Add(f);
            }
            dr.Close();
            return list;
        }

        public List<CFillShops> DBFillShopsSpell(string spell)
        {
            List<CFillShops> list = new List<CFillShops>();
            List<SqlParameter> paras = new List<SqlParameter>();
            paras.Add(new SqlParameter("@spell", SqlDbType.VarChar, 30));
            paras[0].Value = spell;
            // Prefix match: the parameter is joined with '%' on the server, so a spell of "zs"
            // returns rows whose fsSpell begins with "zs", and an empty spell returns every row
            // with a non-null fsSpell.
            sql = "select * from FillShops where fsSpell like @spell+'%'";
            dr = sqlh.RQuery(sql, paras, CommandType.Text);
            while (dr.Read())
            {
                CFillShops f = new CFillShops();
                f.CfsId1 = Convert.ToInt32(dr["fsId"]);
                f.CfsName1 = dr["fsName"].ToString();
                f.FsSpell = dr["fsSpell"].ToString();
                f.CfsLinkman1 = dr["fsLinkman"].ToString();
                f.CfsLinkphone1 = dr["fsLinkphone"].ToString();
                f.CfsAddress1 = dr["fsAddress"].ToString();
                f.CfsRemark1 = dr["fsRemark"].ToString();
                list.Add(f);
            }
            dr.Close();
            return list;
        }
        public List<CFillShops> DBFillShopXX(string lName)
        {
            List<CFillShops> list = new List<CFillShops>();
            List<SqlParameter> paras = new List<SqlParameter>();
            paras.Add(new SqlParameter("@lName", SqlDbType.VarChar, 20));
            paras[0].Value = lName;
            // Exact match on the linkman column, so differences in spelling or spacing give no
            // rows.
            sql = "select * from FillShops where fsLinkman=@lName";
            dr = sqlh.RQuery(sql, paras, CommandType.Text);
            while (dr.Read())
            {
                CFillShops f = new CFillShops();
                f.CfsId1 = Convert.ToInt32(dr["fsId"]);
                f.CfsName1 = dr["fsName"].ToString();
                f.FsSpell = dr["fsSpell"].ToString();
                f.CfsLinkman1 = dr["fsLinkman"].ToString();
                f.CfsLinkphone1 = dr["fsLinkphone"].ToString();
                f.CfsAddress1 = dr["fsAddress"].ToString();
                f.CfsRemark1 = dr["fsRemark"].ToString();
                list.Add(f);
            }
            dr.Close();
            return list;
        }

        /// <summary>
        /// Removes the row with this id; an id that does not exist changes nothing.
        /// </summary>
        public void DBFillShopIdDelete(int fsId)
        {
            List<SqlParameter> paras = new List<SqlParameter>();
            paras.Add(new SqlParameter("@fsId", SqlDbType.Int));
            paras[0].Value = fsId;
            sql = "delete from FillShops where fsId=@fsId";            
            sqlh.NonQuery(sql, paras, CommandType.Text);
        }

        public void DBFillShopsInsert(CFillShops fs)
        {
            List<SqlParameter> paras = new List<SqlParameter>();
            paras.Add(new SqlParameter("@fsName", SqlDbType.VarChar, 40));
            paras[0].Value = fs.CfsName1;
            paras.Add(new SqlParameter("@fsSpell", SqlDbType.VarChar, 30));
            paras[1].Value = fs.FsSpell;
            paras.Add(new SqlParameter("@fsLinkman", SqlDbType.VarChar, 10));
            paras[2].Value = fs.CfsLinkman1;
            paras.Add(new SqlParameter("@fsLinkphone", SqlDbType.VarChar, 30));
            paras[3].Value = fs.CfsLinkphone1;
            paras.Add(new SqlParameter("@fsAddress", SqlDbType.VarChar, 50));
            paras[4].Value = fs.CfsAddress1;
            paras.Add(new SqlParameter("@fsRemark", SqlDbType.VarChar, 50));
            paras[5].Value = fs.CfsRemark1;
            // With no column list, the six values bind by position to the table's columns in
            // declared order, so this text has to change if that order changes; fsId is not
            // supplied.
            sql = "insert into FillShops values(@fsName,@fsSpell,@fsLinkman,@fsLinkphone,@fsAddress,@fsRemark)";
            sqlh.NonQuery(sql, paras, CommandType.Text);
        }

        /// <summary>
        /// Overwrites all six editable columns of the row whose fsId equals fs.CfsId1; every field
        /// of fs must be filled, because any left empty overwrites the stored value.
        /// </summary>
        public void DBFillShopsUpdate(CFillShops fs)
        {
            List<SqlParameter> paras = new List<SqlParameter>();
            paras.Add(new SqlParameter("@fsName", SqlDbType.VarChar, 40));
            paras[0].Value = fs.CfsName1;
            paras.Add(new SqlParameter("@fsSpell", SqlDbType.VarChar, 30));
            paras[1].Value = fs.FsSpell;
            paras.Add(new SqlParameter("@fsLinkman", SqlDbType.VarChar, 10));
            paras[2].Value = fs.CfsLinkman1;
            paras.Add(new SqlParameter("@fsLinkphone", SqlDbType.VarChar, 30));
            paras[3].Value = fs.CfsLinkphone1;
            paras.Add(new SqlParameter("@fsAddress", SqlDbType.VarChar, 50));
            paras[4].Value = fs.CfsAddress1;
            paras.Add(new SqlParameter("@fsRemark", SqlDbType.VarChar, 50));
            paras[5].Value = fs.CfsRemark1;
            // The key parameter comes last, at index 6, matching the where clause and not the
            // column order of the set list.
            paras.Add(new SqlParameter("@fsId", SqlDbType.Int));
            paras[6].Value = fs.CfsId1;
            sql = "update FillShops set fsName=@fsName,fsSpell=@fsSpell,fsLinkman=@fsLinkman,fsLinkphone=@fsLinkphone,fsAddress=@fsAddress,fsRemark=@fsRemark where fsId=@fsId";
            sqlh.NonQuery(sql, paras, CommandType.Text);
        } 
    }
}
