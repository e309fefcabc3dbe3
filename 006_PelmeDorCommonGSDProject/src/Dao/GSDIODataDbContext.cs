using NLog;
using System;
using Mimevan.Tools.Db.Local;
using Mimevan.Tools.DataBase.SQLite;

namespace PelmeDor.Common.GSD.Project.Dao
{
    /// <summary>
	/// GSD IOData DB上下文
	/// </summary>
    [AppRepository(Name = "Project.GSDIODataDbContext", Type = typeof(GSDIODataDbContext), DataSource = "Project")]
    public class GSDIODataDbContext : BaseSQLiteDbContext<PelmeDor.Common.GSD.Entity.GSDIODataEntity>
    { 
    }
}
