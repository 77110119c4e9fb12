/*
 * Lists, adds, renames and deletes EmployeeType rows, and looks up a type id by name, all through
 * one SqlHelpers instance. DbETypeQuery reads with the shared dr field, and the other methods send
 * parameterised commands.
 */
using System;
using System.Data;
using Pub.Common;
using System.Data.SqlClient;
using CashRegister.Common;
using System.Collections.Generic;
namespace DA
{
    public class DBEmployeeType:IDisposable
    {
        private string sql;
        private SqlHelpers sqlh;
        private SqlDataReader dr;

        public DBEmployeeType()
        {
            sqlh = new SqlHelpers();
        }

        public DBEmployeeType(SqlHelpers sh)
        {
            sqlh =sh;
        }

        public void Dispose()
        {
            sqlh.Dispose();
        }


        public List<CEmployeeType> DbETypeQuery()
        {
            List<CEmployeeType> lce = new List<CEmployeeType>();
            // Each row becomes a CEmployeeType holding id and name; an empty table yields an empty
            // list.
            sql = "select * from EmployeeType";
            dr = sqlh.RQuery(sql, null, CommandType.Text);

            while (dr.Read())
            {
                CEmployeeType ce = new CEmployeeType();
                ce.CetId1 = Convert.ToInt32(dr["etId"]);
                ce.CetName1 = dr["etName"].ToString();
                lce.Add(ce);
            }
            dr.Close();
            return lce;
        }

        /// <summary>
        /// 按类型名添加
        /// </summary>
        public void DBEmployeeTypeInsert(string etName)
        {
            List<SqlParameter> lsp = new List<SqlParameter>();
            lsp.Add(new SqlParameter("@etName", SqlDbType.VarChar,10));
            lsp[0].Value = etName;
            // The insert gives one value and no column list, so it succeeds only if etName is the
            // only column the table needs supplied.
            sql = "insert into EmployeeType values(@etName)";
            sqlh.NonQuery(sql, lsp, CommandType.Text);
        }
        /// <summary>
        /// 更加类型，修改
        /// </summary>
        public void DBEmployeeTypeUpdate(CEmployeeType et)
        {
            List<SqlParameter> lsp = new List<SqlParameter>();
            lsp.Add(new SqlParameter("@etId", SqlDbType.Int));
            lsp[0].Value = et.CetId1;
            lsp.Add(new SqlParameter("@etName", SqlDbType.VarChar, 10));
            lsp[1].Value =et.CetName1;
            // Renames in place; employees keep their etId, so the joined employee queries show the
            // new name.
            sql = "update EmployeeType set etName=@etName where etId=@etId";
            sqlh.NonQuery(sql, lsp, CommandType.Text);
        }

        /// <summary>
        /// 按照类型ID删除
        /// </summary>
        public void DBEmployeeTypeDelete(int etId)
        {
            List<SqlParameter> lsp = new List<SqlParameter>();
            lsp.Add(new SqlParameter("@etId", SqlDbType.Int));
            lsp[0].Value = etId;
            // Employees still holding this etId drop out of the joined employee queries once the
            // type row is gone.
            sql = "delete from EmployeeType where etId=@etId";
            sqlh.NonQuery(sql, lsp, CommandType.Text);
        }

        /// <summary>
        /// 按类型名查
        /// </summary>
        public int DBDBEmployeeTypeNameQ(string etName)
        {
            List<SqlParameter> lsp = new List<SqlParameter>();
            lsp.Add(new SqlParameter("@etName", SqlDbType.VarChar,10));
            lsp[0].Value = etName;
            // Returns the int that ExcuteInsert produces for this select.
            sql = "select etId from EmployeeType where etName=@etName";
           return sqlh.ExcuteInsert(sql, lsp);
        }

        
    }
}
