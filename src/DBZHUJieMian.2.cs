/*
 * Loads every row of the RoomType table into CRoomType objects through a SqlHelpers instance,
 * either created here or passed in. Dispose disposes that helper in both cases.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Data;
using Common;
namespace DA
{
    public class DBZhuJieMian : IDisposable
    {
        string sql;
        SqlHelpers sqlh;
        SqlDataReader dr;
        public DBZhuJieMian()
        {
            sqlh = new SqlHelpers();
        }

        public DBZhuJieMian(SqlHelpers sh)
        {
            sqlh = sh;
        }

        public void Dispose()
        {
            sqlh.Dispose();
        }
        public List<CRoomType> DBQueryZhuJieMian()
        {
            List<CRoomType> list1 = new List<CRoomType>();
            sql = "select * from RoomType";
            // Each rt-prefixed column maps to the matching Crt property. The reader is closed
            // after the loop, and an empty table gives an empty list.
            dr = sqlh.RQuery(sql, null, CommandType.Text);
            while(dr.Read())
            {
                CRoomType cRoomType1 = new CRoomType();
                cRoomType1.CrtId1 = Convert.ToInt32(dr["rtId"]);
                cRoomType1.CrtName1 = dr["rtName"].ToString();
                cRoomType1.CrtLeastCost1 = Convert.ToDecimal(dr["rtLeastCost"]);
                cRoomType1.CrtMostNumber1 = Convert.ToInt32(dr["rtMostNumber"]);
                cRoomType1.CrtAmount1 = Convert.ToInt32(dr["rtAmount"]);
                list1.Add(cRoomType1);
            }
            dr.Close();
            return list1;
        } 
    }
}
