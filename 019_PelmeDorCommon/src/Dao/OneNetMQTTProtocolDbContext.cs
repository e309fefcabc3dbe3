namespace PelmeDor.Common.Dao {

    using Mimevan.Tools.Db.Local;
    using Mimevan.Tools.DataBase.SQLite;
    using PelmeDor.Common.Entity;

    /// <summary>
    /// 中国移动MQTT协议的数据上下文类
    /// </summary>
    [AppRepository(Name = "OneNetMQTTProtocolDbContext", Type = typeof(OneNetMQTTProtocolDbContext))]
    public class OneNetMQTTProtocolDbContext : BaseSQLiteDbContext<OneNetMQTTProtocolEntity> {

    }
}
