/*
 * Handles user accounts with parameterised SQL through a SqlHelpers instance. It covers login
 * lookup, listing users with role names, insert, update, delete, the control names open to a user,
 * and password change and retrieval. Queries come back as DataSets whose table names are fixed per
 * method. Writes return nothing, so they report neither success nor the number of affected rows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CashRegister.Common;
using System.Data.SqlClient;
using System.Data;

namespace DA
{
    public class DBuserss:IDisposable
    {
       
        string sql;
        SqlHelpers sqlh;

        DataSet ds;

        public DBuserss()
        {
            sqlh = new SqlHelpers();
        }

        public DBuserss(SqlHelpers sh)
        {
            sqlh = sh;
        }


        public void Dispose()
        {
            sqlh.Dispose();
        }




        ////根据ID、用户名及密码验证用户
        public DataSet DBUser(CUsers u)
         {
             List<SqlParameter> paramList = new List<SqlParameter>();
             paramList.Add(new SqlParameter("@uName", SqlDbType.VarChar,20));
             paramList[0].Value = u.CuName1;
             paramList.Add(new SqlParameter("@uPwd", SqlDbType.VarChar,30));
             paramList[1].Value = u.CuPwd1;
             paramList.Add(new SqlParameter("@TokenId", SqlDbType.Int));
             paramList[2].Value =u.TokenId ;
             paramList.Add(new SqlParameter("@MachineId", SqlDbType.Int));
             paramList[3].Value = u.MachineId;
             // A row comes back only when name, password, TokenId and MachineId all match; no
             // match leaves the Users table of the DataSet empty.
             sql = "select * from Users where TokenId=@TokenId and MachineId=@MachineId and uName=@uName and uPwd=@uPwd";
             ds = sqlh.ExcuteSelect(sql,"Users",paramList);
             return ds;
         }

        //查询全部用户
         public DataSet DBAllUsers()
         {
             // The inner join omits users whose rId has no Roles row.
             sql = "select u.uId,u.uName,u.uPwd,r.rName from Users u inner join Roles r on u.rId=r.rId";
             ds = sqlh.ExcuteSelect(sql, "UR", null);
             return ds;
         }

        //添加用户
         public void DBUsersInsert(CUsers u)
         {
             List<SqlParameter> paramList = new List<SqlParameter>();
             paramList.Add(new SqlParameter("@uName", SqlDbType.VarChar, 20));
             paramList[0].Value = u.CuName1;
             paramList.Add(new SqlParameter("@uPwd", SqlDbType.VarChar,30));
             paramList[1].Value = u.CuPwd1;
             paramList.Add(new SqlParameter("@rId", SqlDbType.Int));
             paramList[2].Value = u.CrId1;
             paramList.Add(new SqlParameter("@TokenId", SqlDbType.Int));
             paramList[3].Value = u.TokenId;
             paramList.Add(new SqlParameter("@MachineId", SqlDbType.Int));
             paramList[4].Value = u.MachineId;
             
             // The explicit column list means the parameter order need not follow the table
             // layout.
             sql = "insert into Users(TokenId,MachineId,uName,uPwd,rId) values(@TokenId,@MachineId,@uName,@uPwd,@rId)";
             sqlh.NonQuery(sql, paramList, CommandType.Text);
         }

        //修改
         public void DBUsersUpdate(CUsers u)
         {
             List<SqlParameter> paramList = new List<SqlParameter>();
             paramList.Add(new SqlParameter("@uId", SqlDbType.Int));
             paramList[0].Value = u.CuId1;
             paramList.Add(new SqlParameter("@uName", SqlDbType.VarChar, 20));
             paramList[1].Value = u.CuName1;
             paramList.Add(new SqlParameter("@uPwd", SqlDbType.VarChar, 30));
             paramList[2].Value = u.CuPwd1;
             paramList.Add(new SqlParameter("@rId", SqlDbType.Int));
             paramList[3].Value = u.CrId1;
             // TokenId and MachineId are not changed by this update; they are set only at insert.
             sql = "update Users set uName=@uName,uPwd=@uPwd,rId=@rId where uId=@uId";
             sqlh.NonQuery(sql, paramList, CommandType.Text);
         }

        //删除
         public void DBUsersDelete(int uId)
         {
             List<SqlParameter> paramList = new List<SqlParameter>();
             paramList.Add(new SqlParameter("@uId", SqlDbType.Int));
             paramList[0].Value = uId;
             sql = "delete from Users where uId=@uId";
             sqlh.NonQuery(sql, paramList, CommandType.Text);
         }

        //查询用户可控制的模块
         public DataSet DBUserControls(int uId)
         {
             List<SqlParameter> paramList = new List<SqlParameter>();
             paramList.Add(new SqlParameter("@uId", SqlDbType.Int));
             paramList[0].Value = uId;
             // The joins follow user to role to RolesMenu to menusTiao to Controls. A user with no
             // role or no granted menus yields no rows.
             sql = "select c.cControlName from Users u inner join Roles r on u.rId=r.rId inner join RolesMenu rm on" +
                  " r.rId=rm.rId inner join menusTiao mt on rm.mId=mt.mId inner join Controls c on mt.mId=c.mId" +
                 " where u.uId=@uId";
             ds = sqlh.ExcuteSelect(sql, "URPC", paramList);
             return ds;
         }

        //修改密码
         public void ChangePwd(string username,string oldpwd,string newpwd)
         {
             List<SqlParameter> paramList = new List<SqlParameter>();
             paramList.Add(new SqlParameter("@uName", SqlDbType.VarChar,20));
             paramList[0].Value = username;
             paramList.Add(new SqlParameter("@uPwd", SqlDbType.VarChar,30));
             paramList[1].Value = oldpwd;
             paramList.Add(new SqlParameter("@newPwd", SqlDbType.VarChar,30));
             paramList[2].Value = newpwd;
             // The new password is written only when the old one matches for that name. A wrong
             // old password updates no row and raises no error.
             sql = "update Users set uPwd=@newPwd where uName=@uName and uPwd=@uPwd";
             sqlh.NonQuery(sql, paramList, CommandType.Text);
         }

        //判断密码是否正确
         public DataSet JudgePwdOk(string uName)
         {
             // Returns the stored password for the name, so the comparison happens in the caller.
             // An unknown name gives an empty table.
             sql = "select uPwd from Users where uName=@uName";
             List<SqlParameter> paramlist = new List<SqlParameter>();
             paramlist.Add(new SqlParameter("@uName", SqlDbType.VarChar, 20));
             paramlist[0].Value = uName;
             return sqlh.ExcuteSelect(sql, "Users", paramlist);
         }

    
    }
}
