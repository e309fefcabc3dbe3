/*
 * Registers a SQLite context for PLCVariableEntity under the repository name PLCVariableDbContext.
 * It adds no members of its own.
 */
using System;
using Mimevan.Tools.Db.Local;
using Mimevan.Tools.DataBase.SQLite;

namespace PelmeDor.Common.Dao
{
    [AppRepository(Name = "PLCVariableDbContext", Type = typeof(PLCVariableDbContext))]
    public class PLCVariableDbContext : BaseSQLiteDbContext<PelmeDor.Common.Entity.PLCVariableEntity>
    {
    }
}
