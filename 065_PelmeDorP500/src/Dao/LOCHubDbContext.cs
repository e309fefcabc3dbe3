/*
 * An empty SQLite context for LOCHubEntity, inheriting all its behavior from BaseSQLiteDbContext.
 */
using Mimevan.Tools.DataBase.SQLite;
using Mimevan.Tools.Db.Local;
using PelmeDor.P500.Entity;

namespace PelmeDor.P500.Dao {
    [AppRepository(Name = "LOCHubDbContext", Type = typeof(LOCHubDbContext))]
    public class LOCHubDbContext : BaseSQLiteDbContext<LOCHubEntity> {

    }
}
