/*
 * Registers a SQLite database context for DefaultMQTTPUBTopicEntity rows under its repository
 * name; all of its behaviour comes from BaseSQLiteDbContext.
 */
using Mimevan.Tools.Db.Local;
using Mimevan.Tools.DataBase.SQLite;
using PelmeDor.Common.Entity;

namespace PelmeDor.Common.Dao {
    [AppRepository(Name = "DefaultMQTTPUBTopicDbContext", Type = typeof(DefaultMQTTPUBTopicDbContext))]
    public class DefaultMQTTPUBTopicDbContext : BaseSQLiteDbContext<DefaultMQTTPUBTopicEntity> {
    }
}
