using System;
using System.Collections.Generic;
using CashRegister.Common;
using CashRegister.Common.Product;
using Xunit;

namespace DA.Tests
{
    /// <summary>Dish types, dishes, attributes, recipes, products, storehouses and settings.</summary>
    public class CatalogueTests : Db
    {
        /// <summary>
        /// Returns what DBMenuInsert gives back, which the tests use as the new dish's id. The
        /// store defaults to 1 and the price is always 20.
        /// </summary>
        private static int Dish(DBMenus menus, int type, string name, string spell, int store = 1)
        {
            return menus.DBMenuInsert(new ProductSpu { ProductClassId = type, ProductSpuTitle = name, CmsSpell1 = spell, CmsUnit1 = "份", CmsPrice1 = 20m, CstId1 = store, Taste = "微辣" });
        }

        [Fact]
        public void DishTypesAreNotDeletedWhileTheyHoldDishes()
        {
            using (DBMenuType types = new DBMenuType())
            using (DBMenus menus = new DBMenus())
            {
                types.DBMenuTypeInsert("热菜");
                types.DBMenuTypeInsert("凉菜");
                Dish(menus, 1, "鱼香肉丝", "yxrs");
                Dish(menus, 1, "宫保鸡丁", "gbjd");
                // The check counts the dishes in a type: both dishes are in type 1 and none are in
                // type 2, so only type 2 may be deleted.
                Assert.Equal(2, types.DBMenusTypeDeleteCheck(1));
                Assert.Equal(0, types.DBMenusTypeDeleteCheck(2));
                types.DBMenuTypeUpdate(new ProductClass { ClassId = 2, ClassTitle = "冷菜" });
                // Renaming type 2 to 冷菜 must be visible through the lookup by id.
                Assert.Equal("冷菜", types.DBMenuTypeIDQuery(2));
                types.DBMenuTypeDelete(2);
                Assert.Single(types.DBMenuTypeQuery());
                // A deleted type id is expected to read as an empty name.
                Assert.Equal("", types.DBMenuTypeIDQuery(2));
            }
        }

        [Fact]
        public void DishesAreFoundByTypeStoreNameAndClause()
        {
            using (DBMenus menus = new DBMenus())
            {
                Dish(menus, 1, "鱼香肉丝", "yxrs");
                // This dish gets id 2 and is placed in store 2, which becomes 吧台 because it is the
                // second storehouse inserted below.
                int id = Dish(menus, 2, "拍黄瓜", "phg", 2);
                using (DBStorehouseType stores = new DBStorehouseType())
                {
                    stores.DBStorehouseTypeInsert("厨房");
                    stores.DBStorehouseTypeInsert("吧台");
                }
                Assert.Equal(2, menus.DBMenusQuery().Count);
                Assert.Equal("拍黄瓜", menus.DBMenusTypeQueryID(2)[0].ProductSpuTitle);
                Assert.Equal("拍黄瓜", menus.DBMenusStoreType(2)[0].ProductSpuTitle);
                Assert.Equal("phg", menus.DBMenusIDQueryID(id)[0].CmsSpell1);
                // The first argument picks the value returned: 0 gives the dish id, and 1 gives
                // its price, 20 from Dish.
                Assert.Equal(id, menus.DBMenusNameQueryID(0, "拍黄瓜"));
                Assert.Equal(20, menus.DBMenusNameQueryID(1, "拍黄瓜"));
                Assert.Equal("鱼香肉丝", menus.DBMenusQueryBySqlwhere("where mtId=1")[0].ProductSpuTitle);
                Assert.Equal("吧台", menus.DBMenuAndStore().Tables[0].Select("msId=" + id)[0]["stName"]);
                // The spell search for yx matches yxrs and not phg, so exactly one row comes back.
                Assert.Single(menus.DBMenuAndStoreBySpell("yx").Tables[0].Rows);
                Assert.Equal("微辣", menus.DBTasteQueryID(id).Tables[0].Rows[0][0]);
                Assert.Equal(1, menus.DBTestQueryIdCheck(id));

                menus.DBMenusUpdate(new ProductSpu { DefaultSkuId = id, ProductClassId = 1, ProductSpuTitle = "拍蒜黄瓜", CmsSpell1 = "pshg", CmsPrice1 = 12m, Taste = "" });
                // After the dish moves to type 1 and store 1, both filters find both dishes.
                menus.DBMenusUpdateCK(id, 1);
                Assert.Equal(2, menus.DBMenusTypeQueryID(1).Count);
                Assert.Equal(2, menus.DBMenusStoreType(1).Count);
                menus.DBMenusDelete(id);
                Assert.Empty(menus.DBMenusIDQueryID(id));
                // After the delete, the dish is gone from the lookup by id, and the check count
                // drops from 1 to 0.
                Assert.Equal(0, menus.DBTestQueryIdCheck(id));
            }
        }

        [Fact]
        public void DishStockAndCostFollowPurchasesAndReturns()
        {
            using (DBMenus menus = new DBMenus())
            {
                int id = Dish(menus, 1, "啤酒", "pj");
                // A first purchase without a cost keeps the given cost; a later one averages it.
                menus.DBMenusJXGStock(new ProductSpu { DefaultSkuId = id, CmsScalar1 = 10, CmsMoney1 = 50m });
                menus.DBMenusJXGStock(new ProductSpu { DefaultSkuId = id, CmsScalar1 = 10, CmsCost1 = 7m, CmsMoney1 = 70m });
                ProductSpu beer = menus.DBMenusIDQueryID(id)[0];
                Assert.Equal(20, beer.CmsScalar1);
                Assert.Equal(120m, beer.CmsMoney1);
                // The cost is the stock's money divided by its count: 120 / 20 = 6.
                Assert.Equal(6m, beer.CmsCost1);
                menus.DBMenusUpdataStock(new ProductSpu { DefaultSkuId = id, CmsScalar1 = 5, CmsMoney1 = 30m });
                menus.DBMenusDeleteUpdataMoney(new ProductSpu { DefaultSkuId = id, CmsScalar1 = 5, CmsCost1 = 6m, CmsMoney1 = 30m });
                beer = menus.DBMenusIDQueryID(id)[0];
                // The two calls together take 10 units and 60 off the stock, leaving 10 units
                // worth 60, still 6 each.
                Assert.Equal(10, beer.CmsScalar1);
                Assert.Equal(60m, beer.CmsMoney1);
                Assert.Equal(6m, beer.CmsCost1);
            }
        }

        [Fact]
        public void DishAttributesListUpdateAndAddInOneTransaction()
        {
            using (DBMenusAttr attrs = new DBMenusAttr())
            {
                // AddList is expected to report 1 for a list of two rows. Those rows take ids 1
                // and 2, so the next Insert gets 3.
                Assert.Equal(1, attrs.AddList(new List<CMenusAttr> { new CMenusAttr { MenuId = 1, Name = "大份", Price = 30m }, new CMenusAttr { MenuId = 1, Name = "小份", Price = 18m } }));
                int id = attrs.Insert(new CMenusAttr { MenuId = 2, Name = "大份", Price = 25m });
                Assert.Equal(3, id);
                Assert.Equal(2, attrs.DBMenusAttrQuery(1).Count);
                // Row 2 is renamed to 中份 and repriced to 22, and the lookup by id must return both
                // new values.
                attrs.Update(new CMenusAttr { Id = 2, MenuId = 1, Name = "中份", Price = 22m });
                CMenusAttr middle = attrs.GetAttrById(2);
                Assert.Equal("中份", middle.Name);
                Assert.Equal(22m, middle.Price);
                // Each name is listed only once, so menu 2's 大份 adds no second 大份 to the list.
                Assert.Equal(new[] { "大份", "中份" }, attrs.GetStringList().ToArray());
            }
        }

        [Fact]
        public void RecipesAreStoredQueriedAndSearched()
        {
            using (DBMenus menus = new DBMenus())
            {
                Dish(menus, 1, "鱼香肉丝", "yxrs");
                Dish(menus, 1, "宫保鸡丁", "gbjd");
            }
            using (DBBom bom = new DBBom())
            {
                // The menu checks look up dishes by name: an existing dish gives true and its id
                // (2 for the second dish), and an unknown name gives false and -1.
                Assert.True(bom.DBBomMenuQuery("宫保鸡丁"));
                Assert.False(bom.DBBomMenuQuery("回锅肉"));
                Assert.Equal(2, bom.DBMenuMsIdQuery("宫保鸡丁"));
                Assert.Equal(-1, bom.DBMenuMsIdQuery("回锅肉"));
                bom.DBBomInsert(new CBomStandard { BomName = "鱼香配方", BomVersion = "1", MenuId = 1, MenuName = "鱼香肉丝", ProductId = "1", Unit = "克", Qty = 200, CreateUserId = 1 });
                bom.DBBomInsert(new CBomStandard { BomName = "宫保配方", BomVersion = "1", MenuId = 2, MenuName = "宫保鸡丁", ProductId = "2", Unit = "克", Qty = 150, CreateUserId = 1 });
                Assert.Equal(2, bom.DBBomQuery().Count);
                CBomStandard second = bom.DBBomQuery("2");
                Assert.Equal("宫保配方", second.BomName);
                Assert.Equal(150, second.Qty);
                // DBNormalQuery returns the quantity as text, while DBBomQuery returns it as a
                // number.
                Assert.Equal("200", bom.DBNormalQuery("1").Qty);
                Assert.Equal(150, bom.DBBomQtyQuery(2)[0].Qty);
                Assert.Single(bom.DBMenuNameLike("%鱼香%", "鱼香%", "鱼香"));
                Assert.Single(bom.DBBomNameLike("%宫保%", "宫保%", "宫保"));
                // The menu pattern names one dish and the recipe pattern names the other dish's
                // recipe, and the test expects no row for this mix.
                Assert.Empty(bom.DB_BM_NameLike("%鱼香%", "", "", "%宫保%", "", ""));
                Assert.Equal("鱼香配方", bom.DBBomNamebyMenuId(1)[0].BomName);

                bom.DBBomUpdate(new CBomStandard { BomID = 2, BomName = "宫保新配方", BomVersion = "2", MenuId = 2, MenuName = "宫保鸡丁", ProductId = "3", Unit = "克", Qty = 180 });
                // After the update, recipe 2 reads quantity 180, given as text, under its dish id.
                Assert.Equal("180", bom.DBBomNamebyMenuId(2)[0].Qty);
                bom.DBBomDelete("1");
                Assert.Single(bom.DBBomQuery());
                // After recipe 1 is deleted, a query for it is expected to return an object with
                // BomID 0.
                Assert.Equal(0, bom.DBBomQuery("1").BomID);
            }
        }

        [Fact]
        public void ProductsAndTheirTypes()
        {
            using (DBProductType types = new DBProductType())
            using (DBProduct products = new DBProduct())
            {
                // The first product type insert returns 1, and the long-named second one becomes
                // type 2.
                Assert.Equal(1, types.DBProductTypeInsert(new CProductType { ProductTypeName1 = "肉类", CreateUserID1 = "1" }));
                types.DBProductTypeInsert1("新鲜蔬菜和时令水果及菌菇类", "", 0, "1", DateTime.Now);
                Assert.Equal(2, types.DBProductTypeQuery().Count);
                products.DBProductInsert(new CProduct { ProductTypeID1 = 1, ProductName1 = "猪肉", Unit1 = "斤", Price1 = 15m, RetailPrice1 = 18m, CreateUserID = "1" });
                products.DBProductInsert(new CProduct { ProductTypeID1 = 2, ProductName1 = "黄瓜", Unit1 = "斤", Price1 = 3m, RetailPrice1 = 4m, CreateUserID = "1" });
                Assert.Equal(2, products.DBProductQuery().Count);
                Assert.True(products.DBProductNameQuery("猪肉"));
                Assert.False(products.DBProductNameQuery("牛肉"));
                Assert.Equal("黄瓜", products.DBProductNameQuery(2));
                // An unknown product id gives an empty name, while type 2 keeps its full long
                // name.
                Assert.Equal("", products.DBProductNameQuery(9));
                Assert.Equal("新鲜蔬菜和时令水果及菌菇类", products.DBProductTypeNameQuery(2));
                Assert.Equal(1, types.DBProductTypeSelect(1));

                products.DBProductUpdate(new CProduct { ProductID1 = 2, ProductTypeID1 = 1, ProductName1 = "黄瓜", Unit1 = "斤", Price1 = 3.5m, RetailPrice1 = 5m });
                Assert.Equal(2, products.DBProductTypeQueryID(1).Count);
                // Moving 黄瓜 to type 1 makes it the second entry of that type's list, with its new
                // price of 3.5.
                Assert.Equal(3.5m, products.DBProductTypeQueryID(1)[1].Price1);
                products.DBProductDelete(1);
                Assert.Single(products.DBProductQuery());

                types.DBProductTypeUpdate(new CProductType { ProductTypeID1 = 2, ProductTypeName1 = "青菜", CreateUserID1 = "admin", CreateDateTime1 = DateTime.Today });
                Assert.Equal("青菜", types.DBProductTypeQU().Find(t => t.ProductTypeID1 == 2).ProductTypeName1);
                types.DBProductTypeDelete(2);
                Assert.Single(types.DBProductTypeQuery());
                // Update on an empty CProductAttr is expected to report 1.
                Assert.Equal(1, new DBProductAttr().Update(new CProductAttr()));
            }
        }

        [Fact]
        public void StorehouseTypes()
        {
            using (DBStorehouseType stores = new DBStorehouseType())
            {
                stores.DBStorehouseTypeInsert("厨房");
                stores.DBStorehouseTypeInsert("吧台");
                stores.DBStorehouseTypeUpdate(new CStorehouseType { CstId1 = 2, CstName1 = "酒水饮料和冷藏食品二号仓库" });
                // The long name is stored in full and read back unchanged; after store 1 is
                // deleted, its name reads as empty.
                Assert.Equal("酒水饮料和冷藏食品二号仓库", stores.DBStorehouseIDQName(2));
                stores.DBStorehouseTypeDelete(1);
                Assert.Single(stores.DBStorehouseTypeQuery());
                Assert.Equal("", stores.DBStorehouseIDQName(1));
            }
        }

        [Fact]
        public void SettingsAreCreatedOnFirstReadThenUpdated()
        {
            using (ParamSettings settings = new ParamSettings())
            {
                // The first read reports PId 0. The next read returns stored defaults with
                // printing on and points off.
                Assert.Equal(0, settings.GetParamSettings().PId);
                CParamSettings stored = settings.GetParamSettings();
                Assert.True(stored.PrintCheckYes);
                Assert.False(stored.PointCheckYes);
                stored.PointCheckYes = true;
                stored.PointTimes = 2.5f;
                Assert.True(settings.Updatetkf_kc_ParamSettings(stored));
                // The values written by Update are read back, including the float point multiplier
                // 2.5 and the points switch now on.
                Assert.Equal(2.5f, settings.GetParamSettings().PointTimes);
                Assert.True(settings.GetParamSettings().PointCheckYes);
            }
        }
    }
}
