using NLog;
using System;
using Mimevan.Tools.Db.Local;
using Mimevan.Tools.DataBase.SQLite;

namespace PelmeDor.Common.GSD.Project.Dao
{
    /// <summary>
	/// GSD输出 DB上下文
	/// </summary>
    [AppRepository(Name = "Project.GSDOutputDbContext", Type = typeof(GSDOutputDbContext), DataSource = "Project")]
    public class GSDOutputDbContext : BaseSQLiteDbContext<PelmeDor.Common.GSD.Entity.GSDOutputEntity>
    { 
    }
}
