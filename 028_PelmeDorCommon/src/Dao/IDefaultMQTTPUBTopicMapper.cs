using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Dao
{
    //默认MQTT发布主题数据库访问层接口
    public interface IDefaultMQTTPUBTopicMapper
    {
        //修改服务质量
        int UpdateQoS(string topicId, string qos);
    }
}
