using Mimevan.Tools.Db.Local;
using Mimevan.Tools.DataBase.SQLite;
using PelmeDor.Common.Entity;

namespace PelmeDor.Common.Dao
{
    /// <summary>
    /// 施耐德MQTT协议数据库上下文.
    /// </summary>
    [AppRepository(Name = "ZallanexMQTTProtocolDbContext", Type = typeof(ZallanexMQTTProtocolDbContext))]
    public class ZallanexMQTTProtocolDbContext : BaseSQLiteDbContext<ZallanexMQTTProtocolEntity>
    {
    }
}
