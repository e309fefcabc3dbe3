using Mimevan.Tools.DataBase.SQLite;
using Mimevan.Tools.Db.Local;
using PelmeDor.Common.Entity;

namespace PelmeDor.Common.Dao
{
    /**
     * 阿里云MQTT协议数据库串。
     */
    [AppRepositoryAttribute(Name = "AliyunMQTTProtocolDbContext", Type = typeof(AliyunMQTTProtocolDbContext))]
    public class AliyunMQTTProtocolDbContext : BaseSQLiteDbContext<AliyunMQTTProtocolEntity>
    {
        
    }
}
