using NLog;
using System;
using Mimevan.Tools.Db.Local;
using Mimevan.Tools.DataBase.SQLite;

namespace PelmeDor.Common.GSD.Project.Dao
{
    /// <summary>
	/// GSD菜单引用 DB上下文
	/// </summary>
    [AppRepository(Name = "Project.GSDMenuReferenceDbContext", Type = typeof(GSDMenuReferenceDbContext), DataSource = "Project")]
    public class GSDMenuReferenceDbContext : BaseSQLiteDbContext<PelmeDor.Common.GSD.Entity.GSDMenuReferenceEntity>
    { 
    }
}
