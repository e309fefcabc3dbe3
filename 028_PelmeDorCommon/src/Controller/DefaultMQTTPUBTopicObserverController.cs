/*
 * Routes UpdateTopic under /Observer/MQTT/Default/PUB to the publish topic observer service, with
 * no handling of its own.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.Service;

namespace PelmeDor.Common.Controller
{
    /// <summary>
    /// This prefix differs from the business observer controller's only by the leading /Business
    /// segment.
    /// </summary>
    [AppControllerAttribute("/Observer/MQTT/Default/PUB")]
    public class DefaultMQTTPUBTopicObserverController
    {
        /// <summary>
        /// 默认MQTT发布主题观察者服务接口
        /// </summary>
        [AppResource("DefaultMQTTPUBTopicObserverService")]
        public IDefaultMQTTPUBTopicObserverService TopicService;

        /// <summary>
        /// 设置默认MQTT发布主题
        /// </summary>
        /// <param name="param">默认MQTT发布主题JSON对象</param>
        [AppUri("UpdateTopic")]
        public void UpdateTopic([AppParameter] JToken param)
        {
            TopicService.UpdateTopic(param);
        }
    }
}
