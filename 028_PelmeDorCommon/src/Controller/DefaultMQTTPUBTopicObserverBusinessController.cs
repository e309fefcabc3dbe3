/*
 * Routes UpdateTopic under /Business/Observer/MQTT/Default/PUB to the publish topic observer
 * business service, passing the topic JSON through unchanged.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.Service;

namespace PelmeDor.Common.Controller
{
    [AppControllerAttribute("/Business/Observer/MQTT/Default/PUB")]
    public class DefaultMQTTPUBTopicObserverBusinessController
    {
        /// <summary>
        /// 默认MQTT发布主题观察者业务服务接口
        /// </summary>
        [AppResource("DefaultMQTTPUBTopicObserverBusinessService")]
        public IDefaultMQTTPUBTopicObserverBusinessService TopicService;

        /// <summary>
        /// 设置默认MQTT发布主题
        /// </summary>
        /// <param name="param">默认MQTT发布主题JSON对象</param>
        [AppUri("UpdateTopic")]
        public void UpdateTopic([AppParameter] JToken param)
        {
            // No value is returned, so the caller gets no result back from the update.
            TopicService.UpdateTopic(param);
        }
    }
}
