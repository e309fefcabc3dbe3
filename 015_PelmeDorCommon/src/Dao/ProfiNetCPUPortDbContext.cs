/*
 * Declares the repository class for ProfiNetCPUPortEntity rows on the SQLite base context,
 * registered under its own class name.
 */
using Mimevan.Tools.DataBase.SQLite;
using PelmeDor.Common.Entity;

namespace PelmeDor.Common.Dao
{
    [Mimevan.Tools.Db.Local.AppRepository(Name = nameof(ProfiNetCPUPortDbContext), Type = typeof(ProfiNetCPUPortDbContext))]
    public class ProfiNetCPUPortDbContext : BaseSQLiteDbContext<ProfiNetCPUPortEntity>{ }
}
