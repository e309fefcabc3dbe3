using NLog;
using System;
using Mimevan.Tools.Db.Local;
using Mimevan.Tools.DataBase.SQLite;

namespace PelmeDor.Common.GSD.Project.Dao
{
    /// <summary>
	/// GSD子模块 DB上下文
	/// </summary>
    [AppRepository(Name = "Project.GSDSubModuleDbContext", Type = typeof(GSDSubModuleDbContext), DataSource = "Project")]
    public class GSDSubModuleDbContext : BaseSQLiteDbContext<PelmeDor.Common.GSD.Entity.GSDSubModuleEntity>
    { 
    }
}
