/*
 * Declares a SQLite context bound to SytavikMQTTSUBTopicEntity. Its empty body inherits all
 * behaviour from BaseSQLiteDbContext.
 */
using Mimevan.Tools.Db.Local;
using Mimevan.Tools.DataBase.SQLite;
using PelmeDor.Common.Entity;

namespace PelmeDor.Common.Dao
{
    [AppRepository(Names = new[] { "SytavikMQTTSUBTopicDbContext" }, Types = new[] { typeof(SytavikMQTTSUBTopicDbContext) })]
    public class SytavikMQTTSUBTopicDbContext : BaseSQLiteDbContext<SytavikMQTTSUBTopicEntity>
    {
    }
}
