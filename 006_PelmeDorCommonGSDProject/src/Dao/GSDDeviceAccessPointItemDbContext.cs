using NLog;
using System;
using Mimevan.Tools.Db.Local;
using Mimevan.Tools.DataBase.SQLite;

namespace PelmeDor.Common.GSD.Project.Dao
{
    /// <summary>
	/// GSDDeviceAccessPointItem	DB上下文
	/// </summary>
    [AppRepository(Name = "Project.GSDDeviceAccessPointItemDbContext", Type = typeof(GSDDeviceAccessPointItemDbContext), DataSource = "Project")]
    public class GSDDeviceAccessPointItemDbContext : BaseSQLiteDbContext<PelmeDor.Common.GSD.Entity.GSDDeviceAccessPointItemEntity>
    {
    }
}
