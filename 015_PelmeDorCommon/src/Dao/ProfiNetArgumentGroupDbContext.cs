/*
 * Declares the repository class for ProfiNetArgumentGroupEntity rows on the SQLite base context,
 * registered by AppRepository under its class name.
 */
using Mimevan.Tools.DataBase.SQLite;
using PelmeDor.Common.Entity;

namespace PelmeDor.Common.Dao
{
    [Mimevan.Tools.Db.Local.AppRepository(Name = nameof(ProfiNetArgumentGroupDbContext), Type = typeof(ProfiNetArgumentGroupDbContext))]
    public class ProfiNetArgumentGroupDbContext : BaseSQLiteDbContext<ProfiNetArgumentGroupEntity>{ }
}
