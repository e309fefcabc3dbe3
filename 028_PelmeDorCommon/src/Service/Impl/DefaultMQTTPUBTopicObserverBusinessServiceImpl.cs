/*
 * Forwards a publish-topic update, given as a JToken, unchanged to the service injected as
 * DataLinkDefaultMQTTPUBTopicObserverService; no checking or conversion happens here.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service.Impl {
    [AppService(Name = "DefaultMQTTPUBTopicObserverBusinessService", Type = typeof(IDefaultMQTTPUBTopicObserverBusinessService))]
    public class DefaultMQTTPUBTopicObserverBusinessServiceImpl : IDefaultMQTTPUBTopicObserverBusinessService {
        [AppResource("DataLinkDefaultMQTTPUBTopicObserverService")]
        public IDataLinkDefaultMQTTPUBTopicObserverService TopicService;

        public void UpdateTopic(JToken param) {
            TopicService.UpdateTopic(param);
        }
    }
}
