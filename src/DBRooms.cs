/*
 * Reads and writes the Rooms table for the register: it lists rooms by type and state, counts them
 * by state, sets a table's state and opening data, adds, renames and deletes rooms, and fetches
 * bill totals, opening times and consumed items through joins and stored procedures. Each method
 * puts its SQL text or procedure name into the shared sql field and passes it with a parameter
 * list to the SqlHelpers instance. Reader-based methods keep the open reader in dr and close it
 * before returning. Because sql, dr and ds are instance fields reused by every call, one DBRooms
 * object should run one query at a time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CashRegister.Common;
using System.Data;
using System.Data.SqlClient;

namespace DA
{
    public class DBRooms:IDisposable
    {
        #region 全局变量
        /// <summary>
        /// Holds the statement or procedure name of the current call; each method assigns it before
        /// handing it to sqlh.
        /// </summary>
        private string sql;
        private SqlHelpers sqlh;
        /// <summary>
        /// Open only between a method's RQuery call and its Close; each reader method closes it
        /// before returning its list or value.
        /// </summary>
        private SqlDataReader dr;
        private DataSet ds;
        #endregion
        #region 构造函数
        public DBRooms()
        {
            sqlh = new SqlHelpers();
        }
        /// <summary>
        /// Uses the given helper instead of creating one; Dispose below disposes this helper too,
        /// which ends it for every other holder of the same instance.
        /// </summary>
        public DBRooms(SqlHelpers sh)
        {
            sqlh = sh;
        }
        #endregion
        #region IDisposable 成员
        //关闭数据库链接
        public void Dispose()
        {
            sqlh.Dispose();
        }
        #endregion
        #region 按类型和状态查询包房信息
        /// <summary>
        /// Maps rtstate to a state filter: 0 '空闲', 1 '占用', 2 '预定', 3 '脏台', 4 '停用', 5 no state
        /// filter; rtid always restricts to one room type. For example rtid 2 with rtstate 1 lists
        /// the '占用' rooms of type 2. This numbering differs from DBQueryNumRooms, where 0 means all
        /// rooms.
        /// </summary>
        public List<CRooms> DBQueryRooms( int rtid, int rtstate)
        {
            List<CRooms> list = new List<CRooms>();
            List<SqlParameter> lp = new List<SqlParameter>();
            lp.Add(new SqlParameter("@rtid", SqlDbType.Int));
            lp[0].Value = rtid;
            if (rtstate == 0)
            {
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
            dr = sqlh.RQuery(sql, lp, CommandType.Text);
            while (dr.Read())
            {
                CRooms r = new CRooms();
                r.CrId1 = Convert.ToInt32(dr["rId"]);
                r.CrName1 = dr["rName"].ToString();
                r.CrtId1 = Convert.ToInt32(dr["rtId"]);
                r.CrtState1 = dr["rtState"].ToString();
                r.CobId1 = dr["obId"].ToString();
                // Nullable columns are tested for DBNull before the cast, because casting DBNull
                // to DateTime? or int? throws; text columns use ToString, which turns DBNull into
                // an empty string.
                r.CtrDate1 = (dr["rtDate"] is DBNull )?null:(DateTime?)dr["rtDate"];
                r.CtrNumber1 = (dr["rtNumber"] is DBNull)? null: (int?)dr["rtNumber"];
                r.Ceid1 = (dr["eid"] is DBNull) ? null : (int?)dr["eid"];
                r.CtrRemark1 = dr["rtRemark"].ToString();
                list.Add(r);
            }
            dr.Close();
            return list;
        }
        # endregion
        #region 查询包房状态
        //根据参数查询全部，占用，预定，脏台，停用包间的数量
        public int DBQueryNumRooms(int rtState)
        {
            // Codes here are 0 all rooms, 1 '占用', 2 '预定', 3 '脏台', 4 '停用'; no code counts '空闲'
            // rooms directly.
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
            // The count query goes through ExcuteInsert with no parameters, and its int result is
            // returned as the room count.
            return sqlh.ExcuteInsert(sql, null);
        }
        #endregion
        // 修改包房状态
        public void DBUpdateRooms(string rtState,string rtName)
        {
            // Matches by room name rather than by id, so every row with that name gets the new
            // state; the state text must fit VarChar(10).
            List<SqlParameter> lp = new List<SqlParameter>();
            lp.Add(new SqlParameter("@rtState", SqlDbType.VarChar, 10));
            lp[0].Value = rtState;
            lp.Add(new SqlParameter("@rtName", SqlDbType.VarChar, 10));
            lp[1].Value = rtName;
            sql = "update Rooms set rtState=@rtState where rName=@rtName";
            sqlh.ExcuteInsertUpdateDelete(sql, lp);
        }
        //修改台位开单信息
        public void DBRoomsUpdateSY(CRooms cr)
        {
            // Writes the opening data of one table found by name: state, bill id and remark in
            // every case, then rtDate, rtNumber and eId.
            List<SqlParameter> lp = new List<SqlParameter>();
            lp.Add(new SqlParameter("@rtState", SqlDbType.VarChar, 10));
            lp[0].Value = cr.CrtState1;
            lp.Add(new SqlParameter("@obobId", SqlDbType.VarChar, 20));
            lp[1].Value = cr.CobId1;
            lp.Add(new SqlParameter("@rtRemark", SqlDbType.VarChar, 50));
            lp[2].Value = cr.CtrRemark1;
            lp.Add(new SqlParameter("@rtName", SqlDbType.VarChar, 10));
            lp[3].Value = cr.CrName1;
            // When date, number and employee id are all empty, the three columns are cleared with
            // literal nulls and only four parameters are sent. Otherwise all three are sent as
            // parameters, with each missing one as DBNull. For example, a date with no number or
            // employee writes the date and puts nulls into rtNumber and eId.
            if (!cr.CtrDate1.HasValue && !cr.CtrNumber1.HasValue && !cr.Ceid1.HasValue)
            {
                sql = "update Rooms set rtState=@rtState,obId=@obobId,rtDate=null,rtNumber=null,eId=null,rtRemark=@rtRemark where rName=@rtName";
            }
            else
            {
                lp.Add(new SqlParameter("@rtDate", SqlDbType.DateTime));
                // The object cast lets both arms of the conditional share a type with
                // DBNull.Value.
                lp[4].Value = cr.CtrDate1.HasValue ? (object)cr.CtrDate1.Value : DBNull.Value;
                lp.Add(new SqlParameter("@rtNumber", SqlDbType.Int));
                lp[5].Value = cr.CtrNumber1.HasValue ? (object)cr.CtrNumber1.Value : DBNull.Value;
                lp.Add(new SqlParameter("@eId", SqlDbType.Int));
                lp[6].Value = cr.Ceid1.HasValue ? (object)cr.Ceid1.Value : DBNull.Value;
                sql = "update Rooms set rtState=@rtState,obId=@obobId,rtDate=@rtDate,rtNumber=@rtNumber,eId=@eId,rtRemark=@rtRemark where rName=@rtName";
            }
            sqlh.NonQuery(sql, lp, CommandType.Text);
        }
        //查询总消费
        public string DBRoomsFanHuiMoney(string obzdid)
        {
            // Calls pro_getZDMoney with the bill id and reads the total from its output parameter
            // after the call returns; the declared size of 10 limits how many characters the
            // output can carry.
            List<SqlParameter> lp = new List<SqlParameter>();
            lp.Add(new SqlParameter("@zdId", SqlDbType.VarChar,20));
            lp[0].Value = obzdid;
            lp.Add(new SqlParameter("@sMoney", SqlDbType.VarChar, 10));
            lp[1].Direction = ParameterDirection.Output;
            sql = "pro_getZDMoney";
            sqlh.NonQuery(sql, lp, CommandType.StoredProcedure);
            // ToString on the output value turns a DBNull result into an empty string instead of
            // throwing.
            return lp[1].Value.ToString();
        }
        //开台时间
        public string DBRoomsKaiDangTime(string tName)
        {
            // Uses the same output-parameter pattern with pro_getComeTimes; the DateTime comes
            // back as text formatted by the current culture's ToString.
            List<SqlParameter> lp = new List<SqlParameter>();
            lp.Add(new SqlParameter("@rtName", SqlDbType.VarChar,10));
            lp[0].Value = tName;
            lp.Add(new SqlParameter("@comeTime", SqlDbType.DateTime));
            lp[1].Direction = ParameterDirection.Output;
            sql = "pro_getComeTimes";
            sqlh.NonQuery(sql, lp, CommandType.StoredProcedure);
            return lp[1].Value.ToString();
        }
        //开台明细
         public DataSet DBRoomsGetKaiDangMingXi(string rtName)
         {
            // Lists the items on the bill the named room holds now. Menu rows are joined to
            // BillConsume by msId, BillConsume to Rooms by obId, and the room's eId to Employees.
            // All joins are inner, so a room with no bill id or no eId yields an empty table.
            List<SqlParameter> lp = new List<SqlParameter>();
            lp.Add(new SqlParameter("@rtName", SqlDbType.VarChar,10));
            lp[0].Value = rtName;
            sql = "select m.msId,m.msName,m.msPrice,b.msAmount,b.msMoney,b.msTime,e.eName,b.msRemark from evnotra_KC_Menus m inner join BillConsume b on m.msId=b.msId inner join Rooms r on b.obId=r.obId inner join Employees e on e.eId=r.eId where r.rName=@rtName";
            // The result table in the returned DataSet is named 'mote'.
            ds = sqlh.ExcuteSelect(sql,"mote", lp);
            return ds;
         }
        // 查询已占用的台位
        public List<CRooms> DBRoomsZY()
        {
            // Only five columns are selected, so the other CRooms fields keep their defaults.
            List<CRooms> lCr = new List<CRooms>();
            sql = "select rName,rtNumber,rtDate,obId,rtRemark from Rooms where rtState='占用'";
            dr = sqlh.RQuery(sql, null, CommandType.Text);
            while (dr.Read())
            {
                CRooms cr = new CRooms();
                cr.CrName1 = dr["rName"].ToString();
                cr.CtrNumber1 = (dr["rtNumber"] is DBNull) ? null : (int?)dr["rtNumber"];
                cr.CtrDate1 = (dr["rtDate"] is DBNull) ? null : (DateTime?)dr["rtDate"];
                cr.CobId1 = dr["obId"].ToString();
                cr.CtrRemark1 = dr["rtRemark"].ToString();
                lCr.Add(cr);
            }
            dr.Close();
            return lCr;
        }
        // 查询已占用的台位（模糊查询）
        public List<CRooms> DBRoomsMH(string rName)
        {
            List<CRooms> lCr = new List<CRooms>();
            List<SqlParameter> lp = new List<SqlParameter>();
            lp.Add(new SqlParameter("@rName", SqlDbType.VarChar,10));
            lp[0].Value = rName;
            // Prefix match: rName 'A' finds occupied rooms 'A1' and 'A12' but not 'BA'. A '%' or
            // '_' inside rName also acts as a wildcard.
            sql = "select rName,rtNumber,rtDate,obId,rtRemark from Rooms where rtState='占用' and rName like @rName+'%'";
            dr = sqlh.RQuery(sql, lp, CommandType.Text);
            while (dr.Read())
            {
                CRooms cr = new CRooms();
                cr.CrName1 = dr["rName"].ToString();
                cr.CtrNumber1 = (dr["rtNumber"] is DBNull) ? null : (int?)dr["rtNumber"];
                cr.CtrDate1 = (dr["rtDate"] is DBNull) ? null : (DateTime?)dr["rtDate"];
                cr.CobId1 = dr["obId"].ToString();
                cr.CtrRemark1 = dr["rtRemark"].ToString();
                lCr.Add(cr);
            }
            dr.Close();
            return lCr;
        }
        #region 查询台位信息
        public DataSet DBRoomsSY()
        {
            sql = "select r.rId,r.rName,rt.rtName,r.rtState from Rooms r inner join RoomType rt on r.rtId=rt.rtId";
            ds = sqlh.ExcuteSelect(sql, "TRT", null);
            return ds;
        }
        #endregion
        #region 增加台位 修改台位 删除台位
        //增加
        public void DBRoomsInsert(CRooms r)
        {
            // The statement names no columns, so the values fill the table's columns in order:
            // name, type id, state '空闲', then five nulls. The eight values leave out rId.
            List<SqlParameter> lp = new List<SqlParameter>();
            lp.Add(new SqlParameter("@rName", SqlDbType.VarChar, 10));
            lp[0].Value = r.CrName1;
            lp.Add(new SqlParameter("@tTypeId", SqlDbType.Int));
            lp[1].Value = r.CrtId1;
            sql = "insert into Rooms values(@rName,@tTypeId,'空闲',null,null,null,null,null)";
            sqlh.ExcuteInsertUpdateDelete(sql, lp);
        }
        //修改台位名称
        public void DBRoomsUpdate(CRooms r)
        {
            // Matches by rId, so the rename and the move to another type happen in one update;
            // state and bill fields are left as they are.
            List<SqlParameter> lp = new List<SqlParameter>();
            lp.Add(new SqlParameter("@rId", SqlDbType.Int));
            lp[0].Value = r.CrId1;
            lp.Add(new SqlParameter("@rName", SqlDbType.VarChar, 10));
            lp[1].Value = r.CrName1;
            lp.Add(new SqlParameter("@rtId", SqlDbType.Int));
            lp[2].Value = r.CrtId1;
            sql = "update Rooms set rName=@rName,rtId=@rtId where rId=@rId";
            sqlh.ExcuteInsertUpdateDelete(sql, lp);
        }
        //删除台位
        public void DBRoomsDelete(int rId)
        {
            // Deletes by id whatever the room's state, including a room that still holds a bill
            // id.
            List<SqlParameter> lp = new List<SqlParameter>();
            lp.Add(new SqlParameter("@rId",SqlDbType.Int));
            lp[0].Value = rId;
            sql = "delete from Rooms where rId=@rId";
            sqlh.ExcuteInsertUpdateDelete(sql, lp);
        }
        #endregion
        #region 查询台位名称
        public List<CRooms> DBRoomsName()
        {
            List<CRooms> lCr = new List<CRooms>();
            sql = "select rName from Rooms";
            dr = sqlh.RQuery(sql, null, CommandType.Text);
            while (dr.Read())
            {
                CRooms cr = new CRooms();
                cr.CrName1 = dr["rName"].ToString();
                lCr.Add(cr);
            }
            dr.Close();
            return lCr;
        }
        #endregion
        #region 查询台位对应的账单id
        public string DBRoomsTNameFHID(string rName)
        {
            // Returns the obId of the first row with this name, or an empty string when no room
            // matches or the column is DBNull.
            string id = "";
            List<SqlParameter> lp = new List<SqlParameter>();
            lp.Add(new SqlParameter("@rName", SqlDbType.VarChar, 10));
            lp[0].Value = rName;
            sql = "select obId from Rooms where rName=@rName";
            dr = sqlh.RQuery(sql, lp, CommandType.Text);
            if (dr.Read())
            {
                id = dr["obId"].ToString();
            }
            dr.Close();
            return id;
        }
        #endregion
    }
}
