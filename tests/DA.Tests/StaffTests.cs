using System;
using System.Data;
using CashRegister.Common;
using Xunit;

namespace DA.Tests
{
    /// <summary>Staff, users, roles and access.</summary>
    public class StaffTests : Db
    {
        [Fact]
        public void EmployeesByTypeAndSpell()
        {
            using (DBEmployeeType types = new DBEmployeeType())
            {
                types.DBEmployeeTypeInsert("经理");
                types.DBEmployeeTypeInsert("厨师");
                types.DBEmployeeTypeInsert("收银员");
                Assert.Equal(3, types.DBDBEmployeeTypeNameQ("收银员"));
            }
            using (DBEmployees staff = new DBEmployees())
            {
                staff.DBEmployeesAdd(new CEmployees { CeName1 = "王五", ESpell = "ww", CeSex1 = "男", CetId1 = 3, CeWorkDate1 = DateTime.Today });
                staff.DBEmployeesAdd(new CEmployees { CeName1 = "张三", ESpell = "zs", CeSex1 = "男", CetId1 = 1, CeWorkDate1 = DateTime.Today });
                Assert.Equal("王五", staff.DBEmployeeSYYQuery()[0].CeName1);
                Assert.Equal("张三", staff.DBEmployeeJLQuery()[0].CeName1);
                Assert.Equal("张三", staff.DBEmployeesNameQuery("z").Tables[0].Rows[0]["eName"]);
                Assert.Equal(2, staff.DBEmployeesQuerySY().Tables[0].Rows.Count);
                staff.DBEmployeesDelete(1);
                Assert.Empty(staff.DBEmployeeSYYQuery());
            }
        }

        [Fact]
        public void LoginMatchesNameAndPasswordOfTheRegister()
        {
            using (DBuserss users = new DBuserss())
            {
                users.DBUsersInsert(new CUsers { CuName1 = "li", CuPwd1 = "123", CrId1 = 1, TokenId = 7 });
                users.DBUsersInsert(new CUsers { CuName1 = "wang", CuPwd1 = "456", CrId1 = 1, TokenId = 7 });
                Assert.Equal(1, users.DBUser(new CUsers { CuName1 = "li", CuPwd1 = "123", TokenId = 7 }).Tables[0].Rows.Count);
                Assert.Equal(0, users.DBUser(new CUsers { CuName1 = "li", CuPwd1 = "456", TokenId = 7 }).Tables[0].Rows.Count);
                users.ChangePwd("li", "wrong", "999");
                Assert.Equal("123", users.JudgePwdOk("li").Tables[0].Rows[0][0]);
                users.ChangePwd("li", "123", "999");
                Assert.Equal("999", users.JudgePwdOk("li").Tables[0].Rows[0][0]);
            }
        }

        [Fact]
        public void RolesMenusAndUserControls()
        {
            Exec("insert into menusTiao(mName) values('前台')");
            Exec("insert into Controls(cControlName, mId) values('btnOpen', 1)");
            DBUsersManages manage = new DBUsersManages();
            manage.DBAddRoles(new CRoles { CrName1 = "收银" });
            Assert.True(manage.DBAddRolesMenus(new CRolesMenu { CrId1 = 1, CmId1 = 1 }));
            Assert.True(manage.DBAddUser(new CUsers { CuName1 = "li", RealName = "李", CuPwd1 = "1", CrId1 = 1 }));
            Assert.Equal("收银", new DBUsers().DBUsersSearch().Tables[0].Rows[0]["rName"]);
            using (DBuserss users = new DBuserss())
                Assert.Equal("btnOpen", users.DBUserControls(1).Tables[0].Rows[0][0]);
            Assert.Equal("menuTiao", new DBMenusTiao().DBMenusTiaoserch().Tables[0].TableName);
            Assert.True(manage.DBDelRolesMenusAndUsersAndRolesByRid(new CRoles { CrId1 = 1 }));
            Assert.Equal(0, Convert.ToInt32(Scalar("select count(*) from Users")));
        }

        [Fact]
        public void MachineTitleAndClientSettings()
        {
            Exec("insert into evnotra_KC_MachineInfo(title) values('一号机')");
            Assert.Equal("一号机", MachineInfo.GetMachineTitle(1));
            Assert.Equal("", MachineInfo.GetMachineTitle(2));
            Assert.Equal(7, PageBase.baseTokenId);
            Assert.Equal(3, PageBase.baseSubShopId);
            Assert.Equal(1, PageBase.isDebugger);
        }
    }
}
