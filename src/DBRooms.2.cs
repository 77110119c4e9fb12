/*
 * Lists rooms by type and state, counts rooms per state, changes a room's state and booking data,
 * adds, edits and deletes rooms, and fetches bill details and occupied rooms by room name, all on
 * the Rooms table. Each method builds SQL text with SqlParameter values and passes it to one
 * SqlHelpers instance, reading rows through the shared dr field or receiving a DataSet kept in ds.
 * Two lookups run stored procedures and read their answer from an output parameter. Room states
 * are stored as the Chinese text literals written in the queries; state changes locate a room by
 * rName, while edits and deletes use rId.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using Common;
using System.Data;

namespace DA
{
   public class DBRooms : IDisposable
    {
        private string sql;
        private SqlHelpers sqlh;
        private SqlDataReader dr;
        /// <summary>
        /// Holds the last DataSet returned by DBRoomsGetKaiDangMingXi or DBRoomsSY; callers receive
        /// that same object.
        /// </summary>
        DataSet ds;

        public DBRooms()
        {
            sqlh = new SqlHelpers();
        }


        public DBRooms(SqlHelpers sh)
        {
            sqlh = sh;
        }



        /// <summary>
        /// The helper is disposed even when it was handed in through the second constructor.
        /// </summary>
        public void Dispose()
        {
            sqlh.Dispose();
        }


        //查询操作
        public List<CRooms> DBQueryRooms(int rtid,int rtstate)
        {
           List<CRooms> linrq = new List<CRooms>();
           List<SqlParameter> sls = new List<SqlParameter>();
           sls.Add(new SqlParameter("@rtid", SqlDbType.Int));
           sls[0].Value = rtid;
            ///判断查询方式（0为空闲，1为占用，2为预定，3为脏台，4为停用，5为通过类型查询）
           if (rtstate == 0)
           {
               // Codes 0 to 4 each select one state and 5 drops the state filter; for any other
               // code no branch runs, so sql keeps the text left by this instance's previous call,
               // or null on a new instance.
               sql = "select * from Rooms where rtId=@rtId and rtState='空闲'";
           }
           if (rtstate == 1)
           {
               sql = "select * from Rooms where rtId=@rtId and rtState='占用'";
           }
           if (rtstate == 2)
           {
               sql = "select * from Rooms where rtId=@rtId and rtState='预定'";
           }
           if (rtstate == 3)
           {
               sql = "select * from Rooms where rtId=@rtId and rtState='脏台'";
           }
           if (rtstate == 4)
           {
               sql = "select * from Rooms where rtId=@rtId and rtState='停用'";
           }
           if (rtstate == 5)
           {
               sql = "select * from Rooms where rtId=@rtId";
           }
           dr = sqlh.RQuery(sql, sls, CommandType.Text);
           while (dr.Read())
           {
               CRooms r = new CRooms();
               r.CrId1 = Convert.ToInt32(dr["rId"]);
               r.CrName1 = dr["rName"].ToString();
               r.CrtId1 = Convert.ToInt32(dr["rtId"]);
               r.CrtState1 = dr["rtState"].ToString();
               // obId and rtRemark become empty strings when NULL, since DBNull converts to an
               // empty string, while the nullable columns below stay null.
               r.CobId1 = dr["obId"].ToString();
               r.CtrDate1 = dr["rtDate"] is DBNull ? null : (DateTime?)dr["rtDate"]; 
               // These casts unbox directly, so rtNumber and eid must be stored as int and rtDate
               // as datetime; any other column type throws InvalidCastException.
               r.CtrNumber1 = dr["rtNumber"] is DBNull ? (int?)null : (int?)dr["rtNumber"];
               r.Ceid1 = dr["eid"] is DBNull ? (int?)null : (int?)dr["eid"];
               r.CtrRemark1 = dr["rtRemark"].ToString();
               linrq.Add(r);

            }
           dr.Close();
           return linrq;
        }

        //查询间数
        public int DBQueryNumRooms(int rtState)
        {
            // Here code 0 counts every room, unlike DBQueryRooms where 0 means the idle state, so
            // DBQueryNumRooms(0) counts idle, occupied and disabled rooms alike; codes outside 0
            // to 4 leave sql as the previous call set it.
            if (rtState == 0)
            {
                sql = "select count(*) from Rooms";
            }
            if (rtState == 1)
            {
                sql = "select count(*) from Rooms where rtState='占用'";
            }
            if (rtState == 2)
            {
                sql = "select count(*) from Rooms where rtState='预定'";
            }
            if (rtState == 3)
            {
                sql = "select count(*) from Rooms where rtState='脏台'";
            }
            if (rtState == 4)
            {
                sql = "select count(*) from Rooms where rtState='停用'";
            }
            return sqlh.ExcuteInsert(sql, null);
        }


        //退房更改信息
        public void DBUpdateRooms(string rtState, string rtName)
        {
            List<SqlParameter> sls = new List<SqlParameter>();
            sls.Add(new SqlParameter("@rtState", SqlDbType.VarChar, 10));
            sls[0].Value = rtState;
            sls.Add(new SqlParameter("@rtName", SqlDbType.VarChar, 10));
            sls[1].Value = rtName;
            // rName is matched against the @rtName parameter, so every room row with that name
            // takes the new state; no other column changes.
            sql = "update Rooms set rtState=@rtState where rName=@rtName";
            sqlh.ExcuteInsertUpdateDelete(sql, sls);
        }


        //预定入住更改
        public void DBRoomsUpdateSY(CRooms cr)
        {
            List<SqlParameter> sls = new List<SqlParameter>();
            sls.Add(new SqlParameter("@rtState", SqlDbType.VarChar, 10));
            sls[0].Value = cr.CrtState1;
            sls.Add(new SqlParameter("@obobId", SqlDbType.VarChar, 20));
            sls[1].Value = cr.CobId1;
            sls.Add(new SqlParameter("@rtRemark", SqlDbType.VarChar, 50));
            sls[2].Value = cr.CtrRemark1;
            sls.Add(new SqlParameter("@rtName", SqlDbType.VarChar, 10));
            sls[3].Value = cr.CrName1;
            // When date, number and employee are all null, the statement writes NULL literals
            // directly and only four parameters are bound; otherwise all three are bound and any
            // single null among them is sent as DBNull.Value.
            if (cr.CtrDate1==null&&cr.CtrNumber1==null&&cr.Ceid1==null)
            {
                sql = "update Rooms set rtState=@rtState,obId=@obobId,rtDate=null,rtNumber=null,eId=null,rtRemark=@rtRemark where rName=@rtName";
            }
            else
            {
                sls.Add(new SqlParameter("@rtDate", SqlDbType.DateTime));
                // Indexes 4 to 6 rely on these Adds following the four above; for example, a room
                // with a date and an employee but no number sends rtNumber as NULL.
                sls[4].Value = (object)cr.CtrDate1 ?? DBNull.Value;
                sls.Add(new SqlParameter("@rtNumber", SqlDbType.Int));
                sls[5].Value = (object)cr.CtrNumber1 ?? DBNull.Value;
                sls.Add(new SqlParameter("@eId", SqlDbType.Int));
                sls[6].Value = (object)cr.Ceid1 ?? DBNull.Value;
                sql = "update Rooms set rtState=@rtState,obId=@obobId,rtDate=@rtDate,rtNumber=@rtNumber,eId=@eId,rtRemark=@rtRemark where rName=@rtName";
            }
            sqlh.NonQuery(sql, sls, CommandType.Text);
        }


        //退台查询返回的钱
        public string DBRoomsFanHuiMoney(string obzdid)
        {
            List<SqlParameter> sls = new List<SqlParameter>();
            sls.Add(new SqlParameter("@zdId", SqlDbType.VarChar, 20));
            sls[0].Value = obzdid;
            sls.Add(new SqlParameter("@sMoney", SqlDbType.VarChar, 10));
            // The amount comes back through this varchar(10) output parameter and is read from sls
            // after NonQuery returns; a NULL output arrives as DBNull and gives an empty string.
            sls[1].Direction = ParameterDirection.Output;
            sql = "pro_getZDMoney";
            sqlh.NonQuery(sql, sls, CommandType.StoredProcedure);
            return sls[1].Value.ToString();
        }


        //查询开台时间
        public string DBRoomsKaiDangTime(string tName)
        {
            List<SqlParameter> sls = new List<SqlParameter>();
            sls.Add(new SqlParameter("@rtName", SqlDbType.VarChar, 10));
            sls[0].Value = tName;
            sls.Add(new SqlParameter("@comeTime",SqlDbType.DateTime));
            // The come time arrives as a DateTime output and is turned into text with
            // DateTime.ToString, so the returned format follows the current culture; a NULL output
            // gives an empty string.
            sls[1].Direction = ParameterDirection.Output;
            sql = "pro_getComeTimes";
            sqlh.NonQuery(sql,sls,CommandType.StoredProcedure);
            return sls[1].Value.ToString();
        }


        //查询开台明细
        public DataSet DBRoomsGetKaiDangMingXi(string rtName)
        {
            List<SqlParameter> sls = new List<SqlParameter>();
            sls.Add(new SqlParameter("@rtName", SqlDbType.VarChar, 10));
            sls[0].Value = rtName;
            // Inner joins keep only consumption lines whose bill is currently on a room with this
            // rName and whose room has an employee in eId, so a room with eId NULL yields an empty
            // table.
            sql = "select m.msId,m.msName,m.msPrice,b.msAmount,b.msMoney,b.msTime,e.eName,b.msRemark from Menus m inner join BillConsume b on m.msId=b.msId inner join Rooms r on b.obId=r.obId inner join Employees e on e.eId=r.eId where r.rName=@rtName";
            // The result table is named mote inside the returned DataSet.
            ds = sqlh.ExcuteSelect(sql, "mote", sls);
            return ds;
        }

        //查询已占用房间
        public List<CRooms> DBRoomsZY()
        {
            List<CRooms> linrmg = new List<CRooms>();
            // Only five columns are read, so rId, rtId, rtState and eid keep the defaults of a new
            // CRooms.
            sql = "select rName,rtNumber,rtDate,obId,rtRemark from Rooms where rtState='占用'";
            dr = sqlh.RQuery(sql, null, CommandType.Text);
            while (dr.Read())
            {
                CRooms rmg = new CRooms();
                rmg.CrName1 = dr["rName"].ToString();
                rmg.CtrNumber1 = dr["rtNumber"] is DBNull ? (int?)null : (int?)dr["rtNumber"];
                rmg.CtrDate1 = dr["rtDate"] is DBNull ? (DateTime?)null : (DateTime?)dr["rtDate"];
                rmg.CobId1 = dr["obId"].ToString();
                rmg.CtrRemark1 = dr["rtRemark"].ToString();
                linrmg.Add(rmg);
            }
            dr.Close();
            return linrmg;
        }


        //查询已占用房间模糊查询
        public List<CRooms> DBRoomsMH(string rName)
        {
            List<CRooms> linrmg = new List<CRooms>();
            List<SqlParameter> sls = new List<SqlParameter>();
            sls.Add(new SqlParameter("@rName", SqlDbType.VarChar, 10));
            sls[0].Value = rName;
            // The name is matched as a prefix: 'A1' finds A1 and A12, an empty string lists every
            // occupied room, and % or _ inside the input act as wildcards too.
            sql="select rName,rtNumber,rtDate,obId,rtRemark from Rooms where rtState='占用' and rName like @rName+'%'";
            dr = sqlh.RQuery(sql,sls,CommandType.Text);
            while (dr.Read())
            {
                CRooms rmg = new CRooms();
                rmg.CrName1 = dr["rName"].ToString();
                rmg.CtrNumber1 = dr["rtNumber"] is DBNull ? (int?)null : (int?)dr["rtNumber"];
                rmg.CtrDate1 = dr["rtDate"] is DBNull ? (DateTime?)null : (DateTime?)dr["rtDate"];
                rmg.CobId1 = dr["obId"].ToString();
                rmg.CtrRemark1 = dr["rtRemark"].ToString();
                linrmg.Add(rmg);
            }
            dr.Close();
            return linrmg;
        }




        //查询事业聊表
        public DataSet DBRoomsSY()
        {
            // Each room is joined to its RoomType so the type name appears beside the state; rooms
            // whose rtId has no RoomType row are left out.
            sql = "select r.rId,r.rName,rt.rtName,r.rtState from Rooms r inner join RoomType rt on r.rtId=rt.rtId";
            // The result table is named "TRT".
            ds = sqlh.ExcuteSelect(sql, "TRT", null);
            return ds;
        }


        //插入方法
        public void DBRoomsInsert(CRooms r)
        {
            List<SqlParameter> sls = new List<SqlParameter>();
            sls.Add(new SqlParameter("@rName", SqlDbType.VarChar, 10));
            sls[0].Value = r.CrName1;
            sls.Add(new SqlParameter("@tTypeId", SqlDbType.Int));
            sls[1].Value = r.CrtId1;
            // New rooms always start in the idle state with the remaining five columns NULL; with
            // no column list the values must follow the table's column order, with the type id in
            // the rtId position.
            sql = "insert into Rooms values(@rName,@tTypeId,'空闲',null,null,null,null,null)";
            sqlh.ExcuteInsertUpdateDelete(sql, sls);
        }


        //修改方法
        public void DBRoomsUpdate(CRooms r)
        {
            List<SqlParameter> sls = new List<SqlParameter>();
            sls.Add(new SqlParameter("@rId", SqlDbType.Int));
            sls[0].Value = r.CrId1;
            sls.Add(new SqlParameter("@rName", SqlDbType.VarChar,10));
            sls[1].Value = r.CrName1;
            sls.Add(new SqlParameter("@rtId", SqlDbType.Int));
            sls[2].Value = r.CrtId1;
            // Only name and type change; state, bill and booking columns keep their values.
            sql = "update Rooms set rName=@rName,rtId=@rtId where rId=@rId";
            sqlh.ExcuteInsertUpdateDelete(sql, sls);
        }


        //删除
        public void DBRoomsDelete(int rId)
        {
            List<SqlParameter> sls=new List<SqlParameter>();
            sls.Add(new SqlParameter("@rId",SqlDbType.Int));
            sls[0].Value=rId;
            sql="delete from Rooms where rId=@rId";
            sqlh.ExcuteInsertUpdateDelete(sql,sls);
        }


        //查询房间号
        public List<CRooms> DBRoomsName()
        {
            List<CRooms> linr = new List<CRooms>();
            // Only rName is filled in each returned CRooms.
            sql = "select rName from Rooms";
            dr = sqlh.RQuery(sql, null, CommandType.Text);
            while (dr.Read())
            {
                CRooms r = new CRooms();
                r.CrName1 = dr["rName"].ToString();
                linr.Add(r);
            }
            dr.Close();
            return linr;
        }

        /// <summary>
        /// Returns the obId of the room with this name, or an empty string when no room matches or
        /// its obId is NULL; if several rooms share the name, the first row read wins.
        /// </summary>
        public string DBRoomsTNameFHID(string rName)
        {
            string typeid = "";
             List<SqlParameter> sls = new List<SqlParameter>();
            sls.Add(new SqlParameter("@rName", SqlDbType.VarChar, 10));
            sls[0].Value = rName;
            sql = "select obId from Rooms where rName=@rName";
            dr = sqlh.RQuery(sql, sls, CommandType.Text);
            if (dr.Read())
            {
                 typeid = dr["obId"].ToString();
            }
            dr.Close();
            return typeid;
        }
    }
}
