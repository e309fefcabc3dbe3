using NLog;
using System;
using Mimevan.Tools.Db.Local;
using Mimevan.Tools.DataBase.SQLite;

namespace PelmeDor.Common.GSD.Project.Dao
{
    /// <summary>
	/// GSD模块 DB上下文
	/// </summary>
    [AppRepository(Name = "Project.GSDModuleDbContext", Type = typeof(GSDModuleDbContext), DataSource = "Project")]
    public class GSDModuleDbContext : BaseSQLiteDbContext<PelmeDor.Common.GSD.Entity.GSDModuleEntity>
    {
    }
}
