using NLog;
using System;
using Mimevan.Tools.Db.Local;
using Mimevan.Tools.DataBase.SQLite;

namespace PelmeDor.Common.GSD.Project.Dao
{
    /// <summary>
	/// GSD参数引用 DB上下文
	/// </summary>
    [AppRepository(Name = "Project.GSDParameterReferenceDbContext", Type = typeof(GSDParameterReferenceDbContext), DataSource = "Project")]
    public class GSDParameterReferenceDbContext : BaseSQLiteDbContext<PelmeDor.Common.GSD.Entity.GSDParameterReferenceEntity>
    { 
    }
}
