/*
 * Registers a SQLite database context for value entities on the Project data source, with nothing
 * beyond its base.
 */
using PelmeDor.Common.GSD.Entity;
using Mimevan.Tools.Db.Local;
using Mimevan.Tools.DataBase.SQLite;

namespace PelmeDor.Common.GSD.Project.Dao
{
    [AppRepository(Name = "Project.GSDValueDbContext", Type = typeof(GSDValueDbContext), DataSource = "Project")]
    public class GSDValueDbContext : BaseSQLiteDbContext<GSDValueEntity>
    {
    }
}
