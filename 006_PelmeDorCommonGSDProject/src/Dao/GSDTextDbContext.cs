using NLog;
using System;
using Mimevan.Tools.Db.Local;
using Mimevan.Tools.DataBase.SQLite;

namespace PelmeDor.Common.GSD.Project.Dao
{
    /// <summary>
	/// GSD文本 DB上下文
	/// </summary>
    [AppRepository(Name = "Project.GSDTextDbContext", Type = typeof(GSDTextDbContext), DataSource = "Project")]
    public class GSDTextDbContext : BaseSQLiteDbContext<PelmeDor.Common.GSD.Entity.GSDTextEntity>
    {
    }
}
