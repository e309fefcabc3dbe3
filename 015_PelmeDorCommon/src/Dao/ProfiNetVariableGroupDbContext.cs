/*
 * Declares the repository class for ProfiNetVariableGroupEntity rows on the SQLite base context,
 * registered by AppRepository under its class name.
 */
using Mimevan.Tools.DataBase.SQLite;
using PelmeDor.Common.Entity;

namespace PelmeDor.Common.Dao
{
    [Mimevan.Tools.Db.Local.AppRepository(Name = nameof(ProfiNetVariableGroupDbContext), Type = typeof(ProfiNetVariableGroupDbContext))]
    public class ProfiNetVariableGroupDbContext : BaseSQLiteDbContext<ProfiNetVariableGroupEntity>{ }
}
