/*
 * Registers the SQLite database context for ProjectEntity rows under the repository name
 * ProjectDbContext.
 */
using Mimevan.Tools.Db.Local;
using Mimevan.Tools.DataBase.SQLite;
using PelmeDor.P500.Entity;

namespace PelmeDor.P500.Dao
{
    [AppRepository(Name = "ProjectDbContext", Type = typeof(ProjectDbContext))]
    public class ProjectDbContext : BaseSQLiteDbContext<ProjectEntity>
    {
    }
}
