using NLog;
using System;
using Mimevan.Tools.Db.Local;
using Mimevan.Tools.DataBase.SQLite;

namespace PelmeDor.Common.GSD.Project.Dao
{
    /// <summary>
	/// GSD时间特征 DB上下文
	/// </summary>
    [AppRepository(Name = "Project.GSDTimingPropertiesDbContext", Type = typeof(GSDTimingPropertiesDbContext), DataSource = "Project")]
    public class GSDTimingPropertiesDbContext : BaseSQLiteDbContext<PelmeDor.Common.GSD.Entity.GSDTimingPropertiesEntity>
    { 
    }
}
