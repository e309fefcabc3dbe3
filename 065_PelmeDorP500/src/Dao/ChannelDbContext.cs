/*
 * An empty SQLite context for ChannelEntity whose behavior all comes from BaseSQLiteDbContext.
 */
using Mimevan.Tools.DataBase.SQLite;
using Mimevan.Tools.Db.Local;
using PelmeDor.P500.Entity;

namespace PelmeDor.P500.Dao {
    [AppRepository(Name = "ChannelDbContext", Type = typeof(ChannelDbContext))]
    public class ChannelDbContext : BaseSQLiteDbContext<ChannelEntity> {

    }
}
