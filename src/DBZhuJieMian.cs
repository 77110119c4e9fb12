/*
 * Loads every RoomType row into CRoomType objects, reading rtId, rtName, rtLeastCost, rtMostNumber
 * and rtAmount through a SqlHelpers instance that Dispose releases.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CashRegister.Common;

namespace DA
{
    public class DBZhuJieMian:IDisposable
    {
        
        string sql;
        SqlHelpers sqlh;

        System.Data.SqlClient.SqlDataReader dr;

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

        //查询客房的类型和数量
        public List<CRoomType> DBQueryZhuJieMian()
        {
            List<CRoomType> RTS = new List<CRoomType>();
            sql="select * from RoomType";
            // Uses the same mapping as DBRoomsType.DBRoomsTypeQuery. A NULL in a numeric column
            // makes Convert throw, and the reader stays open until the loop ends.
            dr = sqlh.RQuery(sql, null, System.Data.CommandType.Text);
            while (dr.Read())
            {
                CRoomType CRT = new CRoomType();
                CRT.CrtId1 = Convert.ToInt32(dr["rtId"]);
                CRT.CrtName1 = dr["rtName"].ToString();
                CRT.CrtLeastCost1 = Convert.ToDecimal(dr["rtLeastCost"]);
                CRT.CrtMostNumber1 = Convert.ToInt32(dr["rtMostNumber"]);
                CRT.CrtAmount1 = Convert.ToInt32(dr["rtAmount"]);
                RTS.Add(CRT);
            }
            dr.Close();
            return RTS;
            
        }
    }
}
