using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    /*
     * IDefaultMQTTPUBTopicService接口定义了与默认MQTT发布主题相关的服务契约，包括：
     * 1. AddTopic(JToken param)   添加默认MQTT发布主题
     * 2. UpdateQoS(JToken param)  修改默认MQTT发布主题的服务质量
     * 3. DeleteTopic(string param)   - 删除默认MQTT发布主题
     * 4. GetTopic(string param)  获取指定的默认MQTT发布主题
     * 5. GetTopicList(string param) 获取默认MQTT发布主题列表
     */
    public interface IDefaultMQTTPUBTopicService
    {
        //返回字符串结果
        //add
        string AddTopic(JToken param);

        //paramType: JToken    
        //修改默认MQTT发布主题的服务质量
        //update
        void UpdateQoS(JToken param);

        //paramType: string
        //delete
        void DeleteTopic(string param);

        //paramType: string
        //返回的类型为主题
        //get
        JToken GetTopic(string param);

        //paramType：string
        //返回的类型为主题列表数组
        //getList
        JArray GetTopicList(string param);
    }
}
