/*
 * Manages the evnotra_KC_StorehouseType table, where each row has an stId and an stName. The
 * methods list all rows, insert by name, rename by id, delete by id and look up a name by id. Each
 * call goes through the instance's SqlHelpers, and each reader is closed before the method
 * returns.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.SqlClient;
using CashRegister.Common;
using System.Data;
namespace DA
{
 public class  DBStorehouseType: IDisposable
    {
        
     string sql;
     SqlHelpers sqlh;

     SqlDataReader dr;

     public DBStorehouseType()
        {
            sqlh = new SqlHelpers();
        }

     public DBStorehouseType(SqlHelpers sh)
        {
            sqlh = sh;
        }


     public void Dispose()
        {
            sqlh.Dispose();
        }
     //查询所有仓库的类型
     public List<CStorehouseType> DBStorehouseTypeQuery()
     {
         List<CStorehouseType> CSTS = new List<CStorehouseType>();
         sql = "select * from evnotra_KC_StorehouseType";
         dr = sqlh.RQuery(sql, null, CommandType.Text);
         while (dr.Read())
         {
             CStorehouseType cst = new CStorehouseType();
             cst.CstId1 = Convert.ToInt32(dr["stId"]);
             cst.CstName1 = dr["stName"].ToString();
             CSTS.Add(cst);
         }
         dr.Close();
          return CSTS;
        
     }
     //添加仓库类型
     public void DBStorehouseTypeInsert(string stName)
     {
         List<SqlParameter> paramList = new List<SqlParameter>();
         paramList.Add(new SqlParameter("@stName", SqlDbType.VarChar,20));
         paramList[0].Value = stName;
         // With no column list, the single value must line up with the table's only writable
         // column.
         sql = "insert into evnotra_KC_StorehouseType values(@stName)";
         sqlh.NonQuery(sql, paramList, CommandType.Text);
     }
     //修改仓库类型
     public void DBStorehouseTypeUpdate(CStorehouseType st)
     {
         List<SqlParameter> paramList = new List<SqlParameter>();
         paramList.Add(new SqlParameter("@stId", SqlDbType.Int));
         paramList[0].Value =st.CstId1;
         paramList.Add(new SqlParameter("@stName", SqlDbType.VarChar,20));
         paramList[1].Value =st.CstName1;
         // An stId with no matching row updates nothing and raises no error.
         sql = "update evnotra_KC_StorehouseType set stName=@stName where stId=@stId";
         sqlh.NonQuery(sql, paramList, CommandType.Text);
     }
     //删除仓库类型
     public void DBStorehouseTypeDelete(int stid)
     {
         List<SqlParameter> paramList = new List<SqlParameter>();
         paramList.Add(new SqlParameter("@stId", SqlDbType.Int));
         paramList[0].Value = stid;
         sql = "delete from evnotra_KC_StorehouseType where stId=@stId";
         sqlh.NonQuery(sql, paramList, CommandType.Text);  
     }

     //根据仓库ID查询仓库名称
     public string DBStorehouseIDQName(int stId)
     {
         // Starting from an empty string means an unknown stId returns an empty name rather than
         // null.
         string stName = "";
         List<SqlParameter> paramList = new List<SqlParameter>();
         paramList.Add(new SqlParameter("@stId", SqlDbType.Int));
         paramList[0].Value = stId;
         sql = "select stName from evnotra_KC_StorehouseType where stId=@stId";
         dr = sqlh.RQuery(sql, paramList, CommandType.Text); 
         // Only the first matching row is read.
         if (dr.Read())
         {
             stName = dr["stName"].ToString();
         }
         dr.Close();
         return stName;

     }

    }
}
