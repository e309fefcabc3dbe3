/*
 * An empty SQLite context for ChannelGroupEntity, declared through the array form of AppRepository
 * with one name and one type.
 */
using Mimevan.Tools.DataBase.SQLite;
using Mimevan.Tools.Db.Local;
using PelmeDor.P500.Entity;

namespace PelmeDor.P500.Dao {
    [AppRepository(Names = new string[] { "ChannelGroupDbContext" }, Types = new System.Type[] { typeof(ChannelGroupDbContext) })]
    public class ChannelGroupDbContext : BaseSQLiteDbContext<ChannelGroupEntity> {

    }
}
