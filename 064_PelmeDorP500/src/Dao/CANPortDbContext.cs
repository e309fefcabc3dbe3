/*
 * Registers a SQLite data context for CAN port entities, inheriting all behavior from
 * BaseSQLiteDbContext.
 */
using Mimevan.Tools.Db.Local;
using Mimevan.Tools.DataBase.SQLite;
using PelmeDor.P500.Entity;

namespace PelmeDor.P500.Dao
{
    [AppRepository(Name = "CANPortDbContext", Type = typeof(CANPortDbContext))]
    public class CANPortDbContext : BaseSQLiteDbContext<CANPortEntity>
    {

    }
}
