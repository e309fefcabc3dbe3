/*
 * Registers a SQLite database context for sub-slot item entities on the Project data source,
 * adding no members of its own.
 */
using PelmeDor.Common.GSD.Entity;
using Mimevan.Tools.Db.Local;
using Mimevan.Tools.DataBase.SQLite;

namespace PelmeDor.Common.GSD.Project.Dao
{
    [AppRepository(Name = "Project.GSDSubSlotItemDbContext", Type = typeof(GSDSubSlotItemDbContext), DataSource = "Project")]
    public class GSDSubSlotItemDbContext : BaseSQLiteDbContext<GSDSubSlotItemEntity>
    {
    }
}
