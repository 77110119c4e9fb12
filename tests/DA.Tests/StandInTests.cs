/*
 * Checks a query, an insert that returns its new id, and a call that hands out rising numbers,
 * each against a fresh database.
 */
using System;
using System.Collections.Generic;
using System.Data;
using CashRegister.Common;
using CashRegister.Common.Product;
using Xunit;

namespace DA.Tests
{
    public class StandInTests : Db
    {
        [Fact]
        public void QueryInsertWithIdentityAndOutputProcedure()
        {
            using (DBMenuType types = new DBMenuType())
            {
                types.DBMenuTypeInsert("热菜");
                types.DBMenuTypeInsert("凉菜");
                // Rows come back in insert order, so index 1 is the second class.
                List<ProductClass> all = types.DBMenuTypeQuery();
                Assert.Equal(new[] { "热菜", "凉菜" }, all.ConvertAll(c => c.ClassTitle));
                Assert.Equal("凉菜", types.DBMenuTypeIDQuery(all[1].ClassId));
            }
            using (DBMenus menus = new DBMenus())
            {
                int id = menus.DBMenuInsert(new ProductSpu { ProductClassId = 1, ProductSpuTitle = "鱼香肉丝", CmsPrice1 = 28.5m });
                // The first insert returns id 1 and the second returns 2.
                Assert.Equal(1, id);
                Assert.Equal(2, menus.DBMenuInsert(new ProductSpu { ProductClassId = 1, ProductSpuTitle = "宫保鸡丁", CmsSpell1 = "gbjd" }));
                // The spell search matches a substring: "bj" finds "gbjd".
                Assert.Equal("宫保鸡丁", menus.DBMenusQueryMsSpell("bj")[0].ProductSpuTitle);
            }
            using (DBFront front = new DBFront())
            {
                // Each call returns the next number as a string, "1" and then "2".
                Assert.Equal("1", front.DBGetNewQT());
                Assert.Equal("2", front.DBGetNewQT());
            }
        }
    }
}
