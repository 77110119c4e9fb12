/*
 * Reads the title of one machine by id from evnotra_KC_MachineInfo, returning column 0 of the
 * first match.
 */
using EVNOTRA.DataAccess;


namespace DA
{
    public class MachineInfo
    {
      
        public static string GetMachineTitle(int Id)
        {
            string sql = "select top 1 title from evnotra_KC_MachineInfo where id=" + Id;
            return CommonSql.ExecuteSqlReturnColumnStrings(SqlDB.ConnBrilatorCanyin, sql, 0);
        }
    }
}
