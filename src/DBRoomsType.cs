/*
 * Reads and writes the RoomType table through one SqlHelpers instance. The list query turns every
 * row into a CRoomType object. The insert, update and delete calls bind typed parameters and pass
 * the command text to the helper. The amount method moves rtAmount up or down by one. Every call
 * on an instance reuses the sql and dr fields, and Dispose releases the helper whichever
 * constructor supplied it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CashRegister.Common;
using System.Data.SqlClient;
using System.Data;

namespace DA
{
    public class DBRoomsType:IDisposable
    {
        
        /// <summary>
        /// Holds the command text of the most recent call; each method overwrites it before running
        /// a command.
        /// </summary>
        string sql;
        SqlHelpers sqlh;

        SqlDataReader dr;

        public DBRoomsType()
        {
            sqlh = new SqlHelpers();
        }

        /// <summary>
        /// Uses a helper supplied by the caller; Dispose on this object still disposes that helper.
        /// </summary>
        public DBRoomsType(SqlHelpers sh)
        {
            sqlh = sh;
        }


        public void Dispose()
        {
            sqlh.Dispose();
        }
        /// <summary>
        /// 查询所有客房类型信息
        /// </summary>
        public List<CRoomType> DBRoomsTypeQuery()
        {
            List<CRoomType> crts = new List<CRoomType>();
            sql = "select * from Roomtype";
            // A null parameter list is passed because the text has no placeholders. The reader is
            // closed only after the loop has read every row.
            dr = sqlh.RQuery(sql, null, CommandType.Text);
            while (dr.Read())
            {
                CRoomType crt = new CRoomType();
                // Convert throws on a database NULL in any of the numeric columns, while ToString
                // on a NULL rtName gives an empty string.
                crt.CrtId1 = Convert.ToInt32(dr["rtId"]);
                crt.CrtName1 = dr["rtName"].ToString();
                crt.CrtLeastCost1 = Convert.ToDecimal(dr["rtLeastCost"]);
                crt.CrtMostNumber1 = Convert.ToInt32(dr["rtMostNumber"]);
                crt.CrtAmount1 = Convert.ToInt32(dr["rtAmount"]);
                crts.Add(crt);
            }
            dr.Close();
            return crts;
        }
        /// <summary>
        /// 根据客房类型查询客房类型ID
        /// </summary>
        /// <param name="rtName">客房类型</param>
        /// <returns>客房类型ID</returns>
        public int DBRoomsTypeQueryRooms(string rtName)
        {
            List<SqlParameter> paramList = new List<SqlParameter>();
            paramList.Add(new SqlParameter("@rtName", SqlDbType.VarChar,20));
            paramList[0].Value = rtName;

            sql = "select rtId from RoomType where rtName=@rtName";
            // The select asks for the rtId whose rtName matches, and the int returned is whatever
            // SqlHelpers.ExcuteInsert yields for that command. DBRoomsTypeQueryID below runs the
            // same text.
            return sqlh.ExcuteInsert(sql, paramList);
            
        }
        /// <summary>
        /// 添加客房类型信息
        /// </summary>
        /// <param name="rt">客房类型实体</param>
        public void DBRoomsTypInsert(CRoomType rt)
        {
            List<SqlParameter> paramList = new List<SqlParameter>();
            paramList.Add(new SqlParameter("@rtName", SqlDbType.VarChar, 50));
            paramList[0].Value = rt.CrtName1;
            paramList.Add(new SqlParameter("@rtLeastCost", SqlDbType.Decimal));
            paramList[1].Value = rt.CrtLeastCost1;
            paramList.Add(new SqlParameter("@rtMostNumber", SqlDbType.Int));
            paramList[2].Value = rt.CrtMostNumber1;
            paramList.Add(new SqlParameter("@rtAmount", SqlDbType.Int));
            paramList[3].Value = rt.CrtAmount1;

            // With no column list, the four values are matched to RoomType's columns by position,
            // so their order here must follow the table's column order.
            sql = "insert into RoomType values(@rtName,@rtLeastCost,@rtMostNumber,@rtAmount)";
            sqlh.ExcuteInsertUpdateDelete(sql, paramList);
        }
        /// <summary>
        /// 修改客房类型信息
        /// </summary>
        /// <param name="rt">客房类型实体</param>
        public void DBRoomsTypeUPdate(CRoomType rt)
        {
            List<SqlParameter> paramList = new List<SqlParameter>();
            paramList.Add(new SqlParameter("@rtId", SqlDbType.Int));
            paramList[0].Value = rt.CrtId1;
            paramList.Add(new SqlParameter("@rtName", SqlDbType.VarChar, 50));
            paramList[1].Value = rt.CrtName1;
            paramList.Add(new SqlParameter("@rtLeastCost", SqlDbType.Decimal));
            paramList[2].Value = rt.CrtLeastCost1;
            paramList.Add(new SqlParameter("@rtMostNumber", SqlDbType.Int));
            paramList[3].Value = rt.CrtMostNumber1;

            // rtAmount is left out of this update; the count changes only through
            // DBRoomsTypeUpdateAmount, one step at a time.
            sql = "update RoomType set rtName=@rtName,rtLeastCost=@rtLeastCost,rtMostNumber=@rtMostNumber where rtId=@rtId";
            sqlh.ExcuteInsertUpdateDelete(sql, paramList);


        }
        /// <summary>
        /// 删除客房类型信息
        /// </summary>
        /// <param name="rtId">客房类型ID</param>
        public void DBRoomsTypeDelete(int rtId)
        {
            List<SqlParameter> paramList = new List<SqlParameter>();
            paramList.Add(new SqlParameter("@rtId", SqlDbType.Int));
            paramList[0].Value = rtId;

            sql = "delete from RoomType where rtId=@rtId";
            sqlh.ExcuteInsertUpdateDelete(sql, paramList);
        }
        /// <summary>
        /// 修改客房数量
        /// </summary>
        /// <param name="rtId">客房类型ID</param>
        /// <param name="type">1减少0增加</param>
        public void DBRoomsTypeUpdateAmount(int rtId, int type)
        {
            List<SqlParameter> paramList = new List<SqlParameter>();
            paramList.Add(new SqlParameter("@rtId", SqlDbType.Int));
            paramList[0].Value = rtId;

            
            // type 0 adds one and type 1 subtracts one, so a stored rtAmount of 5 becomes 6 or 4.
            // The change is made in SQL on the current column value, so no prior read is needed.
            if (type == 0)
            {
                sql = "update RoomType set rtAmount=rtAmount+1 where rtId=@rtId";
            }
            if (type == 1)
            {
                sql = "update RoomType set rtAmount=rtAmount-1 where rtId=@rtId";
            }

            sqlh.ExcuteInsertUpdateDelete(sql, paramList);
        }
        /// <summary>
        /// 根据客房类型查询客房ID
        /// </summary>
        /// <param name="rtName">客房类型</param>
        /// <returns>客房类型ID</returns>
        public int DBRoomsTypeQueryID(string rtName)
        {
            List<SqlParameter> paramList = new List<SqlParameter>();
            paramList.Add(new SqlParameter("@rtName", SqlDbType.VarChar, 20));
            paramList[0].Value = rtName;

            sql = "select rtId from RoomType where rtName=@rtName";
            // Same query text and helper call as DBRoomsTypeQueryRooms.
            return sqlh.ExcuteInsert(sql, paramList);
        }
    }
}
