using NLog;
using System;
using Mimevan.Tools.Db.Local;
using Mimevan.Tools.DataBase.SQLite;

namespace PelmeDor.Common.GSD.Project.Dao
{
    /// <summary>
	/// GSD IO配置数据 DB上下文
	/// </summary>
    [AppRepository(Name = "Project.GSDIOConfigDataDbContext", Type = typeof(GSDIOConfigDataDbContext), DataSource = "Project")]
    public class GSDIOConfigDataDbContext : BaseSQLiteDbContext<PelmeDor.Common.GSD.Entity.GSDIOConfigDataEntity>
    { 
    }
}
