/*
 * Registers a SQLite database context for DefaultMQTTVariableEntity rows under its repository
 * name; BaseSQLiteDbContext supplies everything it does.
 */
using Mimevan.Tools.Db.Local;
using Mimevan.Tools.DataBase.SQLite;
using PelmeDor.Common.Entity;

namespace PelmeDor.Common.Dao {
    [AppRepository(Name = "DefaultMQTTVariableDbContext", Type = typeof(DefaultMQTTVariableDbContext))]
    public class DefaultMQTTVariableDbContext : BaseSQLiteDbContext<DefaultMQTTVariableEntity> {
    }
}
