/*
 * Registers a SQLite database context for DefaultMQTTSUBTopicEntity rows under its repository
 * name, with all behaviour taken from BaseSQLiteDbContext.
 */
using Mimevan.Tools.Db.Local;
using Mimevan.Tools.DataBase.SQLite;
using PelmeDor.Common.Entity;

namespace PelmeDor.Common.Dao {
    [AppRepository(Name = "DefaultMQTTSUBTopicDbContext", Type = typeof(DefaultMQTTSUBTopicDbContext))]
    public class DefaultMQTTSUBTopicDbContext : BaseSQLiteDbContext<DefaultMQTTSUBTopicEntity> {
    }
}
