/*
 * Declares a SQLite context bound to SytavikMQTTVariableEntity. Its empty body inherits all
 * behaviour from BaseSQLiteDbContext.
 */
using Mimevan.Tools.Db.Local;
using Mimevan.Tools.DataBase.SQLite;
using PelmeDor.Common.Entity;

namespace PelmeDor.Common.Dao
{
    [AppRepository(Names = new[] { "SytavikMQTTVariableDbContext" }, Types = new[] { typeof(SytavikMQTTVariableDbContext) })]
    public class SytavikMQTTVariableDbContext : BaseSQLiteDbContext<SytavikMQTTVariableEntity>
    {
    }
}
