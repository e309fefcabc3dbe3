/*
 * Declares one SQLite database context for each ModBus table entity, each registered with the
 * repository attribute under its class name and as its own type. No class adds anything to
 * BaseSQLiteDbContext. The entity type argument alone ties each context to a table, whose name and
 * columns come from the Table and Column attributes in ModBusTable.cs. To add a table, add its
 * entity and one more empty subclass registered the same way.
 */
using System;
using Mimevan.Tools.Db.Local;
using Mimevan.Tools.DataBase.SQLite;
using PelmeDor.Common.Entity;

namespace PelmeDor.Common.Dao {

    /// <summary>
    /// The property context uses the single Name/Type form of the attribute, while the others list
    /// one name and one type in arrays.
    /// </summary>
    [AppRepository(Name = "ModBusPropertyDbContext", Type = typeof(ModBusPropertyDbContext))]
    public class ModBusPropertyDbContext : BaseSQLiteDbContext<ModBusPropertyEntity> {
    }

    [AppRepository(
    Names = new string[]
    {
        "ModBusCOMPortDbContext"
    },
    Types = new Type[]
    {
        typeof(ModBusCOMPortDbContext)
    })]
    public class ModBusCOMPortDbContext : BaseSQLiteDbContext<ModBusCOMPortEntity> {
    }

    [AppRepository(
    Names = new string[]
    {
        "ModBusDeviceDbContext"
    },
    Types = new Type[]
    {
        typeof(ModBusDeviceDbContext)
    })]
    public class ModBusDeviceDbContext : BaseSQLiteDbContext<ModBusDeviceEntity> {
    }

    [AppRepository(
    Names = new string[]
    {
        "ModBusStorageAreaDbContext"
    },
    Types = new Type[]
    {
        typeof(ModBusStorageAreaDbContext)
    })]
    public class ModBusStorageAreaDbContext : BaseSQLiteDbContext<ModBusStorageAreaEntity> {
    }

    /// <summary>
    /// The two relation contexts map the link tables that tie a variable to a storage area or to a
    /// group.
    /// </summary>
    [AppRepository(
    Names = new string[]
    {
        "ModBusStorageAreaRelationDbContext"
    },
    Types = new Type[]
    {
        typeof(ModBusStorageAreaRelationDbContext)
    })]
    public class ModBusStorageAreaRelationDbContext : BaseSQLiteDbContext<ModBusStorageAreaRelationEntity> {
    }

    [AppRepository(
    Names = new string[]
    {
        "ModBusVariableDbContext"
    },
    Types = new Type[]
    {
        typeof(ModBusVariableDbContext)
    })]
    public class ModBusVariableDbContext : BaseSQLiteDbContext<ModBusVariableEntity> {
    }

    [AppRepository(
    Names = new string[]
    {
        "ModBusVariableGroupDbContext"
    },
    Types = new Type[]
    {
        typeof(ModBusVariableGroupDbContext)
    })]
    public class ModBusVariableGroupDbContext : BaseSQLiteDbContext<ModBusVariableGroupEntity> {
    }

    [AppRepository(
    Names = new string[]
    {
        "ModBusVariableGroupRelationDbContext"
    },
    Types = new Type[]
    {
        typeof(ModBusVariableGroupRelationDbContext)
    })]
    public class ModBusVariableGroupRelationDbContext : BaseSQLiteDbContext<ModBusVariableGroupRelationEntity> {
    }
}
