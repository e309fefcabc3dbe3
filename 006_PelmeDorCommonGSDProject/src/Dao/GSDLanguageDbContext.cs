using NLog;
using System;
using Mimevan.Tools.Db.Local;
using Mimevan.Tools.DataBase.SQLite;

namespace PelmeDor.Common.GSD.Project.Dao
{
    /// <summary>
	/// GSD语言 DB上下文
	/// </summary>
    [AppRepository(Name = "Project.GSDLanguageDbContext", Type = typeof(GSDLanguageDbContext), DataSource = "Project")]
    public class GSDLanguageDbContext : BaseSQLiteDbContext<PelmeDor.Common.GSD.Entity.GSDLanguageEntity>
    { 
    }
}
