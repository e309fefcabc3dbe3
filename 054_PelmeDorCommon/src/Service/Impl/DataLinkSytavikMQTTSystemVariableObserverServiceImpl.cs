/*
 * Propagates an edit of a system variable to two places, one after the other. First a trimmed copy
 * with DataId, OPC, DefaultValue and Description goes to the CALVOMEX UpdateVariable endpoint.
 * Then the untouched request token goes to the Default observer endpoint. The two requests are
 * independent: a failure in the first is only logged and the second is still sent, so the two
 * sides can end up disagreeing with no error raised to the caller.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "DataLinkSytavikMQTTSystemVariableObserverService", Type = typeof(IDataLinkSytavikMQTTSystemVariableObserverService))]
    public class DataLinkSytavikMQTTSystemVariableObserverServiceImpl : IDataLinkSytavikMQTTSystemVariableObserverService
    {
        [AppResource] public IEventServerClient ServerClient;

        private static Logger log = LogManager.GetCurrentClassLogger();

        public void UpdateVariable(JToken param)
        {
            log.Debug("修改创恒MQTT系统变量...");
            string variableId = param.Value<string>("VariableId");
            // A missing OPC key reads as false, and false is then written to the group service
            // instead of the field being omitted.
            bool OPC = param.Value<bool>("OPC");
            string defaultValue = param.Value<string>("DefaultValue");
            string description = param.Value<string>("Description");

            log.Debug("调用全局变量管理模块修改全局变量");
            JToken update = new JObject();
            update["DataId"] = variableId;
            update["OPC"] = OPC;
            update["DefaultValue"] = defaultValue;
            update["Description"] = description;
            ServerClient.CreateRequest("/CALVOMEX/Observer/UpdateVariable", update)
                  .Success(_ =>
                  {
                      log.Debug("全局变量管理模块成功修改全局变量");
                  })
                  .Error(ex =>
                  {
                      log.Error(ex, "全局变量管理模块未能成功修改全局变量");
                  })
                  .Request();
            log.Debug("调用数据库模块修改创恒MQTT系统变量");
            // param is forwarded exactly as received, with its original VariableId key, not the
            // DataId copy built above.
            ServerClient.CreateRequest("/Observer/MQTT/Default/UpdateVariable", param)
                  .Success(_ =>
                  {
                      log.Debug("数据库模块成功修改创恒MQTT系统变量");
                  })
                  .Error(ex =>
                  {
                      log.Error(ex, "数据库模块未能成功修改创恒MQTT系统变量");
                  })
                  .Request();
            log.Debug("修改完成");
        }
    }
}
