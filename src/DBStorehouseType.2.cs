/*
 * Reads, adds, renames and deletes rows of the StorehouseType table, each an id and a name,
 * through one SqlHelpers instance. Writes go through the helper's NonQuery with parameterised
 * text. Reads go through a data reader held in dr and closed after use. Dispose releases the
 * helper, including one passed to the constructor.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using Common;
using System.Data;

namespace DA
{
    public class DBStorehouseType:IDisposable
    {
        private string sql;
        private SqlHelpers sqlh;
        private SqlDataReader dr;

        public DBStorehouseType()
        {
            sqlh = new SqlHelpers();
        }
        
        public DBStorehouseType(SqlHelpers sh)
        {
            sqlh = sh;
        }


        
        #region IDisposable 成员

        public void Dispose()
        {
            sqlh.Dispose();
        }

        #endregion

        //查询操作
        public List<CStorehouseType> DBStorehouseTypeQuery()
        {
            List<CStorehouseType> linST = new List<CStorehouseType>();
            sql="select * from StorehouseType";
            dr=sqlh.RQuery(sql,null,CommandType.Text);
            while (dr.Read())
            {
                CStorehouseType st = new CStorehouseType();
                // Convert.ToInt32 throws if stId is NULL; a NULL stName becomes an empty string.
                st.CstId1= Convert.ToInt32(dr["stId"]);
                st.CstName1 = dr["stName"].ToString();
                linST.Add(st);
            }
            dr.Close();
            return linST;
        }


        //插入方法
        public void DBStorehouseTypeInsert(string stName)
        {
            List<SqlParameter> sls = new List<SqlParameter>();
            sls.Add(new SqlParameter("@stName", SqlDbType.VarChar, 20));
            sls[0].Value = stName;
            // With no column list, this single value must match the table's writable columns; any
            // further writable column would make the statement fail.
            sql = "insert into StorehouseType values(@stName)";
            sqlh.NonQuery(sql,sls,CommandType.Text);
        }


        //修改方法
        public void DBStorehouseTypeUpdate(CStorehouseType st)
        {
            List<SqlParameter> sls = new List<SqlParameter>();
            sls.Add(new SqlParameter("@stId", SqlDbType.Int));
            sls[0].Value = st.CstId1;
            // The update binds the name as varchar(20), as the insert does.
            sls.Add(new SqlParameter("@stName", SqlDbType.VarChar, 20));
            sls[1].Value = st.CstName1;
            sql = "update StorehouseType set stName=@stName where stId=@stId";
            sqlh.NonQuery(sql, sls, CommandType.Text);
        }


        //删除方法
        public void DBStorehouseTypeDelete(int stid)
        {
            List<SqlParameter> sls = new List<SqlParameter>();
            sls.Add(new SqlParameter("@stId", SqlDbType.Int));
            sls[0].Value = stid;
            // An id with no row makes the statement affect nothing.
            sql = "delete from StorehouseType where stId=@stId";
            sqlh.NonQuery(sql,sls,CommandType.Text);
        }


        //查询类型名
        public string DBStorehouseIDQName(int stId)
        {
            // Returned as is when no type has this id, so callers get an empty string rather than
            // null.
            string typeName = "";
            List<SqlParameter> sls = new List<SqlParameter>();
            sls.Add(new SqlParameter("@stId", SqlDbType.Int));
            sls[0].Value = stId;
            sql = "select stName from StorehouseType where stId=@stId";
            dr = sqlh.RQuery(sql,sls,CommandType.Text);
            if (dr.Read())
            {
                typeName = dr["stName"].ToString();
            }
            dr.Close();
            return typeName;
        }
    }
}
