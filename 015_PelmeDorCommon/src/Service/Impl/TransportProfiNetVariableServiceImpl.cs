/*
 * Updates the OPC flag of variables. For each entry it sends the whole entry to the database
 * update, then refetches the stored variable to read its data type. Unless that type is "UNKNOWN",
 * it also updates the OPC flag of the matching global variable, keyed by the variable id as
 * DataId. Failures are only logged, and later steps run regardless.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "TransportProfiNetVariableService", Type = typeof(ITransportProfiNetVariableService))]
    public class TransportProfiNetVariableServiceImpl : ITransportProfiNetVariableService
    {
        [AppResource]
        public IEventServerClient ServerClient;

        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// A null or empty array does nothing. Each entry is updated on its own.
        /// </summary>
        public void UpdateVariableList(JArray param)
        {
            log.Debug("修改PROFINET变量列表...");

            if (param != null && param.Count >= 1)
            {
                foreach (var variableJToken in param)
                {
                    UpdateVariable(variableJToken);
                }
            }

            log.Debug("修改完成");
        }

        /// <summary>
        /// param must carry VariableId and OPC. The same token is sent as the database update body.
        /// </summary>
        public void UpdateVariable(JToken param)
        {
            log.Debug("修改PROFINET变量...");

            string variableId = param.Value<string>("VariableId");
            bool OPC = param.Value<bool>("OPC");

            log.Debug("调用数据库模块修改PROFINET变量");

            // The global update below still runs even if this database update fails.
            ServerClient.CreateRequest("/ProfiNet/Variable/UpdateOPC", param)
                .Success((object _) =>
                {
                    log.Debug("数据库模块成功修改PROFINET变量");
                })
                .Error((Exception ex) =>
                {
                    log.Error(ex, "数据库模块未能成功修改PROFINET变量");
                })
                .Request();

            log.Debug("调用数据库模块获取PROFINET变量");
            JToken variableJToken = null;
            // The data type comes from the stored record because param does not carry it. If this
            // fetch fails, the global variable is not updated.
            ServerClient.CreateRequest("/ProfiNet/GetVariable", variableId)
                .Success((object variableObject) =>
                {
                    log.Debug("数据库模块成功获取PROFINET变量");
                    variableJToken = variableObject as JToken;
                })
                .Error((Exception ex) =>
                {
                    log.Error(ex, "数据库模块未能成功获取PROFINET变量");
                })
                .Request();

            if (variableJToken != null)
            {
                string dataType = variableJToken.Value<string>("DataType");
                // "UNKNOWN" variables have no global variable, since none was created for them
                // when they were added.
                if (dataType != "UNKNOWN")
                {
                    log.Debug("调用全局变量管理模块修改变量的全局变量");
                    JToken pVariableUpdateParam = new JObject();
                    // The variable id is used as DataId because the global variable was registered
                    // under that key.
                    pVariableUpdateParam["DataId"] = variableId;
                    pVariableUpdateParam["OPC"] = OPC;

                    ServerClient.CreateRequest("/CALVOMEX/UpdateOPC", pVariableUpdateParam)
                        .Success((object _) =>
                        {
                            log.Debug("全局变量管理模块成功修改变量的全局变量");
                        })
                        .Error((Exception ex) =>
                        {
                            log.Error(ex, "全局变量管理模块未能成功修改变量的全局变量");
                        })
                        .Request();
                }
            }

            log.Debug("修改完成");
        }
    }
}
