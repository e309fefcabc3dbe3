/*
 * Declares the repository class for ProfiNetCPURealTimeSettingEntity rows on the SQLite base
 * context; AppRepository registers it under the class name, not the file name.
 */
using Mimevan.Tools.DataBase.SQLite;
using PelmeDor.Common.Entity;

namespace PelmeDor.Common.Dao
{
    [Mimevan.Tools.Db.Local.AppRepository(Name = nameof(ProfiNetCPURealTimeSettingDbContext), Type = typeof(ProfiNetCPURealTimeSettingDbContext))]
    public class ProfiNetCPURealTimeSettingDbContext : BaseSQLiteDbContext<ProfiNetCPURealTimeSettingEntity>{ }
}
