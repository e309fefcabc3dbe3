using NLog;
using System;
using Mimevan.Tools.Db.Local;
using Mimevan.Tools.DataBase.SQLite;

namespace PelmeDor.Common.GSD.Project.Dao
{
    /// <summary>
	/// GSD工程 DB上下文
	/// </summary>
    [AppRepository(Name = "Project.GSDProjectDbContext", Type = typeof(GSDProjectDbContext), DataSource = "Project")]
    public class GSDProjectDbContext : BaseSQLiteDbContext<PelmeDor.Common.GSD.Entity.GSDProjectEntity>
    { 
    }
}
