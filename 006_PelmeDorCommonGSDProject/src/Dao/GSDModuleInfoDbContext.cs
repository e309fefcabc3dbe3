using NLog;
using System;
using Mimevan.Tools.Db.Local;
using Mimevan.Tools.DataBase.SQLite;

namespace PelmeDor.Common.GSD.Project.Dao
{
    /// <summary>
	/// GSD模块INFO DB上下文
	/// </summary>
    [AppRepository(Name = "Project.GSDModuleInfoDbContext", Type = typeof(GSDModuleInfoDbContext), DataSource = "Project")]
    public class GSDModuleInfoDbContext : BaseSQLiteDbContext<PelmeDor.Common.GSD.Entity.GSDModuleInfoEntity>
    { 
    }
}
