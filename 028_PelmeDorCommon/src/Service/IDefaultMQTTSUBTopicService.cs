using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    /*
     * IDefaultMQTTSUBTopicService接口定义了与默认MQTT订阅主题相关的服务契约，包括：
     * 1. AddTopic(JToken param)   添加默认MQTT订阅主题
     * 2. UpdateQoS(JToken param)  修改默认MQTT订阅主题的服务质量
     * 3. DeleteTopic(string param)  删除默认MQTT订阅主题
     * 4. DeleteTopicList(string param)   批量删除默认MQTT订阅主题
     * 5. GetTopic(string param)  获取指定的默认MQTT订阅主题
     * 6. GetTopicList(string param) 获取默认MQTT订阅主题列表
     */
    public interface IDefaultMQTTSUBTopicService
    {
        //返回字符串结果
        //add
        string AddTopic(JToken param);

        //paramType: JToken    
        //修改默认MQTT订阅主题的服务质量
        //update
        void UpdateQoS(JToken param);

        //paramType: string
        //delete
        void DeleteTopic(string param);

        //paramType: string
        //delete
        void DeleteTopicList(string param);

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
