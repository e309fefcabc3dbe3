/*
 * Registers a SQLite data context for COMPortEntity records; its behavior comes entirely from the
 * base class.
 */
using Mimevan.Tools.Db.Local;
using Mimevan.Tools.DataBase.SQLite;
using PelmeDor.P500.Entity;

namespace PelmeDor.P500.Dao
{
    [AppRepository(Name = "COMPortDbContext", Type = typeof(COMPortDbContext))]
    public class COMPortDbContext : BaseSQLiteDbContext<COMPortEntity>
    {

    }
}
