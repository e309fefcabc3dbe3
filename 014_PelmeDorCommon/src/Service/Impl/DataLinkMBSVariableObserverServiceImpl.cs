/*
 * Applies an MBS variable edit to both the global variable module and the database module through
 * the event server client. The input is checked first: the token, VariableId and Name must all be
 * present. Next, the global variable tied to the id is fetched. The two updates are sent only if
 * that fetch produced a token, the global variable first and the database second. Validation and
 * lookup failures are logged and end the method without throwing, while failures of the updates
 * are only logged.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using NLog;
using System;

namespace PelmeDor.Common.Service.Impl
{
    [AppServiceAttribute(Name = "DataLinkMBSVariableObserverService", 
        Type = typeof(IDataLinkMBSVariableObserverService))]
    public class DataLinkMBSVariableObserverServiceImpl : IDataLinkMBSVariableObserverService
    {
        [AppResourceAttribute]
        public IEventServerClient ServerClient;
        private static Logger log = NLog.LogManager.GetCurrentClassLogger();
        public void UpdateVariable(JToken param)
        {
            log.Debug("修改MBS变量...");
            if (param == null)
            {
                log.Error("无法获取修改MBS变量的参数");
                return;
            }

            // The VariableId value is sent as DataId to the global variable module and as
            // VariableId to the database module.
            var dataId = param.Value<string>("VariableId");
            if (string.IsNullOrEmpty(dataId))
            {
                log.Error("无法获取需要修改的MBS变量");
                return;
            }

            var name = param.Value<string>("Name");
            if(string.IsNullOrEmpty(name))
            {
                log.Error("MBS变量的名称不允许为空");
                return;
            }

            var opc = param.Value<bool>("OPC");
            var defValue = param.Value<string>("DefaultValue");
            var desc = param.Value<string>("Description");

            #region 修改关联的全局变量
            log.Debug("调用全局变量管理模块获取需要修改的全局变量");
            // This is set only inside the Success callback, so the check below sees a value only
            // if that callback has already run when Request returns. Otherwise the method stops
            // before sending either update.
            JToken gVariableJToken = null;
            ServerClient.CreateRequest("/CALVOMEX/GetVariableByDataId", dataId)
                .Success(gVariableObject =>
                {
                    log.Debug("全局变量管理模块成功获取需要修改的全局变量");
                    gVariableJToken = gVariableObject as JToken;
                }).Error(ex =>
                {
                    log.Error(ex, "全局变量管理模块未能成功获取需要修改的全局变量");
                })
                .Request();

            if (gVariableJToken == null)
            {
                log.Error("无法获取需要修改的全局变量");
                return;
            }

            log.Debug("调用全局变量管理模块修改全局变量");
            // This payload carries DefaultValue, which the database payload below does not.
            var param2 = new JObject();
            param2["DataId"] = dataId;
            param2["Name"] = name;
            param2["OPC"] = opc;
            param2["DefaultValue"] = defValue;
            param2["Description"] = desc;
            ServerClient.CreateRequest("/CALVOMEX/Observer/UpdateVariable",param2)
                .Success(_ =>
                {
                    log.Debug("全局变量管理模块成功修改全局变量");
                }).Error(ex =>
                {
                    log.Error(ex, "全局变量管理模块未能成功修改全局变量");
                })
                .Request();
            #endregion

            log.Debug("调用数据库模块修改MBS变量");
            // The database route keys the variable by VariableId rather than DataId, so this
            // payload is built separately.
            var param3 = new JObject();
            param3["VariableId"] = dataId;
            param3["Name"] = name;
            param3["OPC"] = opc;
            param3["Description"] = desc;
            ServerClient.CreateRequest("/Observer/MBS/UpdateVariable", param3)
                .Success(_ =>
                {
                    log.Debug("数据库模块成功修改MBS变量");
                }).Error(ex =>
                {
                    log.Error(ex, "数据库模块未能成功修改MBS变量");
                })
                .Request();

            log.Debug("修改完成");
        }
    }
}
