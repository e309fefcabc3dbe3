/*
 * Maps the /MQTT/Default/SUB route to the subscription topic service. Each method forwards its
 * argument unchanged and returns the service's result. It offers the same operations as the
 * publish controller plus a bulk delete by device.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.Service;

namespace PelmeDor.Common.Controller
{
    /// <summary>
    /// This prefix combined with the GetTopicList URI matches the path that the subscription topic
    /// builder requests with a device id.
    /// </summary>
    [AppControllerAttribute("/MQTT/Default/SUB")]
    public class DefaultMQTTSUBTopicController
    {
        /// <summary>
        /// 默认MQTT订阅主题服务接口
        /// </summary>
        [AppResource("DefaultMQTTSUBTopicService")]
        public IDefaultMQTTSUBTopicService TopicService;

        /// <summary>
        /// 增加默认MQTT订阅主题
        /// </summary>
        /// <param name="param">默认MQTT订阅主题JSON对象</param>
        /// <returns>默认MQTT订阅主题ID字符串</returns>
        [AppUri("AddTopic")]
        public string AddTopic([AppParameter] JToken param)
        {
            return TopicService.AddTopic(param);
        }

        /// <summary>
        /// 更新默认MQTT订阅主题的QoS
        /// </summary>
        /// <param name="param">默认MQTT订阅主题JSON对象</param>
        [AppUri("UpdateQoS")]
        public void UpdateQoS([AppParameter] JToken param)
        {
            TopicService.UpdateQoS(param);
        }

        /// <summary>
        /// 删除默认MQTT订阅主题
        /// </summary>
        /// <param name="param">默认MQTT订阅主题ID字符串</param>
        [AppUri("DeleteTopic")]
        public void DeleteTopic([AppParameter] string param)
        {
            // Removes one topic by its id.
            TopicService.DeleteTopic(param);
        }

        /// <summary>
        /// 删除默认MQTT订阅主题列表
        /// </summary>
        /// <param name="param">设备ID字符串</param>
        [AppUri("DeleteTopicList")]
        public void DeleteTopicList([AppParameter] string param)
        {
            // Here the argument is a device id rather than a topic id, so this call removes the
            // device's topic list as a whole.
            TopicService.DeleteTopicList(param);
        }

        /// <summary>
        /// 获取默认MQTT订阅主题
        /// </summary>
        /// <param name="param">默认MQTT订阅主题ID字符串</param>
        /// <returns>默认MQTT订阅主题JSON对象</returns>
        [AppUri("GetTopic")]
        public JToken GetTopic([AppParameter] string param)
        {
            return TopicService.GetTopic(param);
        }

        /// <summary>
        /// 获取默认MQTT订阅主题列表
        /// </summary>
        /// <param name="param">设备ID字符串</param>
        /// <returns>默认MQTT订阅主题JSON数组</returns>
        [AppUri("GetTopicList")]
        public JArray GetTopicList([AppParameter] string param)
        {
            // The service's result is passed through as it is, including null.
            return TopicService.GetTopicList(param);
        }
    }
}
