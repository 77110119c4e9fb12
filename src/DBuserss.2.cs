/*
 * Handles login checks, user maintenance, role-based control lists and password changes against
 * the Users table through SqlHelpers. Reads come back as DataSets from ExcuteSelect instead of
 * mapped objects, and writes go through NonQuery with parameter lists. DBUser returns matching
 * rows rather than a yes or no, so an empty table means no user has that name and password. The ds
 * and sql fields are overwritten by each call.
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
    public class DBuserss : IDisposable
    {
        #region 属性
        //SQL语句
        private string sql;
        //定义SQLhelper的对象
        private SqlHelpers sqlh;
        //定义DataSet对象
        private DataSet ds;
        #endregion

        #region 构造函数
        /// <summary>
        /// Creates its own helper, which Dispose later releases.
        /// </summary>
        public DBuserss()
        {
            sqlh = new SqlHelpers();
        }

        /// <summary>
        /// The supplied helper is disposed along with this object.
        /// </summary>
        public DBuserss(SqlHelpers sh)
        {
            sqlh = sh;

        }
        #endregion

        #region 方法
        public void Dispose()
        {
            sqlh.Dispose();
        }
        //登录
        /// <summary>
        /// 登录验证
        /// </summary>
        /// <param name="u">用户的实体对象</param>
        /// <returns>DataSet对象</returns>


        public DataSet DBUser(CUsers u)
        {
           
            //SQL语句参数化
            List<SqlParameter> lsp = new List<SqlParameter>();
            // Name and password must both equal the stored values. Case handling follows the
            // column collation.
            lsp.Add(new SqlParameter("@uName", SqlDbType.VarChar, 20)); lsp[0].Value = u.CuName1;
            lsp.Add(new SqlParameter("@uPwd", SqlDbType.VarChar, 30)); lsp[1].Value = u.CuPwd1;
            //拼SQL语句
            sql = "select * from Users where uName=@uName and uPwd=@uPwd";//条件查询--按uName和uPwd查询
            //调用SQLhelper
            //返回DataSet
            ds = sqlh.ExcuteSelect(sql, "Users", lsp);
            return ds;

        }

        //查找所有用户
        /// <summary>
        /// 查询所有用户及其角色
        /// </summary>
        /// <returns>DataSet对象</returns>
        public DataSet DBAllUsers()
        {
            //拼SQL语句
            sql = "select u.uId,u.uName,u.uPwd,r.rName from Users u inner join Roles r on u.rId=r.rId";
            //调用SQLhelper
            //返回DataSet
            ds = sqlh.ExcuteSelect(sql, "UR", null);

            // The inner join leaves out users whose rId has no matching Roles row.
            return ds;
        }


        /// <summary>
        /// 系统登录用户插入自动获取编号
        /// </summary>
        /// <param name="u"></param>
        public void DBUsersInsert(CUsers u)
        {

            //SQL语句参数化
            List<SqlParameter> lsp = new List<SqlParameter>();
            // Values bind by column position in the order uName, uPwd, rId; the id is not
            // supplied.
            lsp.Add(new SqlParameter("@uName", SqlDbType.VarChar, 20)); lsp[0].Value = u.CuName1;
            lsp.Add(new SqlParameter("@uPwd", SqlDbType.VarChar, 30)); lsp[1].Value = u.CuPwd1;
            lsp.Add(new SqlParameter("@rId", SqlDbType.Int)); lsp[2].Value = u.CrId1;
            //拼SQL语句
            sql = "insert into Users values(@uName,@uPwd,@rId)";
            //调用SQLhelper，进行增加
            sqlh.NonQuery(sql, lsp, CommandType.Text);
        }

        //更新系统用户
        /// <summary>
        /// 系统登录用户更新
        /// </summary>
        /// <param name="u">用户实体对象</param>
        public void DBUsersUpdate(CUsers u)
        {

            //SQL语句参数化
            List<SqlParameter> lsp = new List<SqlParameter>();
            // All three fields of the row with this uId are overwritten, so unchanged values must
            // be passed back in.
            lsp.Add(new SqlParameter("@uId", SqlDbType.Int)); lsp[0].Value = u.CuId1;
            lsp.Add(new SqlParameter("@uName", SqlDbType.VarChar, 20)); lsp[1].Value = u.CuName1;
            lsp.Add(new SqlParameter("@uPwd", SqlDbType.VarChar, 30)); lsp[2].Value = u.CuPwd1;
            lsp.Add(new SqlParameter("@rId", SqlDbType.Int)); lsp[3].Value = u.CrId1;
            //拼SQL语句
            sql = "update Users set uName=@uName,uPwd=@uPwd,rId=@rId where uId=@uId";
            //调用SQLhelper，进行更新
            sqlh.NonQuery(sql, lsp, CommandType.Text);
        }

        //删除系统用户
        /// <summary>
        /// 系统登录用户删除
        /// </summary>
        /// <param name="uId">用户编号</param>
        public void DBUsersDelete(int uId)
        {

            //SQL语句参数化
            List<SqlParameter> lsp = new List<SqlParameter>();
            lsp.Add(new SqlParameter("@uId", SqlDbType.Int)); lsp[0].Value = uId;
            //拼SQL语句
            sql = "delete from Users where uId=@uId";
            //调用SQLhelper，进行删除
            sqlh.NonQuery(sql, lsp, CommandType.Text);
        }

        //查询所有控件
        /// <summary>
        /// 系统登录用户所有控件
        /// </summary>
        /// <param name="uId">用户编号</param>
        /// <returns>DataSet对象</returns>
        public DataSet DBUserControls(int uId)
        {

            //SQL语句参数化

            List<SqlParameter> lsp = new List<SqlParameter>();
            // Follows user to role to RolesMenu to menusTiao to Controls. A user with no role or
            // menu links gets an empty table.
            lsp.Add(new SqlParameter("@uId", SqlDbType.Int)); lsp[0].Value = uId;
            //拼SQL语句
            sql = "select c.cControlName from Users u inner join Roles r on u.rId=r.rId inner join RolesMenu rm on r.rId=rm.rId inner join menusTiao mt on rm.mId=mt.mId inner join Controls c on mt.mId=c.mId where u.uId=@uId";
            //调用SQLhelper
            //返回DataSet
            ds = sqlh.ExcuteSelect(sql, "URPC", lsp);
            return ds;
        }

        //修改系统登录密码
        /// <summary>
        ///修改系统登录密码
        /// </summary>
        /// <param name="username">登录名</param>
        /// <param name="oldpwd">原密码</param>
        /// <param name="newpwd">新密码</param>
        public void ChangePwd(string username, string oldpwd, string newpwd)
        {
            //SQL语句参数化
            List<SqlParameter> lsp = new List<SqlParameter>();
            lsp.Add(new SqlParameter("@uName", SqlDbType.VarChar,20)); lsp[0].Value = username;
            lsp.Add(new SqlParameter("@uPwd", SqlDbType.VarChar, 30)); lsp[1].Value = oldpwd;
            lsp.Add(new SqlParameter("@newPwd", SqlDbType.VarChar, 30)); lsp[2].Value = newpwd;

            //拼sql语句
            sql = "update Users set uPwd=@newPwd where uName=@uName and uPwd=@uPwd";
            // Changes the password only where both the name and the old password match. A wrong
            // old password makes the update touch no row.
            sqlh.NonQuery(sql, lsp, CommandType.Text);
        }

        //修改系统登录密码前查询原密码
        /// <summary>
        /// 修改系统登录密码OLD－PWD
        /// </summary>
        /// <param name="uName">用户名</param>
        /// <returns>DataSet对象</returns>
        public DataSet JudgePwdOk(string uName)
        {
            //拼SQL语句
            sql = "select uPwd from Users where uName=@uName";
            //SQL语句参数化

            List<SqlParameter> lsp = new List<SqlParameter>();
            // Returns the stored uPwd rows for the name, so the caller can compare them before
            // calling ChangePwd.
            lsp.Add(new SqlParameter("@uName", SqlDbType.VarChar, 20)); lsp[0].Value = uName;
            //调用SQLhelper
            //返回DataSet
            return sqlh.ExcuteSelect(sql, "Users", lsp);
        }
        #endregion
    }
}
