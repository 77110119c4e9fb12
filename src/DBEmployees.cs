/*
 * Reads and changes rows of the Employees table, joined to EmployeeType where a type name is
 * shown. Role lists return id and name pairs for one fixed etId each. The DataSet queries share
 * one column list built from an inner join, so an employee whose etId has no EmployeeType row
 * never appears in them. Writes go through NonQuery with typed parameters, and the list methods
 * share the dr field and close it after reading.
 */
using System;
using System.Data;
using Pub.Common;
using System.Data.SqlClient;
using CashRegister.Common;
using System.Collections.Generic;



namespace DA
{
    public class DBEmployees:IDisposable
    {
        /// <summary>
        /// Command text reused by every method and set before each use.
        /// </summary>
        private string sql;
        private SqlHelpers sqlh;
        /// <summary>
        /// Holds the last DataSet built; each DataSet method overwrites it before returning it.
        /// </summary>
        private DataSet ds;
        private SqlDataReader dr;

        public DBEmployees()
        {
            sqlh = new SqlHelpers();
        }

        /// <summary>
        /// Dispose disposes a helper passed in here as well, so sharing it ends its life at the
        /// first Dispose.
        /// </summary>
        public DBEmployees(SqlHelpers sh)
        {
            sqlh =sh;
        }

        public void Dispose()
        {
            sqlh.Dispose();
        }

        /// <summary>
        /// 查询类型为5的员工下拉列表
        /// </summary>
        public List<CEmployees> DBEmployeesQuery()
        {
            List<CEmployees> lce = new List<CEmployees>();
            // The fixed etId 5 is concatenated into the text. Only eid and eName are copied into
            // each CEmployees, so the other properties keep their defaults. A type with no
            // employees yields an empty list.
            sql = "select * from Employees where etId=5";
            dr=sqlh.RQuery(sql,null,CommandType.Text);
            while (dr.Read())
            {
                CEmployees ce = new CEmployees();
                ce.CeId1 = Convert.ToInt32(dr["eid"]);
                ce.CeName1 = dr["eName"].ToString();
                lce.Add(ce);
            }
            dr.Close();
            return lce;
        }
        /// <summary>
        /// 查询所有商业员
        /// </summary>
        public List<CEmployees> DBEmployeeSYYQuery()
        {
            List<CEmployees> lce = new List<CEmployees>();
            // Same steps as the list above, with the fixed etId 3.
            sql = "select * from Employees where etId=3";
            dr = sqlh.RQuery(sql, null, CommandType.Text);
            while (dr.Read())
            {
                CEmployees ce = new CEmployees();
                ce.CeId1 = Convert.ToInt32(dr["eid"]);
                ce.CeName1 = dr["eName"].ToString();
                lce.Add(ce);
            }
            dr.Close();
            return lce;
        }
        /// <summary>
        /// 查询所有经理
        /// </summary>
        public List<CEmployees> DBEmployeeJLQuery()
        {
            List<CEmployees> lce = new List<CEmployees>();
            // Same steps with the fixed etId 1.
            sql = "select * from Employees where etId=1";
            dr = sqlh.RQuery(sql, null, CommandType.Text);
            while (dr.Read())
            {
                CEmployees ce = new CEmployees();
                ce.CeId1 = Convert.ToInt32(dr["eid"]);
                ce.CeName1 = dr["eName"].ToString();
                lce.Add(ce);
            }
            dr.Close();
            return lce;
        }
        /// <summary>
        /// 查询所采购员
        /// </summary>
        public List<CEmployees> DBEmployeesCGYQuery()
        {
            List<CEmployees> lce = new List<CEmployees>();
            // Same steps with the fixed etId 6.
            sql = "select * from Employees where etId=6";
            dr = sqlh.RQuery(sql, null, CommandType.Text);
            while (dr.Read())
            {
                CEmployees ce = new CEmployees();
                ce.CeId1 = Convert.ToInt32(dr["eid"]);
                ce.CeName1 = dr["eName"].ToString();
                lce.Add(ce);
            }
            dr.Close();
            return lce;
        }
        /// <summary>
        /// 查询所有员工
        /// </summary>
        public DataSet DBEmployeesQuerySY()
        {
            // Every employee with a matching type row, with etName shown in place of etId, in a
            // table named EET.
            sql = "select e.eId,e.eName,e.eSpell,e.eSex,et.etName,e.eLinkphone,e.eIDCard,e.eWorkDate,e.eImage,e.eRemark from Employees e inner join EmployeeType et on e.etId=et.etId";
            ds = sqlh.ExcuteSelect(sql, "EET", null);
            return ds;
        }
        /// <summary>
        /// 按员工的姓名查
        /// </summary>
        public DataSet DBEmployeesNameQuery(string eName)
        {
            List<SqlParameter> lsp = new List<SqlParameter>();
            lsp.Add(new SqlParameter("@eName", SqlDbType.VarChar, 20));
            lsp[0].Value = eName;
            // Prefix match on eSpell, not eName: an input of zh matches zhang and zhou. The
            // characters % and _ in the input act as LIKE wildcards, and an empty string matches
            // every row.
            sql = "select e.eId,e.eName,e.eSpell,e.eSex,et.etName,e.eLinkphone,e.eIDCard,e.eWorkDate,e.eImage,e.eRemark from Employees e inner join EmployeeType et on e.etId=et.etId where e.eSpell like @eName+'%'";
            ds = sqlh.ExcuteSelect(sql, "EETN", lsp);
            return ds;
        }

        /// <summary>
        /// 按类型查询
        /// </summary>
        public DataSet DBEmployeesTypeName(string etName)
        {
            List<SqlParameter> lsp = new List<SqlParameter>();
            lsp.Add(new SqlParameter("@etName", SqlDbType.VarChar,10));
            lsp[0].Value = etName;
            // Exact match on the type name. The result table is named EETN, the same name the
            // spelling search uses.
            sql = "select e.eId,e.eName,e.eSpell,e.eSex,et.etName,e.eLinkphone,e.eIDCard,e.eWorkDate,e.eImage,e.eRemark from Employees e inner join EmployeeType et on e.etId=et.etId where et.etName=@etName";
            ds = sqlh.ExcuteSelect(sql, "EETN", lsp);
            return ds;

        }


        /// <summary>
        /// 添加员工信息
        /// </summary>
        public void DBEmployeesAdd(CEmployees e)
        {
                    List<SqlParameter> lsp = new List<SqlParameter>();
                    lsp.Add(new SqlParameter("@eName", SqlDbType.VarChar,20));
                    lsp[0].Value = e.CeName1;
                    lsp.Add(new SqlParameter("@eSpell", SqlDbType.VarChar, 20));
                    lsp[1].Value = e.ESpell;
                    lsp.Add(new SqlParameter("@eSex", SqlDbType.Char,2));
                    lsp[2].Value = e.CeSex1;
                    lsp.Add(new SqlParameter("@etId", SqlDbType.Int));
                    lsp[3].Value = e.CetId1;
                    lsp.Add(new SqlParameter("@eLinkphone", SqlDbType.VarChar,30));
                    lsp[4].Value = e.CeLinkphone1;
                    lsp.Add(new SqlParameter("@eIDCard", SqlDbType.VarChar,18));
                    lsp[5].Value = e.CeIDCard1;
                    lsp.Add(new SqlParameter("@eWorkDate", SqlDbType.DateTime));
                    lsp[6].Value = e.CeWorkDate1;
                    lsp.Add(new SqlParameter("@eImage", SqlDbType.Image));
                    lsp[7].Value = e.CeImage1;
                    lsp.Add(new SqlParameter("@eRemark", SqlDbType.VarChar,50));
                    lsp[8].Value = e.CeRemark1;
                    lsp.Add(new SqlParameter("@sId", SqlDbType.Int));
                    lsp[9].Value =0;
                    // The insert names no columns, so the ten values must follow the table's
                    // column order exactly; sId is always written as 0.
                    sql = "insert into Employees values(@eName,@eSpell,@eSex,@etId,@eLinkphone,@eIDCard,@eWorkDate,@eImage,@eRemark,@sId)";
                    sqlh.NonQuery(sql, lsp, CommandType.Text);
      }

        /// <summary>
        /// 修改员工信息
        /// </summary>
        public void DBEmployeesUpdate(CEmployees e)
        {
            List<SqlParameter> lsp = new List<SqlParameter>();
            // Rewrites every listed column of the row with this eId; sId is left as it is, and an
            // eId with no row updates nothing.
            lsp.Add(new SqlParameter("@eId", SqlDbType.Int));
            lsp[0].Value = e.CeId1;
            lsp.Add(new SqlParameter("@eName", SqlDbType.VarChar, 20));
            lsp[1].Value = e.CeName1;
            lsp.Add(new SqlParameter("@eSpell", SqlDbType.VarChar, 20));
            lsp[2].Value = e.ESpell;
            lsp.Add(new SqlParameter("@eSex", SqlDbType.Char, 2));
            lsp[3].Value = e.CeSex1;
            lsp.Add(new SqlParameter("@etId", SqlDbType.Int));
            lsp[4].Value = e.CetId1;
            lsp.Add(new SqlParameter("@eLinkphone", SqlDbType.VarChar, 30));
            lsp[5].Value = e.CeLinkphone1;
            lsp.Add(new SqlParameter("@eIDCard", SqlDbType.VarChar, 18));
            lsp[6].Value = e.CeIDCard1;
            lsp.Add(new SqlParameter("@eWorkDate", SqlDbType.DateTime));
            lsp[7].Value = e.CeWorkDate1;
            lsp.Add(new SqlParameter("@eImage", SqlDbType.Image));
            lsp[8].Value = e.CeImage1;
            lsp.Add(new SqlParameter("@eRemark", SqlDbType.VarChar, 50));
            lsp[9].Value =e.CeRemark1;
            sql = "update Employees set eName=@eName,eSpell=@eSpell,eSex=@eSex,etId=@etId,eLinkphone=@eLinkphone,eIDCard=@eIDCard,eWorkDate=@eWorkDate,eImage=@eImage,eRemark=@eRemark where eId=@eId";
            sqlh.NonQuery(sql, lsp, CommandType.Text);
        }


        /// <summary>
        /// 删除员工信息
        /// </summary>
        public void DBEmployeesDelete(int eId)
        {
            List<SqlParameter> lsp = new List<SqlParameter>();
            lsp.Add(new SqlParameter("@eId", SqlDbType.Int));
            lsp[0].Value = eId;
            // Deletes only the Employees row; no other table is changed here.
            sql = "delete from Employees where eId=@eId";
            sqlh.NonQuery(sql, lsp, CommandType.Text);
        }


        /// <summary>
        /// 按员工ID查询员工信息
        /// </summary>
        public DataSet IDEmployeesIdQ(int eId)
        {
            List<SqlParameter> lsp = new List<SqlParameter>();
            lsp.Add(new SqlParameter("@eId", SqlDbType.Int));
            lsp[0].Value = eId;
            // Uses the same inner join, so an employee whose type row is gone comes back as an
            // empty table.
            sql = "select e.eId,e.eName,e.eSpell,e.eSex,et.etName,e.eLinkphone,e.eIDCard,e.eWorkDate,e.eImage,e.eRemark from Employees e inner join EmployeeType et on e.etId=et.etId where e.eId=@eId";
            ds = sqlh.ExcuteSelect(sql, "EET", lsp);
            return ds;
        }


    }
}
