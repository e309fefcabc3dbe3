/*
 * An empty SQLite context for ChannelVariableEntity; everything it does comes from
 * BaseSQLiteDbContext.
 */
using Mimevan.Tools.DataBase.SQLite;
using Mimevan.Tools.Db.Local;
using PelmeDor.P500.Entity;

namespace PelmeDor.P500.Dao {
    [AppRepository(Name = "ChannelVariableDbContext", Type = typeof(ChannelVariableDbContext))]
    public class ChannelVariableDbContext : BaseSQLiteDbContext<ChannelVariableEntity> {

    }
}
