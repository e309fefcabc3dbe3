using NLog;
using System;
using Mimevan.Tools.Db.Local;
using Mimevan.Tools.DataBase.SQLite;

namespace PelmeDor.Common.GSD.Project.Dao
{
	/// <summary>
	/// GSD位信息 DB上下文
	/// </summary>
    [AppRepository(Name = "Project.GSDBitDataDbContext", Type = typeof(GSDBitDataDbContext), DataSource = "Project")]
    public class GSDBitDataDbContext : BaseSQLiteDbContext<PelmeDor.Common.GSD.Entity.GSDBitDataEntity>
    { 
    }
}
