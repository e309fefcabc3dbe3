/*
 * Registers a SQLite context for PLCVariableGroupRelationEntity under the repository name
 * PLCVariableGroupRelationDbContext. It adds no members of its own.
 */
using System;
using Mimevan.Tools.Db.Local;
using Mimevan.Tools.DataBase.SQLite;

namespace PelmeDor.Common.Dao
{
    [AppRepository(Name = "PLCVariableGroupRelationDbContext", Type = typeof(PLCVariableGroupRelationDbContext))]
    public class PLCVariableGroupRelationDbContext : BaseSQLiteDbContext<PelmeDor.Common.Entity.PLCVariableGroupRelationEntity>
    {
    }
}
