/*
 * Data access for the Employees table and its EmployeeType lookup. Four reader-based queries each
 * return id and name for the employees of one fixed etId. The remaining queries return DataSets
 * that join each employee to its type name, filtered by nothing, by spelling prefix, by type name
 * or by id. Add, update and delete send parameterized statements through SqlHelpers.NonQuery. The
 * helper is either created with the object or passed in, Dispose disposes it in both cases, and
 * the sql, ds and dr fields are reassigned by each call rather than carrying state between calls.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Data.SqlClient;
using Common;

namespace DA
{
    public class DBEmployees : IDisposable
    {
        private string sql;
        private SqlHelpers sqlh;
        /// <summary>
        /// Last DataSet fetched; each DataSet query replaces it and hands that same object to its
        /// caller.
        /// </summary>
        private DataSet ds;
        /// <summary>
        /// Reader for the list query in progress; that method closes it after copying every row.
        /// </summary>
        private SqlDataReader dr;

        public DBEmployees()
        {
            sqlh = new SqlHelpers();
        }

        /// <summary>
        /// Uses a caller's helper; disposing this object disposes that helper too.
        /// </summary>
        public DBEmployees(SqlHelpers sh)
        {
            sqlh = sh;
        }

        public void Dispose()
        {
            sqlh.Dispose();
        }
        //前厅客户端服务员查询
        public List<CEmployees> DBEmployeesQuery()
        {
            List<CEmployees> employeelist = new List<CEmployees>();
            // The type id is concatenated into the text as a constant, not passed as a parameter.
            // Each row yields only eid and eName, and no match gives an empty list.
            sql = "select * from Employees where etId=" + 5;
            dr = sqlh.RQuery(sql, null, CommandType.Text);
            while (dr.Read())
            {
                CEmployees employees = new CEmployees();
                employees.CeId1 = Convert.ToInt32(dr["eid"]);
                employees.CeName1 = dr["eName"].ToString();
                employeelist.Add(employees);
            }
            dr.Close();
            return employeelist;
        }

        //前厅客户端收银员查询
        public List<CEmployees> DBEmployeeSYYQuery()
        {
            List<CEmployees> employeelist = new List<CEmployees>();
            sql = "select * from Employees where etId=" + 3;
            dr = sqlh.RQuery(sql, null, CommandType.Text);
            while (dr.Read())
            {
                CEmployees employees = new CEmployees();
                employees.CeId1 = Convert.ToInt32(dr["eid"]);
                employees.CeName1 = dr["eName"].ToString();
                employeelist.Add(employees);
            }
            dr.Close();
            return employeelist;
        }

        //前厅客户端经理查询
        public List<CEmployees> DBEmployeeJLQuery()
        {
            List<CEmployees> employeelist = new List<CEmployees>();
            // Same read loop with a different etId. The list holds only id and name, so callers
            // needing other columns use the DataSet queries below.
            sql = "select * from Employees where etId=" + 1;
            dr = sqlh.RQuery(sql, null, CommandType.Text);
            while (dr.Read())
            {
                CEmployees employees = new CEmployees();
                employees.CeId1 = Convert.ToInt32(dr["eid"]);
                employees.CeName1 = dr["eName"].ToString();
                employeelist.Add(employees);
            }
            dr.Close();
            return employeelist;
        }

        //前厅客户端厨师查询
        public List<CEmployees> DBEmployeesCGYQuery()
        {
            List<CEmployees> employeelist = new List<CEmployees>();
            sql = "select * from Employees where etId=" + 6;
            dr = sqlh.RQuery(sql, null, CommandType.Text);
            while (dr.Read())
            {
                CEmployees employees = new CEmployees();
                employees.CeId1 = Convert.ToInt32(dr["eid"]);
                employees.CeName1 = dr["eName"].ToString();
                employeelist.Add(employees);
            }
            dr.Close();
            return employeelist;
        }

        ///员工基本信息查询
        public DataSet DBEmployeesQuerySY()
        {
            // The inner join drops any employee whose etId has no EmployeeType row, and the type
            // shows as etName rather than etId.
            sql = "select e.eId,e.eName,e.eSpell,e.eSex,et.etName,e.eLinkphone,e.eIDCard,e.eWorkDate,e.eImage,e.eRemark from Employees e inner join EmployeeType et on e.etId=et.etId";
            ds = sqlh.ExcuteSelect(sql, "EET", null);
            return ds;
        }

        ///通过姓名查询
        public DataSet DBEmployeesNameQuery(string eName)
        {
            List<SqlParameter> param = new List<SqlParameter>();
            // The declared size of 20 caps the value sent; SqlParameter truncates longer strings
            // to it.
            param.Add(new SqlParameter("@eName", SqlDbType.VarChar, 20));
            param[0].Value = eName;
            // Matches eSpell, not eName, as a prefix: "zh" finds "zhang" and "zhou". A % or _
            // inside the argument acts as a LIKE wildcard, and an empty string matches every
            // employee with a non-NULL eSpell.
            sql = "select e.eId,e.eName,e.eSpell,e.eSex,et.etName,e.eLinkphone,e.eIDCard,e.eWorkDate,e.eImage,e.eRemark from Employees e inner join EmployeeType et on e.etId=et.etId where e.eSpell like @eName+'%'";
            ds = sqlh.ExcuteSelect(sql, "EETN", param);
            return ds;
        }

        ///通过类型查询
        public DataSet DBEmployeesTypeName(string etName)
        {
            List<SqlParameter> param = new List<SqlParameter>();
            param.Add(new SqlParameter("@etName", SqlDbType.VarChar, 10));
            param[0].Value = etName;
            // Exact match on the type name, compared under the column's collation.
            sql = "select e.eId,e.eName,e.eSpell,e.eSex,et.etName,e.eLinkphone,e.eIDCard,e.eWorkDate,e.eImage,e.eRemark from Employees e inner join EmployeeType et on e.etId=et.etId where et.etName=@etName";
            ds = sqlh.ExcuteSelect(sql, "EETN", param);
            return ds;
        }

        ///员工添加
        public void DBEmployeesAdd(CEmployees e)
        {
            List<SqlParameter> param = new List<SqlParameter>();
            param.Add(new SqlParameter("@eName", SqlDbType.VarChar, 20));
            param[0].Value = e.CeName1;
            param.Add(new SqlParameter("@eSpell", SqlDbType.VarChar, 20));
            param[1].Value = e.ESpell;
            param.Add(new SqlParameter("@eSex", SqlDbType.Char, 2));
            param[2].Value = e.CeSex1;
            param.Add(new SqlParameter("@etId", SqlDbType.Int));
            param[3].Value = e.CetId1;
            param.Add(new SqlParameter("@eLinkphone", SqlDbType.VarChar, 30));
            param[4].Value = e.CeLinkphone1;
            param.Add(new SqlParameter("@eIDCard", SqlDbType.VarChar, 18));
            param[5].Value = e.CeIDCard1;
            param.Add(new SqlParameter("@eWorkDate", SqlDbType.DateTime));
            param[6].Value = e.CeWorkDate1;
            param.Add(new SqlParameter("@eImage", SqlDbType.Image));
            param[7].Value = e.CeImage1;
            param.Add(new SqlParameter("@eRemark", SqlDbType.VarChar, 50));
            param[8].Value = e.CeRemark1;
            param.Add(new SqlParameter("@sId", SqlDbType.Int));
            // @sId is always sent as 0; the caller cannot set it.
            param[9].Value = 0;
            // No column list, so the ten values, which do not include eId, must follow the table's
            // column order.
            sql = "insert into Employees values(@eName,@eSpell,@eSex,@etId,@eLinkphone,@eIDCard,@eWorkDate,@eImage,@eRemark,@sId)";
            sqlh.NonQuery(sql, param, CommandType.Text);
        }

        ///员工基本信息修改
        public void DBEmployeesUpdate(CEmployees e)
        {
            List<SqlParameter> param = new List<SqlParameter>();
            param.Add(new SqlParameter("@eId", SqlDbType.Int));
            param[0].Value = e.CeId1;
            param.Add(new SqlParameter("@eName", SqlDbType.VarChar, 20));
            param[1].Value = e.CeName1;
            param.Add(new SqlParameter("@eSpell", SqlDbType.VarChar, 20));
            param[2].Value = e.ESpell;
            param.Add(new SqlParameter("@eSex", SqlDbType.Char, 2));
            param[3].Value = e.CeSex1;
            param.Add(new SqlParameter("@etId", SqlDbType.Int));
            param[4].Value = e.CetId1;
            param.Add(new SqlParameter("@eLinkphone", SqlDbType.VarChar, 30));
            param[5].Value = e.CeLinkphone1;
            param.Add(new SqlParameter("@eIDCard", SqlDbType.VarChar, 18));
            param[6].Value = e.CeIDCard1;
            param.Add(new SqlParameter("@eWorkDate", SqlDbType.DateTime));
            param[7].Value = e.CeWorkDate1;
            param.Add(new SqlParameter("@eImage", SqlDbType.Image));
            param[8].Value = e.CeImage1;
            param.Add(new SqlParameter("@eRemark", SqlDbType.VarChar, 50));
            param[9].Value = e.CeRemark1;
            // Every column except sId is overwritten from the argument, including eImage, so a
            // caller changing only the name must still supply every other current value. An eId
            // with no row changes nothing.
            sql = "update Employees set eName=@eName,eSpell=@eSpell,eSex=@eSex,etId=@etId,eLinkphone=@eLinkphone,eIDCard=@eIDCard,eWorkDate=@eWorkDate,eImage=@eImage,eRemark=@eRemark where eId=@eId";
            sqlh.NonQuery(sql, param, CommandType.Text);
        }

        ///员工基本信息删除
        public void DBEmployeesDelete(int eId)
        {
            List<SqlParameter> param = new List<SqlParameter>();
            param.Add(new SqlParameter("@eId", SqlDbType.Int));
            param[0].Value = eId;
            // Removes the row or rows with this eId; when none match, the statement simply affects
            // nothing.
            sql = "delete from Employees where eId=@eId";
            sqlh.NonQuery(sql, param, CommandType.Text);
        }

        ///通过Id查询
        public DataSet IDEmployeesIdQ(int eId)
        {
            List<SqlParameter> param = new List<SqlParameter>();
            param.Add(new SqlParameter("@eId", SqlDbType.Int));
            param[0].Value = eId;
            // Same join and columns as DBEmployeesQuerySY, filtered to one eId; an unknown id
            // gives an empty table named EET.
            sql = "select e.eId,e.eName,e.eSpell,e.eSex,et.etName,e.eLinkphone,e.eIDCard,e.eWorkDate,e.eImage,e.eRemark from Employees e inner join EmployeeType et on e.etId=et.etId where e.eId=@eId";
            ds = sqlh.ExcuteSelect(sql, "EET", param);
            return ds;
        }

    }

}
