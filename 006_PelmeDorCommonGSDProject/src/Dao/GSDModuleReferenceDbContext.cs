using NLog;
using System;
using Mimevan.Tools.Db.Local;
using Mimevan.Tools.DataBase.SQLite;


namespace PelmeDor.Common.GSD.Project.Dao
{
    /// <summary>
	/// GSD模块引用 DB上下文
	/// </summary>
    [AppRepository(Name = "Project.GSDModuleReferenceDbContext", Type = typeof(GSDModuleReferenceDbContext), DataSource = "Project")]
    public class GSDModuleReferenceDbContext : BaseSQLiteDbContext<PelmeDor.Common.GSD.Entity.GSDModuleReferenceEntity>
    { 
    }
}
