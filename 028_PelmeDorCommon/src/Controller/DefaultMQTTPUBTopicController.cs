/*
 * Maps the /MQTT/Default/PUB route to the publish topic service. Each method hands its argument
 * straight to the service and returns what the service returns, with no checks of its own.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.Service;

namespace PelmeDor.Common.Controller
{
    /// <summary>
    /// This prefix combined with the GetTopicList URI gives the same path,
    /// /MQTT/Default/PUB/GetTopicList, that the publish topic builder requests with a device id.
    /// </summary>
    [AppControllerAttribute("/MQTT/Default/PUB")]
    public class DefaultMQTTPUBTopicController
    {
        /// <summary>
        /// 默认MQTT发布主题服务接口
        /// </summary>
        [AppResource("DefaultMQTTPUBTopicService")]
        public IDefaultMQTTPUBTopicService TopicService;

        /// <summary>
        /// 增加默认MQTT发布主题
        /// </summary>
        /// <param name="param">默认MQTT发布主题JSON对象</param>
        /// <returns>默认MQTT发布主题ID字符串</returns>
        [AppUri("AddTopic")]
        public string AddTopic([AppParameter] JToken param)
        {
            return TopicService.AddTopic(param);
        }

        /// <summary>
        /// 更新默认MQTT发布主题的QoS
        /// </summary>
        /// <param name="param">默认MQTT发布主题JSON对象</param>
        [AppUri("UpdateQoS")]
        public void UpdateQoS([AppParameter] JToken param)
        {
            TopicService.UpdateQoS(param);
        }

        /// <summary>
        /// 删除默认MQTT发布主题
        /// </summary>
        /// <param name="param">默认MQTT发布主题ID字符串</param>
        [AppUri("DeleteTopic")]
        public void DeleteTopic([AppParameter] string param)
        {
            // Takes a single topic id; no bulk delete by device is exposed for publish topics
            // here, unlike the subscription controller.
            TopicService.DeleteTopic(param);
        }

        /// <summary>
        /// 获取默认MQTT发布主题
        /// </summary>
        /// <param name="param">默认MQTT发布主题ID字符串</param>
        /// <returns>默认MQTT发布主题JSON对象</returns>
        [AppUri("GetTopic")]
        public JToken GetTopic([AppParameter] string param)
        {
            return TopicService.GetTopic(param);
        }

        /// <summary>
        /// 获取默认MQTT发布主题列表
        /// </summary>
        /// <param name="param">设备ID字符串</param>
        /// <returns>默认MQTT发布主题JSON数组</returns>
        [AppUri("GetTopicList")]
        public JArray GetTopicList([AppParameter] string param)
        {
            // The service's result is passed through as it is, so a null from the service reaches
            // the caller as null.
            return TopicService.GetTopicList(param);
        }
    }
}
