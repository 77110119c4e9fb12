/*
 * Manages user roles and reads the menus linked to a role. Roles are listed, added, renamed and
 * deleted by ID, and DBUsersID turns a role name into its ID. DBUsersRoles joins a role with its
 * RolesMenu links and the menusTiao table and returns the rows as a DataSet. The SqlHelpers
 * instance is created here or passed in, and Dispose disposes it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CashRegister.Common;
using System.Data;
using System.Data.SqlClient;

namespace DA
{
    public class DBRoles : IDisposable
    {
        private string sql;
        private SqlHelpers sqlh;
        SqlDataReader dr;
        DataSet ds;

        //构造器
        public DBRoles()
        {
            sqlh = new SqlHelpers();
        }
        //构造函数重载
        public DBRoles(SqlHelpers sh)
        {
            sqlh = sh;
        }
        //销毁
        public void Dispose()
        {
            sqlh.Dispose();
        }


        //显示所有角色
        public List<CRoles> DBRolesQu()
        {
            List<CRoles> list = new List<CRoles>();
            sql = "select * from Roles";
            dr = sqlh.RQuery(sql,null ,CommandType.Text);
            // Each row becomes a CRoles with only its ID and name set.
            while (dr.Read())
            {
                CRoles cr = new CRoles();
                cr.CrId1 = Convert.ToInt32(dr["rId"]);
                cr.CrName1 = dr["rName"].ToString();
                list.Add(cr);

            }
            dr.Close();
            return list;
        }


        public void DBRolesIN(string rName)
        {
            List<SqlParameter> list = new List<SqlParameter>();
            list.Add(new SqlParameter("@rName", SqlDbType.VarChar, 20));
            list[0].Value = rName;
            // Only a name value is given, so the role ID comes from the database; duplicate names
            // are not checked here.
            sql = "insert into Roles values(@rName)";
            sqlh.NonQuery(sql,list,CommandType.Text);
        }


        public void DBRolesUP(int rId, string rName)
        {
            List<SqlParameter> list = new List<SqlParameter>();
            list.Add(new SqlParameter("@rId", SqlDbType.Int));
            list[0].Value = rId;
            list.Add(new SqlParameter("@rName", SqlDbType.VarChar,20));
            list[1].Value = rName;
            sql = "update Roles set rName=@rName where rId=@rId";
            sqlh.NonQuery(sql, list, CommandType.Text);
        }



        public void DBRolesDel(int rId)
        {
            List<SqlParameter> list = new List<SqlParameter>();
            list.Add(new SqlParameter("@rId", SqlDbType.Int));
            list[0].Value = rId;
            // Deletes the role row only; this statement does not touch RolesMenu links for that
            // rId.
            sql = "delete from Roles where rId=@rId";
            sqlh.NonQuery(sql, list, CommandType.Text);
        }



        public int DBUsersID(string rName)
        {
            List<SqlParameter> list = new List<SqlParameter>();
            list.Add(new SqlParameter("@rName", SqlDbType.VarChar,20));
            list[0].Value = rName;
            sql = "select rId from Roles where rName=@rName";

            // The result is what ExcuteInsert returns for this select.
            return sqlh.ExcuteInsert(sql,list);
        }


        /// <summary>
        /// 查询角色
        /// </summary>
        /// <param name="rId"></param>
        /// <returns></returns>
        public DataSet DBUsersRoles(int rId)
        {
            List<SqlParameter> list = new List<SqlParameter>();
            list.Add(new SqlParameter("@rId", SqlDbType.Int));
            list[0].Value = rId;
            sql = "select * from Roles r inner join RolesMenu rm on r.rId=rm.rId inner join menusTiao p on rm.mId=p.mId where r.rId=@rId";
            // The result table is named URP. Both joins are inner joins, so a role with no
            // RolesMenu rows gives no rows.
            ds = sqlh.ExcuteSelect(sql, "URP", list);
            return ds;
        }
    }
}
