using System;
using Mimevan.Tools.Db.Local;
using Mimevan.Tools.DataBase.SQLite;
using PelmeDor.P700.Entity;

namespace PelmeDor.P700.Dao
{
    /// <summary>
    /// 从站COM协议表数据库处理.
    /// </summary>
    [AppRepository(Names = new string[] {"SlaveCOMProtocolDbContext"}, Types = new Type[] {typeof(SlaveCOMProtocolDbContext)})]
    public class SlaveCOMProtocolDbContext : BaseSQLiteDbContext<SlaveCOMProtocolEntity>
    {
    }
}
