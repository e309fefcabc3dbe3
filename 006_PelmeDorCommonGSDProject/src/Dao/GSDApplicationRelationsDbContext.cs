using NLog;
using System;
using Mimevan.Tools.Db.Local;
using Mimevan.Tools.DataBase.SQLite;

namespace PelmeDor.Common.GSD.Project.Dao
{
    /// <summary>
	/// GSD应用程序关系DB上下文
	/// </summary>
    [AppRepository(Name = "Project.GSDApplicationRelationsDbContext", Type = typeof(GSDApplicationRelationsDbContext), DataSource = "Project")]
    public class GSDApplicationRelationsDbContext : BaseSQLiteDbContext<PelmeDor.Common.GSD.Entity.GSDApplicationRelationsEntity>
    { 
    }
}
