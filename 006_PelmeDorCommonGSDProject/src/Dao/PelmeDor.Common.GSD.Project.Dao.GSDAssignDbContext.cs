/*
 * Registers a SQLite database context for assign entities on the Project data source, with nothing
 * beyond its base.
 */
using PelmeDor.Common.GSD.Entity;
using Mimevan.Tools.Db.Local;
using Mimevan.Tools.DataBase.SQLite;

namespace PelmeDor.Common.GSD.Project.Dao
{
    [AppRepository(Name = "Project.GSDAssignDbContext", Type = typeof(GSDAssignDbContext), DataSource = "Project")]
    public class GSDAssignDbContext : BaseSQLiteDbContext<GSDAssignEntity>
    {
    }
}
