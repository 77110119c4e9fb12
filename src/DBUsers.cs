/*
 * Builds user and role queries as plain SQL text and runs them with SqlDB.Query. One of them is a
 * login check that matches name, password and role id.
 */
using System;
using System.Linq;
using CashRegister.Common;
using System.Data;

namespace DA
{
    public class DBUsers
    {
        /// <summary>
        /// 查询角色菜单表的所有信息
        /// </summary>
        /// <returns>
        /// 返回角色菜单表的信息集
        /// </returns>
        public DataSet DBRolesSearch()
        {
            string sql = "select * from Roles";
            return SqlDB.Query(sql);
        }

        /// <summary>
        /// 按照ID，用户名及密码验证用户
        /// </summary>
        /// <param name="user">用户实体对象</param>
        /// <returns>
        ///返回一个用户信息集
        /// </returns>
        public DataSet DBUsersSearch(CUsers user)
        {
            // Text values pass through Quote so an embedded apostrophe is doubled instead of
            // ending the literal; for example, O'Neil becomes O''Neil. The role id is an int and
            // is appended directly.
            string strSql = "select * from Users where uName='" + Quote(user.CuName1) + "' and uPwd='" + Quote(user.CuPwd1) + "' and rId=" + user.CrId1.ToString();
            return SqlDB.Query(strSql);
        }
        /// <summary>
        /// 查询用户表的所以信息
        /// </summary>
        /// <returns>
        /// 返回用户表的信息集
        /// </returns> 
        public DataSet DBUsersSearch()
        {
          
           string   strSql = "select u.uId,u.uName,r.rName,u.uPwd,u.rId from " +
                "Users u inner join Roles r on u.rId=r.rId ";
            return SqlDB.Query(strSql);
        }

        //转义字符串中的单引号
        private static string Quote(string value)
        {
            // A null input stays null, and string concatenation then puts nothing between the
            // quotes.
            return value == null ? null : value.Replace("'", "''");
        }
    }
}
