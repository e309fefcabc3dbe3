/*
 * Applies one edited channel record. It copies five fields into a payload for the global variable
 * module, then sends the caller's original param unchanged to the database module. The two
 * requests run one after the other, and a failure in either is only logged.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;

namespace PelmeDor.P500.Service.Impl
{
    [AppService(Name = "DataLinkChannelObserverService", Type = typeof(IDataLinkChannelObserverService))]
    public class DataLinkChannelObserverServiceImpl : IDataLinkChannelObserverService
    {
        private static Logger log = LogManager.GetCurrentClassLogger();
        #region Event Bus

        [AppResource]
        public IEventServerClient ServerClient;

        #endregion


        public void UpdateChannel(JToken param)
        {
            log.Debug("修改通道...");

            // Fields are read by key without validation. Missing keys simply flow into the payload
            // below.
            var channelId = param.Value<string>("ChannelId");
            var channelName = param.Value<string>("Name");
            var channelOpcFlag = param.Value<bool>("OPC");
            var channelDefaultValue = param.Value<string>("DefaultValue");
            var channelDescription = param.Value<string>("Description");

            log.Debug("调用全局变量管理模块修改通道的全局变量");
            // ChannelId is re-keyed as DataId for this module, and any field of param not copied
            // here is not sent.
            var calvomexParam = new JObject();
            calvomexParam["DataId"] = channelId;
            calvomexParam["Name"] = channelName;
            calvomexParam["OPC"] = channelOpcFlag;
            calvomexParam["DefaultValue"] = channelDefaultValue;
            calvomexParam["Description"] = channelDescription;
            ServerClient.CreateRequest("/CALVOMEX/Observer/UpdateVariable", calvomexParam)
                .Success(_ => {
                    log.Debug("全局变量管理模块成功修改通道的全局变量");
                })
                .Error(ex => {
                    log.Error(ex, "全局变量管理模块未能成功修改通道的全局变量");
                })
                .Request();

            log.Debug("调用数据库模块修改通道");
            // Unlike the first request, the database call receives the original param with
            // ChannelId and all its other fields, not the reduced payload.
            ServerClient.CreateRequest("/Observer/Channel/UpdateChannel", param)
                .Success(_ => {
                    log.Debug("数据库模块成功修改通道");
                })
                .Error(ex => {
                    log.Error(ex, "数据库模块未能成功修改通道");
                })
                .Request();
            
            log.Debug("修改完成");
        }
    }
}
