/*
 * Provides role data access over the Roles table and its menu links. Each method builds a fresh
 * parameter list, sets the shared sql field and passes both to one SqlHelpers instance, which
 * keeps a single open connection and command for all calls. Add, rename and delete go through
 * NonQuery, and the role list is read through a data reader. A role name is turned into its id,
 * and a role id into the joined menu rows of a DataSet.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.SqlClient;
using System.Data;

namespace DA
{
    public class DBRoles:IDisposable
    {
        string sql;
        /// <summary>
        /// Whichever helper a constructor stores is disposed by Dispose, so a helper shared with
        /// other objects loses its open connection here too.
        /// </summary>
        SqlHelpers sqlh;
        DataSet ds;
        public DBRoles()
        {
            
          sqlh = new SqlHelpers();
        }
        public DBRoles(SqlHelpers sh)
        {
            this.sqlh = sh;
        }

     
        public void Dispose()
        {
            sqlh.Dispose();
        }

        /// <summary>
        /// Holds the helper's shared reader. The next call on the same helper closes it, so every
        /// row must be read before any other query runs.
        /// </summary>
        SqlDataReader dr;
       /// <summary>
       /// 角色添加
       /// </summary>
       /// <param name="rName"></param>
        public void DBRolesIN(string rName) 
        {
            List<SqlParameter> plist = new List<SqlParameter>();
            // The name is sent as varchar with a declared size of 20. The same declaration is used
            // by the update and the id lookup below.
            plist.Add(new SqlParameter("@rName", SqlDbType.VarChar, 20));
            plist[0].Value = rName;
           

            sql = "insert into Roles values(@rName)";
            sqlh.NonQuery(sql, plist, CommandType.Text);
        }

        /// <summary>
        /// 角色查询
        /// </summary>
        /// <returns></returns>
        public List<Common.CRoles> DBRolesQu()
        {
            List<Common.CRoles> CL = new List<Common.CRoles>();

            sql = "select * from Roles";
            dr = sqlh.RQuery(sql, null, CommandType.Text);
            while (dr.Read())
            {
                Common.CRoles Cr = new Common.CRoles();
                // Columns are read by name, so the result must include rId and rName. A NULL rId
                // would make Convert.ToInt32 throw.
                Cr.CrId1 = Convert.ToInt32(dr["rId"]);
                Cr.CrName1 = dr["rName"].ToString();
                CL.Add(Cr);
            }
            dr.Close();
            return CL;

        }

        /// <summary>
        /// 角色修改
        /// </summary>
        /// <param name="rId"></param>
        /// <param name="rName"></param>
        public void DBRolesUP(int rId, string rName)
        {
            List<SqlParameter> plist = new List<SqlParameter>();
            plist.Add(new SqlParameter("@rId", SqlDbType.Int));
            plist[0].Value = rId;
            plist.Add(new SqlParameter("@rName", SqlDbType.VarChar, 20));
            plist[1].Value = rName;

            // Parameters are matched by name, so their order in plist does not matter. An rId with
            // no row changes nothing and raises no error, because the affected-row count is not
            // checked.
            sql = "update Roles set rName=@rName where rId=@rId";
            sqlh.NonQuery(sql, plist, CommandType.Text);
        }
        /// <summary>
        /// 角色删除
        /// </summary>
        /// <param name="rId"></param>
        public void DBRolesDel(int rId)
        {
            List<SqlParameter> plist = new List<SqlParameter>();
            plist.Add(new SqlParameter("@rId", SqlDbType.Int));
            plist[0].Value = rId;

            sql = "delete from Roles where rId=@rId";
            sqlh.NonQuery(sql, plist, CommandType.Text);
        }
        /// <summary>
        /// 5.用户权限查询：
        /// 
        /// </summary>
        /// <param name="rName">当前用户的角色名</param>
        /// <returns>ID号</returns>
        public int DBUsersID(string rName)
        {
            List<SqlParameter> plist = new List<SqlParameter>();
            plist.Add(new SqlParameter("@rName", SqlDbType.VarChar, 20));
            plist[0].Value = rName;


            // The result is the first column of the first row that ExecuteScalar sees, here the
            // rId of a role with this name, converted to int.
            sql = "select rId from Roles where rName=@rName";

            // The id comes back through ExcuteInsert, which runs the select with "select
            // SCOPE_IDENTITY()" appended.
            return sqlh.ExcuteInsert(sql, plist);
        
        }

        /// <summary>
        ///  6根据用户角色Id查询出可登录的窗体：
        /// 
        /// </summary>
        /// <param name="rId">当前用户的角色Id</param>
        /// <returns>返回查询结果集</returns>
        public DataSet DBUsersRoles(int rId)
        {
            List<SqlParameter> plist = new List<SqlParameter>();
            plist.Add(new SqlParameter("@rId", SqlDbType.Int));
            plist[0].Value = rId;


            // Each row is one menu linked to the role through RolesMenu and carries the columns of
            // all three tables. A role with no menu links yields an empty table.
            sql = "select * from Roles r inner join RolesMenu rm on r.rId=rm.rId inner join menusTiao p on rm.mId=p.mId where r.rId=@rId";

            // The rows land in a table named URP in a new DataSet, which is also kept in the ds
            // field.
            ds = sqlh.ExcuteSelect(sql, "URP", plist);
            return ds;
        }

    }
}
