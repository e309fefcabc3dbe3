using NLog;
using System;
using Mimevan.Tools.Db.Local;
using Mimevan.Tools.DataBase.SQLite;

namespace PelmeDor.Common.GSD.Project.Dao
{
    /// <summary>
	/// GSD端口子模块 DB上下文
	/// </summary>
    [AppRepository(Name = "Project.GSDPortSubModuleDbContext", Type = typeof(GSDPortSubModuleDbContext), DataSource = "Project")]
    public class GSDPortSubModuleDbContext : BaseSQLiteDbContext<PelmeDor.Common.GSD.Entity.GSDPortSubModuleEntity>
    { 
    }
}
