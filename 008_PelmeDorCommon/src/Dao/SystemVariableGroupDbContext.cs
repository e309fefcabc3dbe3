/*
 * Database context for system_variable_groups rows, typed on SystemVariableGroupEntity through
 * BaseSQLiteDbContext.
 */
using Mimevan.Tools.Db.Local;
using Mimevan.Tools.DataBase.SQLite;
using PelmeDor.Common.Entity;

namespace PelmeDor.Common.Dao
{
    [AppRepository(Name = "SystemVariableGroupDbContext", Type = typeof(SystemVariableGroupDbContext))]
    public class SystemVariableGroupDbContext : BaseSQLiteDbContext<SystemVariableGroupEntity>
    {

    }
}
