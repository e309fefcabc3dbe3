/*
 * Registers a SQLite database context for value reference entities on the Project data source,
 * adding no members of its own.
 */
using PelmeDor.Common.GSD.Entity;
using Mimevan.Tools.Db.Local;
using Mimevan.Tools.DataBase.SQLite;

namespace PelmeDor.Common.GSD.Project.Dao
{
    [AppRepository(Name = "Project.GSDValueReferenceDbContext", Type = typeof(GSDValueReferenceDbContext), DataSource = "Project")]
    public class GSDValueReferenceDbContext : BaseSQLiteDbContext<GSDValueReferenceEntity>
    {
    }
}
