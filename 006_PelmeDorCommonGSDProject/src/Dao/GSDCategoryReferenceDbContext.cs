using NLog;
using System;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Db.Local;
using Mimevan.Tools.DataBase.SQLite;

namespace PelmeDor.Common.GSD.Project.Dao
{
    /// <summary>
	/// GSD类别引用	DB上下文
	/// </summary>
    [AppRepository(Name = "Project.GSDCategoryReferenceDbContext", Type = typeof(GSDCategoryReferenceDbContext), DataSource = "Project")]
    public class GSDCategoryReferenceDbContext : BaseSQLiteDbContext<PelmeDor.Common.GSD.Entity.GSDCategoryReferenceEntity>
    {
    }
}
