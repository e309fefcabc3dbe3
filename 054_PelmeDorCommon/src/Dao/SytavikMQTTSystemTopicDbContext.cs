/*
 * Declares a SQLite context bound to SytavikMQTTSystemTopicEntity. Its empty body inherits all
 * behaviour from BaseSQLiteDbContext.
 */
using Mimevan.Tools.Db.Local;
using Mimevan.Tools.DataBase.SQLite;
using PelmeDor.Common.Entity;

namespace PelmeDor.Common.Dao
{
    [AppRepository(Names = new[] { "SytavikMQTTSystemTopicDbContext" }, Types = new[] { typeof(SytavikMQTTSystemTopicDbContext) })]
    public class SytavikMQTTSystemTopicDbContext : BaseSQLiteDbContext<SytavikMQTTSystemTopicEntity>
    {
    }
}
