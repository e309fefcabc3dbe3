using System;
using Mimevan.Tools.Db.Local;
using Mimevan.Tools.DataBase.SQLite;
using PelmeDor.P700.Entity;

namespace PelmeDor.P700.Dao
{
    /// <summary>
    /// ETH协议表数据库处理.
    /// </summary>
    [AppRepository(Names = new string[] {"ETHProtocolDbContext"}, Types = new Type[] {typeof(ETHProtocolDbContext)})]
    public class ETHProtocolDbContext : BaseSQLiteDbContext<ETHProtocolEntity>
    {
    }
}
