/*
 * Applies one edited channel variable record. It copies five fields into a payload for the global
 * variable module, then sends the caller's original param unchanged to the database module. The
 * two requests run in sequence, and a failure in either is only logged.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;

namespace PelmeDor.P500.Service.Impl
{
    [AppService(Name = "DataLinkChannelVariableObserverService", Type = typeof(IDataLinkChannelVariableObserverService))]
    public class DataLinkChannelVariableObserverServiceImpl : IDataLinkChannelVariableObserverService
    {
        private static Logger log = LogManager.GetCurrentClassLogger();
        #region Event Bus

        [AppResource]
        public IEventServerClient ServerClient;

        #endregion


        public void UpdateVariable(JToken param)
        {
            log.Debug("修改通道变量...");

            // Fields are read by key without validation. Missing keys simply flow into the payload
            // below.
            var variableId = param.Value<string>("VariableId");
            var variableName = param.Value<string>("Name");
            var variableOpcFlag = param.Value<bool>("OPC");
            var variableDefaultValue = param.Value<string>("DefaultValue");
            var variableDescription = param.Value<string>("Description");

            log.Debug("调用全局变量管理模块修改通道变量的全局变量");
            // VariableId is re-keyed as DataId for this module, and fields of param that are not
            // copied here are not sent.
            var calvomexParam = new JObject();
            calvomexParam["DataId"] = variableId;
            calvomexParam["Name"] = variableName;
            calvomexParam["OPC"] = variableOpcFlag;
            calvomexParam["DefaultValue"] = variableDefaultValue;
            calvomexParam["Description"] = variableDescription;
            ServerClient.CreateRequest("/CALVOMEX/Observer/UpdateVariable", calvomexParam)
                .Success(_ => {
                    log.Debug("全局变量管理模块成功修改通道变量的全局变量");
                })
                .Error(ex => {
                    log.Error(ex, "全局变量管理模块未能成功修改通道变量的全局变量");
                })
                .Request();

            log.Debug("调用数据库模块修改通道变量");
            // The database call receives the original param, with VariableId and every other
            // field, not the reduced payload built above.
            ServerClient.CreateRequest("/Observer/Channel/UpdateVariable", param)
                .Success(_ => {
                    log.Debug("数据库模块成功修改通道变量");
                })
                .Error(ex => {
                    log.Error(ex, "数据库模块未能成功修改通道变量");
                })
                .Request();
            
            log.Debug("修改完成");
        }
    }
}
