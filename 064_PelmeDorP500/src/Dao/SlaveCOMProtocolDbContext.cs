/*
 * Registers a SQLite data context for SlaveCOMProtocolEntity records; all behavior is inherited
 * from BaseSQLiteDbContext.
 */
using Mimevan.Tools.Db.Local;
using Mimevan.Tools.DataBase.SQLite;
using PelmeDor.P500.Entity;

namespace PelmeDor.P500.Dao
{
    [AppRepository(Names = new string[] { "SlaveCOMProtocolDbContext" }, Types = new System.Type[] { typeof(SlaveCOMProtocolDbContext) })]
    public class SlaveCOMProtocolDbContext : BaseSQLiteDbContext<SlaveCOMProtocolEntity>
    {

    }
}
