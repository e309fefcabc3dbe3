using NLog;
using System;
using Mimevan.Tools.Db.Local;
using Mimevan.Tools.DataBase.SQLite;

namespace PelmeDor.Common.GSD.Project.Dao
{
    /// <summary>
	/// GSD引用 DB上下文
	/// </summary>
    [AppRepository(Name = "Project.GSDReferenceDbContext", Type = typeof(GSDReferenceDbContext), DataSource = "Project")]
    public class GSDReferenceDbContext : BaseSQLiteDbContext<PelmeDor.Common.GSD.Entity.GSDReferenceEntity>
    { 
    }
}
