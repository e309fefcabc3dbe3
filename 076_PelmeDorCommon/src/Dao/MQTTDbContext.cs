/*
 * Registers the SQLite database context that stores MQTTEntity rows, under the repository name
 * MQTTDbContext.
 */
using Mimevan.Tools.DataBase.SQLite;
using Mimevan.Tools.Db.Local;
using PelmeDor.Common.Entity;

namespace PelmeDor.Common.Dao
{

    [AppRepository(Name = "MQTTDbContext", Type = typeof(MQTTDbContext))]
    public class MQTTDbContext : BaseSQLiteDbContext<MQTTEntity>
    {
    }

}
