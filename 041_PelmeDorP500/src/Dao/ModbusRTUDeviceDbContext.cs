/*
 * Registers a SQLite database context for ModbusRTUDeviceEntity rows under the repository name
 * ModbusRTUDeviceDbContext.
 */
using Mimevan.Tools.Db.Local;
using Mimevan.Tools.DataBase.SQLite;

namespace PelmeDor.P500.Dao
{
    [AppRepository(Name = "ModbusRTUDeviceDbContext", Type = typeof(ModbusRTUDeviceDbContext))]
    public class ModbusRTUDeviceDbContext : BaseSQLiteDbContext<PelmeDor.P500.Entity.ModbusRTUDeviceEntity>
    {
    }
}
