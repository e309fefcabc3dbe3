/*
 * Applies an edit to one system variable in two stores: the CALVOMEX variable held under the same
 * data id, and the system variable record. UpdateVariable first checks its input, then reads the
 * CALVOMEX variable to learn its current name. It then sends the update to
 * /CALVOMEX/Observer/UpdateVariable and after that to /Observer/System/UpdateVariable. Each early
 * exit only logs an error. The second update is sent whatever the first one did, so a partial
 * failure can leave the two stores with different values.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "DataLinkSystemVariableObserverService", Type = typeof(IDataLinkSystemVariableObserverService))]
    public class DataLinkSystemVariableObserverServiceImpl : IDataLinkSystemVariableObserverService
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public IEventServerClient ServerClient;

        public void UpdateVariable(JToken param)
        {
            log.Debug("修改系统变量...");
            if (param == null)
            {
                log.Error("无法获取修改系统变量的参数");
            }
            else
            {
                // VariableId doubles as the CALVOMEX data id. A missing or empty value stops the
                // update before any server call is made.
                string variableId = param.Value<string>("VariableId");
                if (string.IsNullOrEmpty(variableId))
                {
                    log.Error("无法获取需要修改的系统变量");
                }
                else
                {
                    // Value<bool> yields false when OPC is absent, so an omitted flag is written
                    // as false in both stores. DefaultValue and Description become null when
                    // absent.
                    bool opc = param.Value<bool>("OPC");
                    string defaultValue = param.Value<string>("DefaultValue");
                    string description = param.Value<string>("Description");
                    log.Debug("调用全局变量管理模块获取需要修改的全局变量");
                    JToken gVariableJToken = null;
                    // The existing variable is fetched only so its Name can be copied into the
                    // update, which keeps the name unchanged.
                    ServerClient.CreateRequest("/CALVOMEX/GetVariableByDataId", variableId).Success((gVariableObject) =>
                    {
                        log.Debug("全局变量管理模块成功获取需要修改的全局变量");
                        gVariableJToken = gVariableObject as JToken;
                    }).Error((ex) =>
                    {
                        log.Error(ex, "全局变量管理模块未能成功获取需要修改的全局变量");
                    }).Request();
                    if (gVariableJToken == null)
                    {
                        log.Error("无法获取需要修改的全局变量");
                    }
                    else
                    {
                        string name = gVariableJToken.Value<string>("Name");
                        log.Debug("调用全局变量管理模块修改全局变量");
                        // DataId ties this update to the same variable that was just read by data
                        // id.
                        JToken updateVariableParam = new JObject
                        {
                            ["DataId"] = variableId,
                            ["Name"] = name,
                            ["OPC"] = opc,
                            ["DefaultValue"] = defaultValue,
                            ["Description"] = description
                        };
                        ServerClient.CreateRequest("/CALVOMEX/Observer/UpdateVariable", updateVariableParam).Success((_) =>
                        {
                            log.Debug("全局变量管理模块成功修改全局变量");
                        }).Error((ex) =>
                        {
                            log.Error(ex, "全局变量管理模块未能成功修改全局变量");
                        }).Request();
                        log.Debug("调用数据库模块修改系统变量");
                        // The system record receives only OPC and Description. DefaultValue goes
                        // to the CALVOMEX variable alone.
                        JToken updateSystemVariableParam = new JObject
                        {
                            ["VariableId"] = variableId,
                            ["OPC"] = opc,
                            ["Description"] = description
                        };
                        ServerClient.CreateRequest("/Observer/System/UpdateVariable", updateSystemVariableParam).Success((_) =>
                        {
                            log.Debug("数据库模块成功修改系统变量");
                        }).Error((ex) =>
                        {
                            log.Error(ex, "数据库模块未能成功修改系统变量");
                        }).Request();
                    }
                }
            }
            log.Debug("修改完成");
        }
    }
}
