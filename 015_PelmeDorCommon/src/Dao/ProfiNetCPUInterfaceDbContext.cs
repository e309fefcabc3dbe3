/*
 * Declares the repository class for ProfiNetCPUInterfaceEntity rows on the SQLite base context,
 * registered by AppRepository under its class name.
 */
using Mimevan.Tools.DataBase.SQLite;
using PelmeDor.Common.Entity;

namespace PelmeDor.Common.Dao
{
    [Mimevan.Tools.Db.Local.AppRepository(Name = nameof(ProfiNetCPUInterfaceDbContext), Type = typeof(ProfiNetCPUInterfaceDbContext))]
    public class ProfiNetCPUInterfaceDbContext : BaseSQLiteDbContext<ProfiNetCPUInterfaceEntity>{ }
}
