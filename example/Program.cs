// A short example: makes the database through the SQL Server stand-in, then adds a dish type, a
// dish and a front bill number through the DA classes and reads them back.
using System;
using System.Data.SqlClient;
using System.IO;
using CashRegister.Common.Product;
using DA;

class Program
{
    static void Main()
    {
        TSqlEngine.CreateDatabase(SqlDB.ConnStrLaoDian, Path.Combine(AppContext.BaseDirectory, "db", "schema.sql"));
        using (DBMenuType types = new DBMenuType())
        {
            types.DBMenuTypeInsert("热菜");
            foreach (ProductClass c in types.DBMenuTypeQuery())
                Console.WriteLine("dish type " + c.ClassId + ": " + c.ClassTitle);
        }
        using (DBMenus menus = new DBMenus())
        {
            int id = menus.DBMenuInsert(new ProductSpu { ProductClassId = 1, ProductSpuTitle = "鱼香肉丝", CmsPrice1 = 28.5m });
            Console.WriteLine("dish " + id + " costs " + menus.DBMenusIDQueryID(id)[0].CmsPrice1);
        }
        using (DBFront front = new DBFront())
            Console.WriteLine("new front bill number: " + front.DBGetNewQT());
    }
}
