using NLog;
using System;
using Mimevan.Tools.Db.Local;
using Mimevan.Tools.DataBase.SQLite;

namespace PelmeDor.Common.GSD.Project.Dao
{
    /// <summary>
	/// 数据长度引用 DB上下文
	/// </summary>
    [AppRepository(Name = "Project.GSDDataLengthReferenceDbContext", Type = typeof(GSDDataLengthReferenceDbContext), DataSource = "Project")]
    public class GSDDataLengthReferenceDbContext : BaseSQLiteDbContext<PelmeDor.Common.GSD.Entity.GSDDataLengthReferenceEntity>
    { 
    }
}
