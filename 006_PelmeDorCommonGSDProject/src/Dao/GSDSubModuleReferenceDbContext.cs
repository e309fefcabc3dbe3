using NLog;
using System;
using Mimevan.Tools.Db.Local;
using Mimevan.Tools.DataBase.SQLite;

namespace PelmeDor.Common.GSD.Project.Dao
{
    /// <summary>
	/// GSD子模块引用 DB上下文
	/// </summary>
    [AppRepository(Name = "Project.GSDSubModuleReferenceDbContext", Type = typeof(GSDSubModuleReferenceDbContext), DataSource = "Project")]
    public class GSDSubModuleReferenceDbContext : BaseSQLiteDbContext<PelmeDor.Common.GSD.Entity.GSDSubModuleReferenceEntity>
    { 
    }
}
