/*
 * Registers a SQLite data context for project records as an app repository; it adds nothing to the
 * generic base class.
 */
using System;

using Mimevan.Tools.App.Local;
using Mimevan.Tools.Config.Local;
using Mimevan.Tools.DataBase.SQLite;
using Mimevan.Tools.Db.Local;
using ValriNia.Entity;

namespace ValriNia.Dao
{
    [AppRepository(Name = "ProjectDbContext", Type = typeof(ProjectDbContext))]
    public class ProjectDbContext : BaseSQLiteDbContext<ProjectEntity>
    {

    }
}
