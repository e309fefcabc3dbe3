/*
 * Registers a SQLite context for PLCStorageAreaEntity under the repository name
 * PLCStorageAreaDbContext. It adds no members of its own.
 */
using System;
using Mimevan.Tools.Db.Local;
using Mimevan.Tools.DataBase.SQLite;

namespace PelmeDor.Common.Dao
{
    [AppRepository(Name = "PLCStorageAreaDbContext", Type = typeof(PLCStorageAreaDbContext))]
    public class PLCStorageAreaDbContext : BaseSQLiteDbContext<PelmeDor.Common.Entity.PLCStorageAreaEntity>
    {
    }
}
