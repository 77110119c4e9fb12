-- The database of the cash register: every table, column and stored procedure that the DA
-- classes use, in T-SQL. Batches are split at GO lines.

create table CheckoutMethod(OrderID varchar(50), PaymentAmount money, CashPayment money, MSCardPayment money,
    BankCardPayment money, VoucherPayment money, GroupPurchasePayment money, PaymentTime datetime)
create table T_ACCOUNT_DATE(ID int identity(1,1) primary key, AccountDay datetime, AccountStart datetime, AccEnd datetime,
    createuser nvarchar(50), createtime datetime, updateby nvarchar(50), updatetime datetime, ShopID nvarchar(50),
    obj1 nvarchar(50), obj2 nvarchar(50), TokenId int, MachineId int)
create table BillConsume(obId varchar(20), msId int, msAmount int, msMoney money, msTime datetime, msRemark varchar(50))
create table Bom(BomID int identity(1,1) primary key, BomName nvarchar(50), BomVersion nvarchar(50), menuID int, storeID nvarchar(50),
    comments nvarchar(200), createUserID int, createDateTime datetime, userName nvarchar(50), menuName nvarchar(50))
create table BomDetail(BomDetailID int identity(1,1) primary key, BomID int, productID int, unit nvarchar(20), Qty int)
create table productReceiveOrder(orderID int identity(1,1) primary key, orderNO nvarchar(50), storeID nvarchar(50), createUserID int,
    createDateTime datetime, userName nvarchar(50))
create table productReceiveOrderDetail(detailID int identity(1,1) primary key, orderID int, productID int, Qty int)
create table productStock(stockID int identity(1,1) primary key, storeID nvarchar(50), productID int, Qty decimal(18,2))
create table Product(ProductID int identity(1,1) primary key, ProductTypeID int, ProductName nvarchar(50), ProductBrand nvarchar(50),
    Vendor nvarchar(50), Unit nvarchar(20), ProductPrice money, RetailPrice money, StoreID nvarchar(50), CreateUserID nvarchar(50),
    CreateDateTime datetime)
create table ProductType(ProductTypeID int identity(1,1) primary key, ProductTypeName nvarchar(50), Comments nvarchar(200), StoreID int,
    CreateUserID nvarchar(50), CreateDateTime datetime)
create table Destines(dId int identity(1,1) primary key, dCName nvarchar(20), dCLinkphone nvarchar(30), rtName nvarchar(20),
    tName nvarchar(20), dStartTime datetime, dRemark nvarchar(50))
create table EmployeeType(etId int identity(1,1) primary key, etName nvarchar(10))
create table Employees(eId int identity(1,1) primary key, eName nvarchar(20), eSpell nvarchar(20), eSex nchar(2), etId int,
    eLinkphone nvarchar(30), eIDCard nvarchar(18), eWorkDate datetime, eImage image, eRemark nvarchar(50), sId int)
create table FillShops(fsId int identity(1,1) primary key, fsName nvarchar(50), fsSpell nvarchar(50), fsLinkman nvarchar(20),
    fsLinkphone nvarchar(30), fsAddress nvarchar(100), fsRemark nvarchar(50))
create table tkf_KC_OpenBills(obId varchar(50), TName nvarchar(20), mId nvarchar(50), opMoney money, opSaveMoney money,
    opClientPay money, opBackMoney money, opRemark nvarchar(100), opAddress nvarchar(100), opCardPay money, opTableMark nvarchar(100),
    OpPayType nvarchar(50), opPerson int, opDeleteFlag char(1) default ('0'),
    deleted bit default (0), CreateTime datetime default (getdate()), TokenId int, MachineId int)
create table tkf_KC_Front(fId int identity(1,1) primary key, tId varchar(50), msId int, msAmount int, msMoney money,
    msTime datetime, msTaste nvarchar(20), createtime datetime, TokenId int, MachineId int)
create table tkf_KC_OpPayType(ptId int identity(1,1) primary key, obID varchar(50), PTPaytype nvarchar(50), PTMoney money,
    PTTime datetime, obj1 nvarchar(50), obj2 nvarchar(50), obj3 nvarchar(50), TokenId int, MachineId int)
create table tkf_KC_DeleteBillItem(Id int identity(1,1) primary key, obId varchar(50), msId int, Number int, TotalMoney money,
    PayType nvarchar(50), DeleteTime datetime, Operator nvarchar(50), TokenId int, MachineId int)
create table tkf_KC_Members(mId varchar(50) primary key, mgId int, mCardNum nvarchar(50), mName nvarchar(20), mSex nchar(2),
    mPoint int default (0), mBirthday datetime, mLinkphone nvarchar(30), mStartDate datetime, mState nvarchar(10),
    mRemark nvarchar(100), mSpell nvarchar(20), mMoney money default (0), mAddress1 nvarchar(100), mAddress2 nvarchar(100),
    mAddress3 nvarchar(100))
create table MemberGrade(mgId int identity(1,1) primary key, mgName nvarchar(20), mgStartPoint int, mgDiscount float)
create table MemberPayBills(Id int identity(1,1) primary key, Money money, Giving money, CardNum nvarchar(50), UserId int,
    CreateTime datetime, Status varchar(10))
create table Users(uId int identity(1,1) primary key, uName varchar(20), uPwd varchar(30), rId int, RealName varchar(20),
    TokenId int, MachineId int)
create table Roles(rId int identity(1,1) primary key, rName nvarchar(20))
create table RolesMenu(rId int, mId int, rmRemark nvarchar(50))
create table menusTiao(mId int identity(1,1) primary key, mName nvarchar(50))
create table Controls(cId int identity(1,1) primary key, cControlName nvarchar(50), mId int)
create table Rooms(rId int identity(1,1) primary key, rName nvarchar(10), rtId int, rtState nvarchar(10), obId varchar(20),
    rtDate datetime, rtNumber int, eId int, rtRemark nvarchar(50))
create table RoomType(rtId int identity(1,1) primary key, rtName nvarchar(20), rtLeastCost money, rtMostNumber int, rtAmount int)
create table Stock(sId varchar(20), sDate datetime, fsId int, eId int, sMoney money, sRemark varchar(50))
create table StockBillLists(sId varchar(20), msId int, msPrice money, msAmount int, msMoney money, msRemark varchar(50))
create table tkf_KC_StorehouseType(stId int identity(1,1) primary key, stName nvarchar(20))
create table tkf_KC_MenuType(mtId int identity(1,1) primary key, mtName nvarchar(10), TokenId int, MachineId int)
create table tkf_KC_Menus(msId int identity(1,1) primary key, TokenId int, MachineId int, mtId int, msName nvarchar(50),
    msSpell nvarchar(50), msUnit nvarchar(10), msPrice money, msScalar int, msCost money, msMoney money, stId int, sId int,
    msGuQing bit, Taste nvarchar(100), msVipPrice money)
create table tkf_KC_MenusAttr(Id int identity(1,1) primary key, MenuId int, Name nvarchar(50), Price money)
create table tkf_kc_ParamSettings(pId int identity(1,1) primary key, printCheckYes bit, pointCheckYes bit, pointTimes float)
create table evnotra_KC_MachineInfo(id int identity(1,1) primary key, title nvarchar(50))
create table ContractOrderNo(title nvarchar(100) primary key, lastNo int)
-- The evnotra_KC_ names are the same tables as the tkf_KC_ names.
create synonym evnotra_KC_OpenBills for tkf_KC_OpenBills
create synonym evnotra_KC_Front for tkf_KC_Front
create synonym evnotra_KC_OpPayType for tkf_KC_OpPayType
create synonym evnotra_KC_Members for tkf_KC_Members
create synonym evnotra_KC_StorehouseType for tkf_KC_StorehouseType
create synonym evnotra_KC_MenuType for tkf_KC_MenuType
create synonym evnotra_KC_Menus for tkf_KC_Menus
GO
-- A new number for the title given, one more than the last one handed out for it.
create procedure GetContractOrderNo @title nvarchar(100), @result int output
as
begin
    select @result = lastNo + 1 from ContractOrderNo where title = @title
    if @result is null
    begin
        set @result = 1
        insert into ContractOrderNo(title, lastNo) values(@title, 1)
    end
    else
        update ContractOrderNo set lastNo = @result where title = @title
end
GO
-- A new bill number: ZD, today as yyyyMMdd, then the highest four-digit ending of the day's bill
-- numbers plus one, so that after a delete no number in use is handed out again.
create procedure pro_getNewZD @id varchar(20) output
as
begin
    declare @day varchar(8)
    declare @n int
    set @day = convert(varchar(8), getdate(), 112)
    select @n = isnull(max(convert(int, right(obId, 4))), 0) from evnotra_KC_OpenBills where obId like 'ZD' + @day + '%'
    set @id = 'ZD' + @day + right('0000' + convert(varchar(4), @n + 1), 4)
end
GO
-- A new member number: HY, today as yyyyMMdd, then the highest four-digit ending of the day's member
-- numbers plus one.
create procedure pro_getNewHYZD @id varchar(20) output
as
begin
    declare @day varchar(8)
    declare @n int
    set @day = convert(varchar(8), getdate(), 112)
    select @n = isnull(max(convert(int, right(mId, 4))), 0) from tkf_KC_Members where mId like 'HY' + @day + '%'
    set @id = 'HY' + @day + right('0000' + convert(varchar(4), @n + 1), 4)
end
GO
-- A new purchase number: CG, today as yyyyMMdd, then the day's purchase count plus one.
create procedure pro_getNewCG @id varchar(20) output
as
begin
    declare @day varchar(8)
    declare @n int
    set @day = convert(varchar(8), getdate(), 112)
    select @n = count(*) from Stock where sId like 'CG' + @day + '%'
    set @id = 'CG' + @day + right('0000' + convert(varchar(4), @n + 1), 4)
end
GO
create procedure Pro_InsertNewUser @uName varchar(20), @RealName varchar(20), @uPwd nvarchar(20), @rId int
as
    insert into Users(uName, RealName, uPwd, rId) values(@uName, @RealName, @uPwd, @rId)
GO
-- Suppliers whose name holds the text given.
create procedure pro_QueryGys @name nvarchar(50)
as
    select * from FillShops where fsName like '%' + @name + '%'
GO
create procedure DelGys @fsId int
as
    delete from FillShops where fsId = @fsId
GO
create procedure pro_InsertNewGys @fsName nvarchar(50), @fsLinkman nvarchar(20), @fsLinkphone nvarchar(30),
    @fsAddress nvarchar(100), @fsRemark nvarchar(50)
as
    insert into FillShops(fsName, fsLinkman, fsLinkphone, fsAddress, fsRemark)
    values(@fsName, @fsLinkman, @fsLinkphone, @fsAddress, @fsRemark)
GO
-- The dishes ordered on a room bill.
create procedure pro_BillListbb @zdId varchar(20)
as
    select m.msName, m.msPrice, b.msAmount, b.msMoney, b.msTime, b.msRemark
    from BillConsume b inner join evnotra_KC_Menus m on m.msId = b.msId where b.obId = @zdId
GO
-- The dishes ordered on a front bill.
create procedure pro_QTBillListbb @zdId varchar(50)
as
    select m.msName, m.msPrice, f.msAmount, f.msMoney, f.msTime, f.msTaste
    from evnotra_KC_Front f inner join evnotra_KC_Menus m on m.msId = f.msId where f.tId = @zdId
GO
-- The amount of a room bill so far: the sum of its ordered lines.
create procedure pro_getZDMoney @zdId varchar(20), @sMoney varchar(10) output
as
    select @sMoney = convert(varchar(10), isnull(sum(msMoney), 0)) from BillConsume where obId = @zdId
GO
-- When the guests of a room came: the time the room was opened.
create procedure pro_getComeTimes @rtName varchar(10), @comeTime datetime output
as
    select @comeTime = rtDate from Rooms where rName = @rtName
GO
-- Takes points off a member card for a bill.
create procedure pro_MemberPointReduce @mCardNum varchar(50), @mPoint int, @obId varchar(50)
as
    update tkf_KC_Members set mPoint = mPoint - @mPoint where mCardNum = @mCardNum
GO
-- Adds the points that a payment earns to a member: one point for each unit of money paid.
create procedure pro_InsertMemberPB @mId nvarchar(50), @moneyPay float
as
    update tkf_KC_Members set mPoint = mPoint + convert(int, @moneyPay) where mId = @mId
GO
-- Takes a number of one dish off a front bill, records it in tkf_KC_DeleteBillItem and returns the
-- money taken off.
create procedure pro_DeleteBillItem @obId varchar(50), @msId int, @number int, @operator nvarchar(50), @return money output
as
begin
    declare @price money
    select @price = msPrice from evnotra_KC_Menus where msId = @msId
    set @return = isnull(@price, 0) * @number
    update evnotra_KC_Front set msAmount = msAmount - @number, msMoney = msMoney - @return where tId = @obId and msId = @msId
    insert into tkf_KC_DeleteBillItem(obId, msId, Number, TotalMoney, PayType, DeleteTime, Operator)
    values(@obId, @msId, @number, @return, '', getdate(), @operator)
end
