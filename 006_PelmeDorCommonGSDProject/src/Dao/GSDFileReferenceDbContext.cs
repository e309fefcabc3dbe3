using NLog;
using System;
using Mimevan.Tools.Db.Local;
using Mimevan.Tools.DataBase.SQLite;

namespace PelmeDor.Common.GSD.Project.Dao
{
    /// <summary>
	/// GSD文件引用 DB上下文
	/// </summary>
    [AppRepository(Name = "Project.GSDFileReferenceDbContext", Type = typeof(GSDFileReferenceDbContext), DataSource = "Project")]
    public class GSDFileReferenceDbContext : BaseSQLiteDbContext<PelmeDor.Common.GSD.Entity.GSDFileReferenceEntity>
    { 
    }
}
