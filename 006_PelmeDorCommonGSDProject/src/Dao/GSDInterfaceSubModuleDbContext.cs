using NLog;
using System;
using Mimevan.Tools.Db.Local;
using Mimevan.Tools.DataBase.SQLite;

namespace PelmeDor.Common.GSD.Project.Dao
{
    /// <summary>
	/// GSD接口子模块 DB上下文
	/// </summary>
    [AppRepository(Name = "Project.GSDInterfaceSubModuleDbContext", Type = typeof(GSDInterfaceSubModuleDbContext), DataSource = "Project")]
    public class GSDInterfaceSubModuleDbContext : BaseSQLiteDbContext<PelmeDor.Common.GSD.Entity.GSDInterfaceSubModuleEntity>
    { 
    }
}
