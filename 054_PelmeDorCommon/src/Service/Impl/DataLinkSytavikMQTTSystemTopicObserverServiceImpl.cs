/*
 * Forwards a system topic's new name to the CALVOMEX group service. UpdateTopic copies TopicId
 * (renamed DataId) and Name into a fresh object and sends one UpdateGroup request. Success and
 * failure are both only logged, so the method finishes the same way whatever the outcome.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "DataLinkSytavikMQTTSystemTopicObserverService", Type = typeof(IDataLinkSytavikMQTTSystemTopicObserverService))]
    public class DataLinkSytavikMQTTSystemTopicObserverServiceImpl : IDataLinkSytavikMQTTSystemTopicObserverService
    {
        /// <summary>
        /// Never assigned here; it is set from outside through the AppResource attribute and is the
        /// only route this class has to the group service.
        /// </summary>
        [AppResource] public IEventServerClient ServerClient;

        private static Logger log = LogManager.GetCurrentClassLogger();

        public void UpdateTopic(JToken param)
        {
            log.Debug("修改创恒MQTT系统主题...");
            string topicId = param.Value<string>("TopicId");
            string name = param.Value<string>("Name");

            log.Debug("调用全局变量管理模块修改全局分组");
            // An absent TopicId or Name reads as null and goes out as a JSON null value.
            JToken update = new JObject();
            update["DataId"] = topicId;
            update["Name"] = name;
            ServerClient.CreateRequest("/CALVOMEX/Observer/UpdateGroup", update)
                  .Success(_ =>
                  {
                      log.Debug("全局变量管理模块成功修改全局分组");
                  })
                  .Error(ex =>
                  {
                      log.Error(ex, "全局变量管理模块未能成功修改全局分组");
                  })
                  .Request();
            log.Debug("修改完成");
        }
    }
}
