/*
 * Registers a SQLite context for PLCVariableGroupEntity under the repository name
 * PLCVariableGroupDbContext. It adds no members of its own.
 */
using System;
using Mimevan.Tools.Db.Local;
using Mimevan.Tools.DataBase.SQLite;

namespace PelmeDor.Common.Dao
{
    [AppRepository(Name = "PLCVariableGroupDbContext", Type = typeof(PLCVariableGroupDbContext))]
    public class PLCVariableGroupDbContext : BaseSQLiteDbContext<PelmeDor.Common.Entity.PLCVariableGroupEntity>
    {
    }
}
