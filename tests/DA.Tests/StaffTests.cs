/*
 * Exercises the staff, user, role and machine data-access classes against the database that the Db
 * base class provides, with one Fact per area. Each test seeds its own rows through the classes or
 * through Exec, then reads them back. Identity ids are counted from 1 in insert order, so the
 * literal ids passed to later calls refer to those seeded rows. The tests also check what joins
 * and filters return after updates and deletes.
 */
using System;
using System.Data;
using System.Linq;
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
                // Type ids follow insert order: 1, 2 and then 3.
                types.DBEmployeeTypeInsert("经理");
                types.DBEmployeeTypeInsert("厨师");
                types.DBEmployeeTypeInsert("收银员");
                // The third inserted name is looked up, so its id is 3.
                Assert.Equal(3, types.DBDBEmployeeTypeNameQ("收银员"));
            }
            using (DBEmployees staff = new DBEmployees())
            {
                // This employee gets id 1 and type 3, and the one below gets id 2 and type 1.
                staff.DBEmployeesAdd(new CEmployees { CeName1 = "王五", ESpell = "ww", CeSex1 = "男", CetId1 = 3, CeWorkDate1 = DateTime.Today });
                staff.DBEmployeesAdd(new CEmployees { CeName1 = "张三", ESpell = "zs", CeSex1 = "男", CetId1 = 1, CeWorkDate1 = DateTime.Today });
                // DBEmployeeSYYQuery returns the type 3 employee and DBEmployeeJLQuery the type 1
                // employee.
                Assert.Equal("王五", staff.DBEmployeeSYYQuery()[0].CeName1);
                Assert.Equal("张三", staff.DBEmployeeJLQuery()[0].CeName1);
                // The name query matches on the spell column: "z" finds the row whose spell is
                // "zs".
                Assert.Equal("张三", staff.DBEmployeesNameQuery("z").Tables[0].Rows[0]["eName"]);
                Assert.Equal(2, staff.DBEmployeesQuerySY().Tables[0].Rows.Count);
                // Employee 1 is the only type 3 row, so deleting it leaves DBEmployeeSYYQuery
                // empty.
                staff.DBEmployeesDelete(1);
                Assert.Empty(staff.DBEmployeeSYYQuery());
            }
        }

        [Fact]
        public void EmployeeUpdatesAndTypeChanges()
        {
            using (DBEmployeeType types = new DBEmployeeType())
            using (DBEmployees staff = new DBEmployees())
            {
                // Types are numbered 1 to 6, so the two employees below get types 5 and 6.
                for (int i = 1; i <= 6; i++)
                    types.DBEmployeeTypeInsert("类" + i);
                staff.DBEmployeesAdd(new CEmployees { CeName1 = "赵六", ESpell = "zl", CetId1 = 5, CeWorkDate1 = DateTime.Today });
                staff.DBEmployeesAdd(new CEmployees { CeName1 = "钱七", ESpell = "qq", CetId1 = 6, CeWorkDate1 = DateTime.Today });
                // DBEmployeesQuery picks only the type 5 row, and DBEmployeesCGYQuery only the
                // type 6 row.
                Assert.Equal("赵六", Assert.Single(staff.DBEmployeesQuery()).CeName1);
                Assert.Equal("钱七", Assert.Single(staff.DBEmployeesCGYQuery()).CeName1);

                // Moving employee 2 to type 5 leaves no type 6 row, so the next check expects an
                // empty result.
                staff.DBEmployeesUpdate(new CEmployees { CeId1 = 2, CeName1 = "孙八", ESpell = "sb", CetId1 = 5, CeWorkDate1 = DateTime.Today });
                Assert.Equal("孙八", staff.DBEmployeesNameQuery("sb").Tables[0].Rows[0]["eName"]);
                Assert.Empty(staff.DBEmployeesCGYQuery());
                types.DBEmployeeTypeUpdate(new CEmployeeType { CetId1 = 5, CetName1 = "服务员" });
                // After type 5 is renamed, a lookup by the new name finds both employees.
                Assert.Equal(2, staff.DBEmployeesTypeName("服务员").Tables["EETN"].Rows.Count);
                Assert.Equal("服务员", staff.IDEmployeesIdQ(1).Tables["EET"].Rows[0]["etName"]);

                // Deleting type 5 leaves 5 of the 6 types. The joined "EET" table for employee 1
                // then has no row, even though the employee still exists.
                types.DBEmployeeTypeDelete(5);
                Assert.Equal(5, types.DbETypeQuery().Count);
                Assert.Empty(staff.IDEmployeesIdQ(1).Tables["EET"].Rows);
            }
        }

        [Fact]
        public void LoginMatchesNameAndPasswordOfTheRegister()
        {
            using (DBuserss users = new DBuserss())
            {
                // Both users share role 1 and TokenId 7.
                users.DBUsersInsert(new CUsers { CuName1 = "li", CuPwd1 = "123", CrId1 = 1, TokenId = 7 });
                users.DBUsersInsert(new CUsers { CuName1 = "wang", CuPwd1 = "456", CrId1 = 1, TokenId = 7 });
                // Login matches name, password and TokenId together, so the wrong password returns
                // no rows.
                Assert.Equal(1, users.DBUser(new CUsers { CuName1 = "li", CuPwd1 = "123", TokenId = 7 }).Tables[0].Rows.Count);
                Assert.Equal(0, users.DBUser(new CUsers { CuName1 = "li", CuPwd1 = "456", TokenId = 7 }).Tables[0].Rows.Count);
                // With a wrong old password the change is refused and "123" stays. With the right
                // one the password becomes "999".
                users.ChangePwd("li", "wrong", "999");
                Assert.Equal("123", users.JudgePwdOk("li").Tables[0].Rows[0][0]);
                users.ChangePwd("li", "123", "999");
                Assert.Equal("999", users.JudgePwdOk("li").Tables[0].Rows[0][0]);
            }
        }

        [Fact]
        public void RolesMenusAndUserControls()
        {
            // The menu gets id 1, and the control is tied to it through mId 1.
            Exec("insert into menusTiao(mName) values('前台')");
            Exec("insert into Controls(cControlName, mId) values('btnOpen', 1)");
            DBUsersManages manage = new DBUsersManages();
            manage.DBAddRoles(new CRoles { CrName1 = "收银" });
            // Role 1 is linked to menu 1, and the user below is given role 1.
            Assert.True(manage.DBAddRolesMenus(new CRolesMenu { CrId1 = 1, CmId1 = 1 }));
            Assert.True(manage.DBAddUser(new CUsers { CuName1 = "li", RealName = "李", CuPwd1 = "1", CrId1 = 1 }));
            Assert.Equal("收银", new DBUsers().DBUsersSearch().Tables[0].Rows[0]["rName"]);
            // A user's controls are reached through role, then menu, then control, which yields
            // "btnOpen".
            using (DBuserss users = new DBuserss())
                Assert.Equal("btnOpen", users.DBUserControls(1).Tables[0].Rows[0][0]);
            Assert.Equal("menuTiao", new DBMenusTiao().DBMenusTiaoserch().Tables[0].TableName);
            // Deleting by role id also removes that role's users, so the Users count drops to 0.
            Assert.True(manage.DBDelRolesMenusAndUsersAndRolesByRid(new CRoles { CrId1 = 1 }));
            Assert.Equal(0, Convert.ToInt32(Scalar("select count(*) from Users")));
        }

        [Fact]
        public void UsersAndRolesAreKeptAndChecked()
        {
            Exec("insert into menusTiao(mName) values('前台')");
            Exec("insert into menusTiao(mName) values('库存')");
            using (DBRoles roles = new DBRoles())
            using (DBuserss users = new DBuserss())
            {
                // Role ids are 1 and 2 in insert order, which is why the lookup of the second name
                // returns 2.
                roles.DBRolesIN("收银");
                roles.DBRolesIN("经理");
                Assert.Equal(2, roles.DBUsersID("经理"));
                roles.DBRolesUP(2, "店长");
                Assert.Equal("店长", roles.DBRolesQu()[1].CrName1);
                DBUsersManages manage = new DBUsersManages();
                manage.DBAddRolesMenus(new CRolesMenu { CrId1 = 2, CmId1 = 2 });
                // A role shows the menus it is given, not every menu.
                Assert.Equal("库存", Assert.Single(roles.DBUsersRoles(2).Tables["URP"].Rows.Cast<DataRow>())["mName"]);
                Assert.Equal(2, manage.DBMenusTiaoSearch().Tables[0].Rows.Count);
                // Role 2 was given menu 2, so the first column of its row is 2.
                Assert.Equal(2, manage.DBRolesMenusSeachByRid(new CRoles { CrId1 = 2 }).Tables[0].Rows[0][0]);
                Assert.True(manage.DBDelRolesMenusByRid(new CRolesMenu { CrId1 = 2 }));
                Assert.Empty(roles.DBUsersRoles(2).Tables["URP"].Rows);

                users.DBUsersInsert(new CUsers { CuName1 = "li", CuPwd1 = "1", CrId1 = 1 });
                // The apostrophe in this name tests that quotes in values are stored and matched
                // intact.
                users.DBUsersInsert(new CUsers { CuName1 = "o'neil", CuPwd1 = "2", CrId1 = 2 });
                Assert.Equal(2, users.DBAllUsers().Tables["UR"].Rows.Count);
                Assert.Equal(2, new DBUsers().DBRolesSearch().Tables[0].Rows.Count);
                // The search matches on role as well as name and password, so the same user with
                // role 1 finds nothing.
                Assert.Single(new DBUsers().DBUsersSearch(new CUsers { CuName1 = "o'neil", CuPwd1 = "2", CrId1 = 2 }).Tables[0].Rows);
                Assert.Empty(new DBUsers().DBUsersSearch(new CUsers { CuName1 = "o'neil", CuPwd1 = "2", CrId1 = 1 }).Tables[0].Rows);

                users.DBUsersUpdate(new CUsers { CuId1 = 1, CuName1 = "lee", CuPwd1 = "5", CrId1 = 2 });
                // DBUpdateUser takes the new password from UnewPwd, as the check on "6" below
                // confirms.
                Assert.True(manage.DBUpdateUser(new CUsers { CuId1 = 2, CuName1 = "oneil", UnewPwd = "6", CrId1 = 1 }));
                DataTable all = manage.DBUserSearch().Tables[0];
                Assert.Equal("店长", all.Select("uName='lee'")[0]["rName"]);
                Assert.Equal("6", all.Select("uName='oneil'")[0]["uPwd"]);
                users.DBUsersDelete(1);
                Assert.True(manage.DBDeleteUser(new CUsers { CuId1 = 2 }));
                roles.DBRolesDel(1);
                // Both users and role 1 are removed, leaving no users and one role.
                Assert.Empty(manage.DBUserSearch().Tables[0].Rows);
                Assert.Single(roles.DBRolesQu());
            }
        }

        [Fact]
        public void MachineTitleAndClientSettings()
        {
            Exec("insert into evnotra_KC_MachineInfo(title) values('一号机')");
            Assert.Equal("一号机", MachineInfo.GetMachineTitle(1));
            // An id with no machine row gives an empty string, not null.
            Assert.Equal("", MachineInfo.GetMachineTitle(2));
            // These static settings are expected to hold 7, 3 and 1 in the test setup.
            Assert.Equal(7, PageBase.baseTokenId);
            Assert.Equal(3, PageBase.baseSubShopId);
            Assert.Equal(1, PageBase.isDebugger);
        }
    }
}
