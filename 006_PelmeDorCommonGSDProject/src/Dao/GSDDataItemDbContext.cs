using NLog;
using System;
using Mimevan.Tools.Db.Local;
using Mimevan.Tools.DataBase.SQLite;

namespace PelmeDor.Common.GSD.Project.Dao
{
    /// <summary>
	/// GSD数据项 DB上下文
	/// </summary>
    [AppRepository(Name = "Project.GSDDataItemDbContext", Type = typeof(GSDDataItemDbContext), DataSource = "Project")]
    public class GSDDataItemDbContext : BaseSQLiteDbContext<PelmeDor.Common.GSD.Entity.GSDDataItemEntity>
    { 
    }
}
