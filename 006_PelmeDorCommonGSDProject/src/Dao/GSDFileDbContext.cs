using NLog;
using System;
using Mimevan.Tools.Db.Local;
using Mimevan.Tools.DataBase.SQLite;

namespace PelmeDor.Common.GSD.Project.Dao
{
    /// <summary>
	/// GSD文件 DB上下文
	/// </summary>
    [AppRepository(Name = "Project.GSDFileDbContext", Type = typeof(GSDFileDbContext), DataSource = "Project")]
    public class GSDFileDbContext : BaseSQLiteDbContext<PelmeDor.Common.GSD.Entity.GSDFileEntity>
    {
    }
}
