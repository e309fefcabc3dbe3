using NLog;
using System;
using Mimevan.Tools.Db.Local;
using Mimevan.Tools.DataBase.SQLite;

namespace PelmeDor.Common.GSD.Project.Dao
{
    /// <summary>
	/// GSD文本引用 DB上下文
	/// </summary>
    [AppRepository(Name = "Project.GSDTextReferenceDbContext", Type = typeof(GSDTextReferenceDbContext), DataSource = "Project")]
    public class GSDTextReferenceDbContext : BaseSQLiteDbContext<PelmeDor.Common.GSD.Entity.GSDTextReferenceEntity>
    { 
    }
}
