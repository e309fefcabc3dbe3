using NLog;
using System;
using Mimevan.Tools.Db.Local;
using Mimevan.Tools.DataBase.SQLite;

namespace PelmeDor.Common.GSD.Project.Dao
{
    /// <summary>
	/// GSD输入DB上下文
	/// </summary>
    [AppRepository(Name = "Project.GSDInputDbContext", Type = typeof(GSDInputDbContext), DataSource = "Project")]
    public class GSDInputDbContext : BaseSQLiteDbContext<PelmeDor.Common.GSD.Entity.GSDInputEntity>
    { 
    }
}
