/*
 * Registers a SQLite data context for ETHPortEntity records; every member is inherited from
 * BaseSQLiteDbContext.
 */
using Mimevan.Tools.Db.Local;
using Mimevan.Tools.DataBase.SQLite;
using PelmeDor.P500.Entity;

namespace PelmeDor.P500.Dao
{
    [AppRepository(Name = "ETHPortDbContext", Type = typeof(ETHPortDbContext))]
    public class ETHPortDbContext : BaseSQLiteDbContext<ETHPortEntity>
    {

    }
}
