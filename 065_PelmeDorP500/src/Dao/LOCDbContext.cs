/*
 * An empty SQLite context for LOCEntity, inheriting all behavior from BaseSQLiteDbContext.
 */
using Mimevan.Tools.DataBase.SQLite;
using Mimevan.Tools.Db.Local;
using PelmeDor.P500.Entity;

namespace PelmeDor.P500.Dao {
    [AppRepository(Name = "LOCDbContext", Type = typeof(LOCDbContext))]
    public class LOCDbContext : BaseSQLiteDbContext<LOCEntity> {

    }
}
