using System;
using Mimevan.Tools.Db.Local;
using Mimevan.Tools.DataBase.SQLite;
using PelmeDor.P700.Entity;

namespace PelmeDor.P700.Dao
{
    /// <summary>
    /// Slave设备表数据库处理.
    /// </summary>
    [AppRepository(Names = new string[] {"SlaveDeviceDbContext"}, Types = new Type[] {typeof(SlaveDeviceDbContext)})]
    public class SlaveDeviceDbContext : BaseSQLiteDbContext<SlaveDeviceEntity>
    {
    }
}
