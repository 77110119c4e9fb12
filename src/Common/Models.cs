/*
 * The model classes that the DA classes fill from and bind to the tables; each property is one
 * column or value that a DA class reads or writes.
 */
using System;

namespace CashRegister.Common
{
    /// <summary>
    /// CobId1 is text, the same type as COpenBills.CobId1 and CRooms.CobId1, while CmsId1 is an
    /// int; the class works out nothing from its values, so CmsMoney1 is whatever the caller sets,
    /// not a product of CmsAmount1 and a price.
    /// </summary>
    public class CBillConsume
    {
        public string CobId1 { get; set; }
        public int CmsId1 { get; set; }
        public int CmsAmount1 { get; set; }
        public decimal CmsMoney1 { get; set; }
        /// <summary>
        /// Left unset, CmsTime1 stays DateTime.MinValue, year 1, which is earlier than SQL Server's
        /// datetime type can hold, since that type starts in 1753.
        /// </summary>
        public DateTime CmsTime1 { get; set; }
        public string CmsRemark1 { get; set; }
    }

    /// <summary>
    /// Every property here is text, the identifiers, Qty and CreatDateTime included; CBomStandard
    /// has the same names but holds BomID, BomDetailId, MenuId, Qty and CreateUserId as int and
    /// CreatDateTime as DateTime.
    /// </summary>
    public class CBom
    {
        public string BomID { get; set; }
        public string BomDetailId { get; set; }
        public string BomName { get; set; }
        public string BomVersion { get; set; }
        public string MenuId { get; set; }
        public string MenuName { get; set; }
        public string ProductId { get; set; }
        /// <summary>
        /// As text, Qty keeps whatever form it was given, so a value such as "1.5" fits here but
        /// does not parse into the int Qty of CBomStandard.
        /// </summary>
        public string Qty { get; set; }
        public string Unit { get; set; }
        public string StoreId { get; set; }
        public string Comments { get; set; }
        public string CreateUserId { get; set; }
        public string userName { get; set; }
        public string CreatDateTime { get; set; }
    }

    /// <summary>
    /// ProductId and StoreId stay text in this class, although the other identifiers are int.
    /// </summary>
    public class CBomStandard
    {
        public int BomID { get; set; }
        public int BomDetailId { get; set; }
        public string BomName { get; set; }
        public string BomVersion { get; set; }
        public int MenuId { get; set; }
        public string MenuName { get; set; }
        public string ProductId { get; set; }
        public int Qty { get; set; }
        public string Unit { get; set; }
        public string StoreId { get; set; }
        public string Comments { get; set; }
        public int CreateUserId { get; set; }
        public string userName { get; set; }
        /// <summary>
        /// CreatDateTime cannot be null, so a missing date can only show up as some chosen value
        /// such as DateTime.MinValue.
        /// </summary>
        public DateTime CreatDateTime { get; set; }
    }

    /// <summary>
    /// ObId is text and MsId an int, the same pair of types as TId and MsId in CFront and SId and
    /// MsId in CStockBillLists.
    /// </summary>
    public class CDeleteBillItem
    {
        public string ObId { get; set; }
        public int MsId { get; set; }
        public int Number { get; set; }
        public decimal TotalMoney { get; set; }
        /// <summary>
        /// PayType is free text; nothing here limits it to a fixed set of values.
        /// </summary>
        public string PayType { get; set; }
        public DateTime DeleteTime { get; set; }
    }

    /// <summary>
    /// Unlike CDepotStandard, this class holds ProductID, CreateUserID and CreateDateTime as text,
    /// and while Qty11 is an int here, Qty22 is text.
    /// </summary>
    public class CDepot
    {
        public int StockID { get; set; }
        public int OrderID { get; set; }
        public string OrderNO { get; set; }
        public int DetailID1 { get; set; }
        public string ProductID { get; set; }
        public string ProductName { get; set; }
        public string ProductPrice { get; set; }
        public int Qty11 { get; set; }
        public string Qty22 { get; set; }
        public string StoreID { get; set; }
        /// <summary>
        /// Summoney and ProductPrice are text, so they must be parsed before any sum; nothing in
        /// the class keeps Summoney equal to ProductPrice times a quantity.
        /// </summary>
        public string Summoney { get; set; }
        public string CreateUserID { get; set; }
        public string CreateDateTime { get; set; }
    }

    /// <summary>
    /// This class has no StockID, ProductName, ProductPrice or Summoney, and it adds userName; both
    /// Qty11 and Qty22 are int here.
    /// </summary>
    public class CDepotStandard
    {
        public int OrderID { get; set; }
        public string OrderNO { get; set; }
        public int DetailID1 { get; set; }
        public int ProductID { get; set; }
        public int Qty11 { get; set; }
        public int Qty22 { get; set; }
        public string StoreID { get; set; }
        public int CreateUserID { get; set; }
        public string userName { get; set; }
        public DateTime CreateDateTime { get; set; }
    }

    /// <summary>
    /// CrtName1 and CtName1 hold names as text, not the int CrtId1 that CRoomType and CRooms use.
    /// </summary>
    public class CDestines
    {
        public int CdId1 { get; set; }
        public string CdCName1 { get; set; }
        public string CdCLinkphone1 { get; set; }
        public string CrtName1 { get; set; }
        public string CtName1 { get; set; }
        public DateTime CdStartTime1 { get; set; }
        public string CdRemark1 { get; set; }
    }

    public class CEmployeeType
    {
        public int CetId1 { get; set; }
        public string CetName1 { get; set; }
    }

    /// <summary>
    /// CetId1 has the same name and int type as CEmployeeType.CetId1.
    /// </summary>
    public class CEmployees
    {
        public int CeId1 { get; set; }
        public string CeName1 { get; set; }
        public string ESpell { get; set; }
        public string CeSex1 { get; set; }
        public int CetId1 { get; set; }
        public string CeLinkphone1 { get; set; }
        public string CeIDCard1 { get; set; }
        public DateTime CeWorkDate1 { get; set; }
        /// <summary>
        /// CeImage1 is a byte array that stays null until set, so code reading it must allow for
        /// null.
        /// </summary>
        public byte[] CeImage1 { get; set; }
        public string CeRemark1 { get; set; }
    }

    /// <summary>
    /// CfsId1 has the same name and int type as CStock.CfsId1.
    /// </summary>
    public class CFillShops
    {
        public int CfsId1 { get; set; }
        public string CfsName1 { get; set; }
        public string FsSpell { get; set; }
        public string CfsLinkman1 { get; set; }
        public string CfsLinkphone1 { get; set; }
        public string CfsAddress1 { get; set; }
        public string CfsRemark1 { get; set; }
    }

    /// <summary>
    /// MsTaste is free text, and MsMoney is a decimal that the class does not work out from
    /// MsAmount.
    /// </summary>
    public class CFront
    {
        public string TId { get; set; }
        public int MsId { get; set; }
        public int MsAmount { get; set; }
        public decimal MsMoney { get; set; }
        public DateTime MsTime { get; set; }
        public string MsTaste { get; set; }
    }

    /// <summary>
    /// CmgDiscount1 is a float, while MemberGrade.mgDiscount is a double, so a copy from
    /// MemberGrade needs an explicit cast and can lose precision.
    /// </summary>
    public class CMemberGrade
    {
        public int CmgId1 { get; set; }
        public string CmgName1 { get; set; }
        public int CmgStartPoint1 { get; set; }
        public float CmgDiscount1 { get; set; }
    }

    /// <summary>
    /// CardNum is text, the same type as CMembers.CmCardNum1; Money and Giving are separate
    /// decimals, and Status is free text.
    /// </summary>
    public class CMemberPayBills
    {
        public int Id { get; set; }
        public decimal Money { get; set; }
        public decimal Giving { get; set; }
        public string CardNum { get; set; }
        public int UserId { get; set; }
        public DateTime CreateTime { get; set; }
        public string Status { get; set; }
    }

    /// <summary>
    /// Members holds the same twelve values under m-prefixed names; this class adds CmMoney1 to
    /// them.
    /// </summary>
    public class CMembers
    {
        public string CmId1 { get; set; }
        public int CmgId1 { get; set; }
        public string CmCardNum1 { get; set; }
        public string CmName1 { get; set; }
        public string CmSex1 { get; set; }
        public int CmPoint1 { get; set; }
        public DateTime CmBirthday1 { get; set; }
        public string CmLinkphone1 { get; set; }
        public DateTime CmStartDate1 { get; set; }
        public string CmState1 { get; set; }
        public string CmRemark1 { get; set; }
        public string CmSpell1 { get; set; }
        /// <summary>
        /// CmMoney1 is a double, unlike the decimal money properties elsewhere in this file, so a
        /// value such as 0.1 is held only approximately.
        /// </summary>
        public double CmMoney1 { get; set; }
    }

    public class CMenusAttr
    {
        public int Id { get; set; }
        public int MenuId { get; set; }
        public string Name { get; set; }
        public decimal Price { get; set; }
    }

    /// <summary>
    /// CreateTime is text here, not a DateTime; DataFormat.FormatDateTime rewrites text it can read
    /// as a date into yyyy-MM-dd HH:mm:ss and leaves any other text as it is.
    /// </summary>
    public class COpenBills
    {
        public string CobId1 { get; set; }
        public string TName { get; set; }
        public string CmId1 { get; set; }
        /// <summary>
        /// The class works out none of these decimal amounts from the others; each is only what was
        /// set.
        /// </summary>
        public decimal CopMoney1 { get; set; }
        public decimal CopSavedMoney1 { get; set; }
        public decimal CopClientPay1 { get; set; }
        public decimal CopBackMoney1 { get; set; }
        public decimal CopCardPay1 { get; set; }
        public string CopRemark1 { get; set; }
        public string CopAddress1 { get; set; }
        public string CopTableRemark1 { get; set; }
        public string CopPayType1 { get; set; }
        public string CopPerson1 { get; set; }
        public string CreateTime { get; set; }
    }

    /// <summary>
    /// PointTimes is a float, and the two bools start as false until set.
    /// </summary>
    public class CParamSettings
    {
        public int PId { get; set; }
        public bool PrintCheckYes { get; set; }
        public bool PointCheckYes { get; set; }
        public float PointTimes { get; set; }
    }

    /// <summary>
    /// ProductID1 and ProductTypeID1 are int but CreateUserID is text; StoreID1 is text here but an
    /// int in CProductType.
    /// </summary>
    public class CProduct
    {
        public int ProductID1 { get; set; }
        public int ProductTypeID1 { get; set; }
        public string ProductName1 { get; set; }
        public string ProductBrand1 { get; set; }
        public string Vendor1 { get; set; }
        public string Unit1 { get; set; }
        public decimal Price1 { get; set; }
        public decimal RetailPrice1 { get; set; }
        public string StoreID1 { get; set; }
        public string CreateUserID { get; set; }
        public DateTime CreateDateTime1 { get; set; }
    }

    /// <summary>
    /// This class has no members, so an instance carries no data.
    /// </summary>
    public class CProductAttr
    {
    }

    public class CProductType
    {
        public int ProductTypeID1 { get; set; }
        public string ProductTypeName1 { get; set; }
        public string Comments1 { get; set; }
        public int StoreID1 { get; set; }
        public string CreateUserID1 { get; set; }
        public DateTime CreateDateTime1 { get; set; }
    }

    public class CRoles
    {
        public int CrId1 { get; set; }
        public string CrName1 { get; set; }
    }

    /// <summary>
    /// CrId1 has the name and int type of CRoles.CrId1, and the same name also appears in CRooms
    /// and CUsers; CmId1 is an int here but text in CMembers and COpenBills, so a shared name does
    /// not mean a shared type.
    /// </summary>
    public class CRolesMenu
    {
        public int CrId1 { get; set; }
        public int CmId1 { get; set; }
    }

    /// <summary>
    /// No check limits these values, so CrtLeastCost1, CrtMostNumber1 and CrtAmount1 can be set to
    /// zero or below.
    /// </summary>
    public class CRoomType
    {
        public int CrtId1 { get; set; }
        public string CrtName1 { get; set; }
        public decimal CrtLeastCost1 { get; set; }
        public int CrtMostNumber1 { get; set; }
        public int CrtAmount1 { get; set; }
    }

    /// <summary>
    /// CtrDate1, CtrNumber1 and Ceid1 are nullable, so each can hold no value, while CrtState1 and
    /// CobId1 are text that is null until set.
    /// </summary>
    public class CRooms
    {
        public int CrId1 { get; set; }
        public int CrtId1 { get; set; }
        public string CrName1 { get; set; }
        public string CrtState1 { get; set; }
        public string CobId1 { get; set; }
        public string CtrRemark1 { get; set; }
        public DateTime? CtrDate1 { get; set; }
        public int? CtrNumber1 { get; set; }
        /// <summary>
        /// Ceid1 is an int?, while CEmployees.CeId1 is a plain int, so a copy across needs a
        /// HasValue check or GetValueOrDefault, which gives 0 when there is no value.
        /// </summary>
        public int? Ceid1 { get; set; }
    }

    /// <summary>
    /// CsId1 is text, while CfsId1 and CeId1 are ints under the names CFillShops and CEmployees
    /// use.
    /// </summary>
    public class CStock
    {
        public string CsId1 { get; set; }
        public DateTime CsDate1 { get; set; }
        public int CfsId1 { get; set; }
        public int CeId1 { get; set; }
        public decimal CsMoney1 { get; set; }
        public string SRemark { get; set; }
    }

    /// <summary>
    /// The class does not work out MsMoney, so for 3 at 12.50 the 37.50 has to be set by the
    /// caller.
    /// </summary>
    public class CStockBillLists
    {
        public string SId { get; set; }
        public int MsId { get; set; }
        public decimal MsPrice { get; set; }
        public int MsAmount { get; set; }
        public decimal MsMoney { get; set; }
        public string MsRemark { get; set; }
    }

    public class CStorehouseType
    {
        public int CstId1 { get; set; }
        public string CstName1 { get; set; }
    }

    /// <summary>
    /// AccountDay, AccountStart and AccountEnd are three separate DateTimes, and no check ties them
    /// together.
    /// </summary>
    public class CTaccount_date
    {
        public DateTime AccountDay { get; set; }
        public DateTime AccountStart { get; set; }
        public DateTime AccountEnd { get; set; }
        public string createby { get; set; }
        public DateTime createtime { get; set; }
        public string updateby { get; set; }
        public DateTime updatetime { get; set; }
        public string ShopID { get; set; }
        public string obj1 { get; set; }
        public string obj2 { get; set; }
    }

    public class CUsers
    {
        public int CuId1 { get; set; }
        public string CuName1 { get; set; }
        public string CuPwd1 { get; set; }
        public string UnewPwd { get; set; }
        public string RealName { get; set; }
        public int CrId1 { get; set; }
        public int TokenId { get; set; }
        public int MachineId { get; set; }
    }

    /// <summary>
    /// OrderID is text here, although CDepot and CDepotStandard hold an int OrderID; the five
    /// payment parts are separate decimals that the class does not add up.
    /// </summary>
    public class CheckoutMethod
    {
        public string OrderID { get; set; }
        public decimal PaymentAmount { get; set; }
        public decimal CashPayment { get; set; }
        public decimal MSCardPayment { get; set; }
        public decimal BankCardPayment { get; set; }
        public decimal VoucherPayment { get; set; }
        public decimal GroupPurchasePayment { get; set; }
        public DateTime PaymentTime { get; set; }
    }

    /// <summary>
    /// ObID is text, like CDeleteBillItem.ObId, though the name is written with different case.
    /// </summary>
    public class CopPayType
    {
        public string ObID { get; set; }
        public string PTPayType { get; set; }
        public decimal PTMoney { get; set; }
    }

    /// <summary>
    /// mgId and mgStartPoint are ints, and Members.mgId has the same name and type.
    /// </summary>
    public class MemberGrade
    {
        public int mgId { get; set; }
        public string mgName { get; set; }
        public int mgStartPoint { get; set; }
        public double mgDiscount { get; set; }
    }

    public class Members
    {
        public string mId { get; set; }
        public int mgId { get; set; }
        public string mCardNum { get; set; }
        public string mName { get; set; }
        public string mSex { get; set; }
        public int mPoint { get; set; }
        public DateTime mBirthday { get; set; }
        public string mLinkphone { get; set; }
        public DateTime mStartDate { get; set; }
        public string mState { get; set; }
        public string mRemark { get; set; }
        public string mSpell { get; set; }
    }
}
