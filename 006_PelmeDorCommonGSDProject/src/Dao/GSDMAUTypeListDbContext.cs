using NLog;
using System;
using Mimevan.Tools.Db.Local;
using Mimevan.Tools.DataBase.SQLite;

namespace PelmeDor.Common.GSD.Project.Dao
{
    /// <summary>
	/// GSDMAUTypeList	DB上下文
	/// </summary>
    [AppRepository(Name = "Project.GSDMAUTypeListDbContext", Type = typeof(GSDMAUTypeListDbContext), DataSource = "Project")]
    public class GSDMAUTypeListDbContext : BaseSQLiteDbContext<PelmeDor.Common.GSD.Entity.GSDMAUTypeListEntity>
    {
    }
}
