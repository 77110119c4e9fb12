/*
 * The dish (ProductSpu) and dish type (ProductClass) models that DBMenus and DBMenuType fill from
 * tkf_KC_Menus and tkf_KC_MenuType.
 */
namespace CashRegister.Common.Product
{
    /// <summary>
    /// Program sets only ProductClassId, ProductSpuTitle and CmsPrice1 (1, a title and 28.5m), so
    /// DBMenuInsert gets the rest at their defaults: 0, false or null text.
    /// </summary>
    public class ProductSpu
    {
        public int DefaultSkuId { get; set; }
        public int ProductClassId { get; set; }
        public string ProductSpuTitle { get; set; }
        public string CmsSpell1 { get; set; }
        public string CmsUnit1 { get; set; }
        public decimal CmsPrice1 { get; set; }
        public int CmsScalar1 { get; set; }
        public decimal CmsCost1 { get; set; }
        public decimal CmsMoney1 { get; set; }
        public int CstId1 { get; set; }
        public bool CmsGuQing1 { get; set; }
        public string Taste { get; set; }
        public decimal CmsVipPrice1 { get; set; }
    }

    /// <summary>
    /// Program prints ClassId and ClassTitle of each ProductClass that DBMenuTypeQuery returns.
    /// </summary>
    public class ProductClass
    {
        public int ClassId { get; set; }
        public string ClassTitle { get; set; }
    }
}
