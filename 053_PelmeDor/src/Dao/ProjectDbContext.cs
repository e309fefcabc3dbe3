/*
 * Registers a SQLite data context for ProjectEntity as repository ProjectDbContext; all of its
 * behaviour comes from the base class.
 */
using Mimevan.Tools.Db.Local;
using Mimevan.Tools.DataBase.SQLite;
using PelmeDor.Entity;

namespace PelmeDor.Dao
{
    [AppRepository(Name = "ProjectDbContext", Type = typeof(ProjectDbContext))]
    public class ProjectDbContext : BaseSQLiteDbContext<ProjectEntity>
    {
    }
}
