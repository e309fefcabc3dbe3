using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Dao
{
    //默认MQTT订阅主题数据库访问层接口
    public interface IDefaultMQTTSUBTopicMapper
    {
        //修改服务质量
        int UpdateQoS(string topicId, string qos);
    }
}
