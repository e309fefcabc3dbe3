using NLog;
using System;
using Mimevan.Tools.Db.Local;
using Mimevan.Tools.DataBase.SQLite;

namespace PelmeDor.Common.GSD.Project.Dao
{
    /// <summary>
	/// GSDMAUTypeItem	DB上下文
	/// </summary>
    [AppRepository(Name = "Project.GSDMAUTypeItemDbContext", Type = typeof(GSDMAUTypeItemDbContext), DataSource = "Project")]
    public class GSDMAUTypeItemDbContext : BaseSQLiteDbContext<PelmeDor.Common.GSD.Entity.GSDMAUTypeItemEntity>
    {
    }
}
