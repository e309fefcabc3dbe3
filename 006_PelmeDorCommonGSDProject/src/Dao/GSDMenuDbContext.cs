using NLog;
using System;
using Mimevan.Tools.Db.Local;
using Mimevan.Tools.DataBase.SQLite;

namespace PelmeDor.Common.GSD.Project.Dao
{
    /// <summary>
	/// GSD菜单 DB上下文
	/// </summary>
    [AppRepository(Name = "Project.GSDMenuDbContext", Type = typeof(GSDMenuDbContext), DataSource = "Project")]
    public class GSDMenuDbContext : BaseSQLiteDbContext<PelmeDor.Common.GSD.Entity.GSDMenuEntity>
    { 
    }
}
