/*
 * Registers a SQLite context for PLCDeviceEntity under the repository name PLCDeviceDbContext. It
 * adds no members of its own.
 */
using System;
using Mimevan.Tools.Db.Local;
using Mimevan.Tools.DataBase.SQLite;

namespace PelmeDor.Common.Dao
{
    [AppRepository(Name = "PLCDeviceDbContext", Type = typeof(PLCDeviceDbContext))]
    public class PLCDeviceDbContext : BaseSQLiteDbContext<PelmeDor.Common.Entity.PLCDeviceEntity>
    {
    }
}
