/*
 * Declares the repository class for ProfiNetArgumentEntity rows on the SQLite base context,
 * registered under its own name.
 */
using Mimevan.Tools.DataBase.SQLite;
using PelmeDor.Common.Entity;

namespace PelmeDor.Common.Dao
{
    [Mimevan.Tools.Db.Local.AppRepository(Name = nameof(ProfiNetArgumentDbContext), Type = typeof(ProfiNetArgumentDbContext))]
    public class ProfiNetArgumentDbContext : BaseSQLiteDbContext<ProfiNetArgumentEntity>{ }
}
