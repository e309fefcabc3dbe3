/*
 * Declares the repository class for ProfiNetInterfaceSubModuleEntity rows on the SQLite base
 * context, with AppRepository giving its class name and type.
 */
using Mimevan.Tools.DataBase.SQLite;
using PelmeDor.Common.Entity;

namespace PelmeDor.Common.Dao
{
    [Mimevan.Tools.Db.Local.AppRepository(Name = nameof(ProfiNetInterfaceSubModuleDbContext), Type = typeof(ProfiNetInterfaceSubModuleDbContext))]
    public class ProfiNetInterfaceSubModuleDbContext : BaseSQLiteDbContext<ProfiNetInterfaceSubModuleEntity> { }
}
