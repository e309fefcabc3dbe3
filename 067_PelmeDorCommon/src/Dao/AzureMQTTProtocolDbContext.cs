/*
 * Registers a SQLite data context for the azure_mqtt_protocols entity under the name the protocol
 * service injects.
 */
using Mimevan.Tools.DataBase.SQLite;
using Mimevan.Tools.Db.Local;
using PelmeDor.Common.Entity;

namespace PelmeDor.Common.Dao
{
    [AppRepository(
        Name = "AzureMQTTProtocolDbContext",
        Type = typeof(AzureMQTTProtocolDbContext)
    )]
    public class AzureMQTTProtocolDbContext : BaseSQLiteDbContext<AzureMQTTProtocolEntity>
    {
    }
}
