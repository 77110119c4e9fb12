/*
 * Administers users, roles and role-menu links. Most methods build SQL text with the values
 * concatenated in, then run it through SqlDB.ExcuteSql, which gives a bool, or SqlDB.Query, which
 * gives a DataSet. DBAddUser instead calls the Pro_InsertNewUser procedure through SqlHelper with
 * typed parameters. Removing a role opens SqlDB.con directly and deletes the dependent rows in one
 * transaction.
 */
using System;
using System.Data.SqlClient;
using CashRegister.Common;
using System.Data;

namespace DA
{
    public class DBUsersManages
    {
        /// <summary>
        /// 查询用户表的所有信息
        /// </summary>
        /// <returns>
        /// 返回：用户表的信息集
        /// </returns>
        public DataSet DBUserSearch()
        {
            string strSql = "select u.uId,u.uName,r.rName,u.uPwd,u.rId from " +
                "Users u inner join Roles r on u.rId=r.rId";
             return  SqlDB.Query(strSql);
        }
        /// <summary>
        /// 添加新用户
        /// </summary>
        /// <param name="user">用户实体：各字段的具体值</param>
        /// <returns>
        /// 添加成功返回：true
        /// 添加失败返回：false
        /// </returns>
        public bool DBAddUser(CUsers user)
        {
            // The order of this array is the order in which values are assigned below by index, so
            // the two must change together.
            SqlParameter[] param = { 
                                       new SqlParameter("@uName",SqlDbType.VarChar,20),
                                       new SqlParameter("@RealName",SqlDbType.VarChar,20),
                                       new SqlParameter("@uPwd",SqlDbType.NVarChar,20),
                                       new SqlParameter("@rId",SqlDbType.Int)
                                   };
            param[0].Value=user.CuName1;
            param[1].Value=user.RealName;
            param[2].Value = user.CuPwd1;
            param[3].Value = user.CrId1;
            int rows = SqlHelper.ExecuteNonQuery(SqlDB.ConnStrLaoDian, CommandType.StoredProcedure, "Pro_InsertNewUser", param);
            // Any positive count of affected rows counts as success. Zero or a negative count,
            // such as the -1 returned when the procedure sets NOCOUNT on, gives false.
            if (rows > 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        /// <summary>
        /// </summary>修改用户表指定用户的信息
        /// <param name="user">用户表实体：包含各字段的值</param>
        /// <returns>
        /// 修改成功返回：true
        /// 修改失败返回：false
        /// </returns>
        public bool DBUpdateUser(CUsers user)
        {
            // The new password comes from UnewPwd, not CuPwd1. Text values are escaped through
            // Quote, and the numeric ids are appended as they are.
            string strSql = "update Users set uName='"+Quote(user.CuName1)+"',uPwd='"+Quote(user.UnewPwd)+"',rId="+user.CrId1.ToString()+" where uId="+user.CuId1.ToString();
            return SqlDB.ExcuteSql(strSql);
        }
        /// <summary>
        /// 删除用户表指定用户的信息
        /// </summary>
        /// <param name="user">用户表实体，包含用户ID</param>
        /// <returns>
        /// 删除成功返回：true
        /// 删除失败返回：false
        /// </returns>
        public bool DBDeleteUser(CUsers user)
        {
            string strSql="delete from Users where uId="+user.CuId1.ToString();
            return SqlDB.ExcuteSql(strSql);
        }
        /// <summary>
        /// 查询所有模块条信息
        /// </summary>
        /// <returns>
        /// 返回：模块条表的信息集
        /// </returns>
        public DataSet DBMenusTiaoSearch()
        {
            string strSql="select * from menusTiao";
            return SqlDB.Query(strSql);
        }
        /// <summary>
        /// 添加新角色信息
        /// </summary>
        /// <param name="roles">角色实体；包含添加的角色真值</param>
        public DataSet DBAddRoles(CRoles roles)
        {
            string strSql="insert Roles values('"+Quote(roles.CrName1)+"')";
            // After a successful insert, the highest rId in Roles is returned as a one-column
            // DataSet whose column is named rId. If the insert reports failure, the method returns
            // null.
            string strSql2 = "select max(rId) rId from Roles";
            if (SqlDB.ExcuteSql(strSql))
            {
                return SqlDB.Query(strSql2);
            }
            return null;
        }
        /// <summary>
        /// 添加角色菜单表的信息
        /// </summary>
        /// <param name="menu">角色菜单表实体：包含要添加菜单的值</param>
        public bool DBAddRolesMenus(CRolesMenu menu)
        {
            // The third RolesMenu column is written as NULL, with values matched to columns by
            // position.
            string strSql = "insert RolesMenu values(" + menu.CrId1.ToString() + "," + menu.CmId1.ToString() + ",null)";
            return SqlDB.ExcuteSql(strSql);
        }
        /// <summary>
        /// 查询角色菜单表指定角色的菜单
        /// </summary>
        /// <param name="roles">角色表实体：包含角色ID</param>
        /// <returns>
        /// 返回：角色菜单表的信息集
        /// </returns>
        public DataSet DBRolesMenusSeachByRid(CRoles roles)
        {
            string strSql = "select mId from RolesMenu where rId=" + roles.CrId1.ToString();
            return SqlDB.Query(strSql);
        }
        /// <summary>
        /// 删除角色菜单表中指定角色的菜单
        /// </summary>
        /// <param name="menu">角色菜单表实体：包含角色ID</param>
        /// <returns>
        /// 删除成功返回：true
        /// 删除失败返回：false
        /// </returns>
        public bool DBDelRolesMenusByRid(CRolesMenu menu)
        {
            string strSql="delete from RolesMenu where rId="+menu.CrId1.ToString();
            return SqlDB.ExcuteSql(strSql);
        }
        /// <summary>
        /// 删除角色菜单表、角色和角色菜单表指定角色的信息（受多约束影响，通过事务处理）
        /// </summary>
        /// <param name="roles">角色实体：包含角色ID</param>
        public bool DBDelRolesMenusAndUsersAndRolesByRid(CRoles roles)
        {
            // RolesMenu and Users rows that reference the role are removed before the Roles row
            // itself, so those references do not block the final delete.
            string strSql = "delete from RolesMenu where rId=" + roles.CrId1.ToString();
            string strSql2 = "delete from Users where rId=" + roles.CrId1.ToString();
            string strSql3 = "delete from Roles where rId=" + roles.CrId1.ToString();
            SqlCommand sc = new SqlCommand();
            sc.Connection = SqlDB.con;
            // Open is outside the try, so a failure here propagates instead of returning false.
            // The connection must be closed on entry, because SqlConnection.Open throws when it is
            // already open.
            SqlDB.con.Open();
            SqlTransaction sta = SqlDB.con.BeginTransaction();
            sc.Transaction = sta;
            try
            {
                 sc.CommandText = strSql;//1、删除RolesMenu表中的相应信息
                 sc.ExecuteNonQuery();
                 sc.CommandText = strSql2;//2、删除Users表中的相应信息
                 sc.ExecuteNonQuery();
                 sc.CommandText = strSql3;//3、删除Roles表中的相应信息
                 sc.ExecuteNonQuery();
                 sta.Commit();
                 return true;
            }
            catch 
            {
                // An error in any of the three deletes undoes all of them, so a role is not left
                // partly removed, and the method returns false.
                sta.Rollback();
                return  false;
            }
            finally
            {
                // Runs after both the true and the false return, leaving the shared connection
                // closed for the next caller.
                SqlDB.con.Close(); 
            }
        }

        //转义字符串中的单引号
        private static string Quote(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }
    }
}
