/*
 * Data access for RoomType rows: list all types, look up an rtId by name, add, edit, delete, and
 * move a type's rtAmount up or down by one. Each method builds its statement in the shared sql
 * field and runs it through the SqlHelpers the object created or was given, which Dispose disposes
 * either way. rtAmount is set at insert and afterwards changes only through
 * DBRoomsTypeUpdateAmount, since the edit statement leaves it alone.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using Common;

namespace DA
{
    public class DBRoomsType : IDisposable
    {
        private string sql;
        private SqlHelpers sqlh;
        private SqlDataReader dr;

        /// <summary>
        /// 实例化SqlHelpers类
        /// </summary>
        public DBRoomsType()
        {
            sqlh = new SqlHelpers();
        }

        /// <summary>
        /// 用不同的连接字符串实例化SqlHelpers类
        /// </summary>
        public DBRoomsType(SqlHelpers sh)
        {
            sqlh = sh;
        }

        /// <summary>
        /// 释放资源
        /// </summary>
        public void Dispose()
        {
            sqlh.Dispose();
        }

        /// <summary>
        /// 包房类型查询
        /// </summary>
        public List<CRoomType> DBRoomsTypeQuery()
        {
            List<CRoomType> roompelist = new List<CRoomType>();
            sql = "select * from Roomtype";
            dr = sqlh.RQuery(sql, null, CommandType.Text);

            while (dr.Read())
            {
                CRoomType roomtype = new CRoomType();
                roomtype.CrtId1=Convert.ToInt32(dr["rtId"]);
                roomtype.CrtName1=dr["rtName"].ToString();
                // Convert throws if rtLeastCost, rtMostNumber or rtAmount is NULL in any row.
                roomtype.CrtLeastCost1=Convert.ToDecimal(dr["rtLeastCost"]);
                roomtype.CrtMostNumber1=Convert.ToInt32(dr["rtMostNumber"]);
                roomtype.CrtAmount1=Convert.ToInt32(dr["rtAmount"]);
                roompelist.Add(roomtype);
            }
            dr.Close();

            return roompelist;

        }

        //*************************包房类型查询
        public int DBRoomsTypeQueryRooms(string rtName)
        {
            List<SqlParameter> parameter = new List<SqlParameter>();
            parameter.Add(new SqlParameter("@rtName", SqlDbType.VarChar, 20));
            parameter[0].Value = rtName;
            sql = "select rtId from RoomType where rtName=@rtName";
            // The select is passed to ExcuteInsert, so the int returned is whatever that helper
            // yields for this statement; DBRoomsTypeQueryID makes the same call.
            return sqlh.ExcuteInsert(sql, parameter);
        }

        //*****************包房类型添加
        public void DBRoomsTypInsert(CRoomType rt)
        {
            List<SqlParameter> parameter = new List<SqlParameter>();
            parameter.Add(new SqlParameter("@rtName", SqlDbType.VarChar, 50));
            parameter[0].Value = rt.CrtName1;
            parameter.Add(new SqlParameter("@rtLeastCost", SqlDbType.Decimal));
            parameter[1].Value = rt.CrtLeastCost1;
            parameter.Add(new SqlParameter("@rtMostNumber", SqlDbType.Int));
            parameter[2].Value = rt.CrtMostNumber1;
            parameter.Add(new SqlParameter("@rtAmount", SqlDbType.Int));
            parameter[3].Value = rt.CrtAmount1;
            // No column list, so the four values must follow RoomType's column order, with rtId
            // not among them.
            sql = "insert into RoomType values(@rtName,@rtLeastCost,@rtMostNumber,@rtAmount)";
            sqlh.ExcuteInsertUpdateDelete(sql, parameter);
        }

        //***********************包房类型修改

        public void DBRoomsTypeUPdate(CRoomType rt)
        {
            List<SqlParameter> parameter = new List<SqlParameter>();
            parameter.Add(new SqlParameter("@rtId", SqlDbType.Int));
            parameter[0].Value = rt.CrtId1;
            parameter.Add(new SqlParameter("@rtName", SqlDbType.VarChar, 50));
            parameter[1].Value = rt.CrtName1;
            parameter.Add(new SqlParameter("@rtLeastCost", SqlDbType.Decimal));
            parameter[2].Value = rt.CrtLeastCost1;
            parameter.Add(new SqlParameter("@rtMostNumber", SqlDbType.Int));
            parameter[3].Value = rt.CrtMostNumber1;
            // rtAmount is not in the set list, so editing a type keeps its current count.
            sql = "update RoomType set rtName=@rtName,rtLeastCost=@rtLeastCost,rtMostNumber=@rtMostNumber where rtId=@rtId";
            sqlh.ExcuteInsertUpdateDelete(sql, parameter);
        }

        //**************************包房类型删除
        public void DBRoomsTypeDelete(int rtId)
        {
            List<SqlParameter> parameter = new List<SqlParameter>();
            parameter.Add(new SqlParameter("@rtId", SqlDbType.Int));
            parameter[0].Value = rtId;
            sql = "delete from RoomType where rtId=@rtId";
            sqlh.ExcuteInsertUpdateDelete(sql, parameter);
        }

        //************************更新rtAmount
        public void DBRoomsTypeUpdateAmount(int rtId, int type)
        {
            List<SqlParameter> parameter = new List<SqlParameter>();
            parameter.Add(new SqlParameter("@rtId", SqlDbType.Int));
            parameter[0].Value = rtId;
            // Type 0 adds one and type 1 subtracts one, with no floor at zero in this code. Any
            // other value leaves sql holding this instance's previous statement, which then runs
            // with only @rtId bound; on a new instance sql is still null.
            if (type == 0)
            {

                sql = "update RoomType set rtAmount=rtAmount+1 where rtId=@rtId";
            }
            if (type == 1)
            {
                sql = "update RoomType set rtAmount=rtAmount-1 where rtId=@rtId";
            }
            sqlh.ExcuteInsertUpdateDelete(sql, parameter);
        }

        /// <summary>
        /// Same statement and helper call as DBRoomsTypeQueryRooms.
        /// </summary>
        public int DBRoomsTypeQueryID(string rtName)
        {
            List<SqlParameter> parameter = new List<SqlParameter>();
            parameter.Add(new SqlParameter("@rtName", SqlDbType.VarChar, 20));
            parameter[0].Value = rtName;
            sql = "select rtId from RoomType where rtName=@rtName";
            return sqlh.ExcuteInsert(sql, parameter);
        }
    }
}
