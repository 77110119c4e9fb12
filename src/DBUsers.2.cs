/*
 * Runs read-only queries on the Roles and Users tables through the static SqlDB.Query, and each
 * query returns a DataSet.
 */
using System;
using System.Linq;
using System.Data.SqlClient;
using System.Data;
using Common;
namespace DA
{
    public class DBUsers
    {
        /// <summary>
        /// 数据显示
        /// </summary>
        /// <returns></returns>
        public DataSet DBRolesSearch()
        {
            string sql = "select * from Roles";
            return SqlDB.Query(sql);
        }


        public DataSet DBUsersSearch(CUsers user)
        {
            string sql;
            // Values are inlined as string literals. A null field becomes an empty string through
            // the "" + concatenation, and each single quote is doubled, so a'b is sent as 'a''b'.
            // A row is returned only when name, password and rId all match.
            sql = "select * from Users where uName='" + ("" + user.CuName1).Replace("'", "''") + "' and uPwd='" + ("" + user.CuPwd1).Replace("'", "''") + "' and rId='" + ("" + user.CrId1).Replace("'", "''") + "'";
            return SqlDB.Query(sql);
        }



        /// <summary>
        /// 数据显示
        /// </summary>
        /// <returns></returns>
        public DataSet DBUsersSearch()
        {
            // This is an inner join, so users whose rId has no Roles row are left out.
            string sql = @"select u.uId,u.uName,r.rName,u.uPwd,u.rId from Users u inner join Roles r on u.rId=r.rId ";
            return SqlDB.Query(sql);
        }
    }
}
