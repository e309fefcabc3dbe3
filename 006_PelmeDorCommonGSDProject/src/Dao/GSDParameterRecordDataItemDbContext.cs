using NLog;
using System;
using Mimevan.Tools.Db.Local;
using Mimevan.Tools.DataBase.SQLite;

namespace PelmeDor.Common.GSD.Project.Dao
{
    /// <summary>
	/// GSDParameterRecordDataItem	DB上下文
	/// </summary>
    [AppRepository(Name = "Project.GSDParameterRecordDataItemDbContext", Type = typeof(GSDParameterRecordDataItemDbContext), DataSource = "Project")]
    public class GSDParameterRecordDataItemDbContext : BaseSQLiteDbContext<PelmeDor.Common.GSD.Entity.GSDParameterRecordDataItemEntity>
    { 
    }
}
