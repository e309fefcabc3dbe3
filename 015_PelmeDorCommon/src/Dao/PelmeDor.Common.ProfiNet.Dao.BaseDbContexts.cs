/*
 * Declares SQLite database contexts, one for each entity type. Each is an empty subclass of
 * BaseSQLiteDbContext closed over its entity, so all behaviour comes from the base class. Each
 * class carries an AppRepository attribute whose Name repeats the class name and whose Type is the
 * class itself. The mapper classes differ here, because their attributes list an interface.
 */
using Mimevan.Tools.Db.Local;
using Mimevan.Tools.DataBase.SQLite;
using PelmeDor.Common.Dao;
using PelmeDor.Common.Entity;

namespace PelmeDor.Common.Dao
{
    /// <summary>
    /// A new context follows the same pair: an empty subclass over the entity type and an attribute
    /// naming it.
    /// </summary>
    [AppRepository(Name = "ProfiNetModuleDbContext", Type = typeof(ProfiNetModuleDbContext))]
    public class ProfiNetModuleDbContext : BaseSQLiteDbContext<ProfiNetModuleEntity>
    {
    }

    [AppRepository(Name = "ProfiNetPortSubModuleDbContext", Type = typeof(ProfiNetPortSubModuleDbContext))]
    public class ProfiNetPortSubModuleDbContext : BaseSQLiteDbContext<ProfiNetPortSubModuleEntity>
    {
    }

    [AppRepository(Name = "ProfiNetSlaveDeviceDbContext", Type = typeof(ProfiNetSlaveDeviceDbContext))]
    public class ProfiNetSlaveDeviceDbContext : BaseSQLiteDbContext<ProfiNetSlaveDeviceEntity>
    {
    }

    [AppRepository(Name = "ProfiNetSlaveETHPortDbContext", Type = typeof(ProfiNetSlaveETHPortDbContext))]
    public class ProfiNetSlaveETHPortDbContext : BaseSQLiteDbContext<ProfiNetSlaveETHPortEntity>
    {
    }

    [AppRepository(Name = "ProfiNetSlaveInterfaceDbContext", Type = typeof(ProfiNetSlaveInterfaceDbContext))]
    public class ProfiNetSlaveInterfaceDbContext : BaseSQLiteDbContext<ProfiNetSlaveInterfaceEntity>
    {
    }

    [AppRepository(Name = "ProfiNetSubModuleDbContext", Type = typeof(ProfiNetSubModuleDbContext))]
    public class ProfiNetSubModuleDbContext : BaseSQLiteDbContext<ProfiNetSubModuleEntity>
    {
    }

    /// <summary>
    /// System submodule hubs and the plain submodule hubs below use separate entity types, each
    /// with its own context.
    /// </summary>
    [AppRepository(Name = "ProfiNetSystemSubModuleHubDbContext", Type = typeof(ProfiNetSystemSubModuleHubDbContext))]
    public class ProfiNetSystemSubModuleHubDbContext : BaseSQLiteDbContext<ProfiNetSystemSubModuleHubEntity>
    {
    }

    [AppRepository(Name = "ProfiNetSubModuleHubDbContext", Type = typeof(ProfiNetSubModuleHubDbContext))]
    public class ProfiNetSubModuleHubDbContext : BaseSQLiteDbContext<ProfiNetSubModuleHubEntity>
    {
    }
}
