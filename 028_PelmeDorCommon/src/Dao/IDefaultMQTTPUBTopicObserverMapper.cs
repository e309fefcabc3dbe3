using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Dao
{
    //默认MQTT发布主题观察者数据库访问层接口
    public interface IDefaultMQTTPUBTopicObserverMapper
    {
        //更新主题
        int UpdateTopic(string topicId, string name);
    }
}
