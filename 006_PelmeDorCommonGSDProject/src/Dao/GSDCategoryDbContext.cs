using NLog;
using System;
using Mimevan.Tools.Db.Local;
using Mimevan.Tools.DataBase.SQLite;

namespace PelmeDor.Common.GSD.Project.Dao
{
    /// <summary>
	/// GSDCategory	DB上下文
	/// </summary>
    [AppRepository(Name = "Project.GSDCategoryDbContext", Type = typeof(GSDCategoryDbContext), DataSource = "Project")]
    public class GSDCategoryDbContext : BaseSQLiteDbContext<PelmeDor.Common.GSD.Entity.GSDCategoryEntity>
    {  
    }
}
