/*
 * Fetches an interface submodule record from the server by ID and returns a copy of it. When the
 * text service finds a name for the record, that name is written into the copy's "Name".
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;

namespace PelmeDor.Common.GSD.Project.Service.Impl
{
    [AppService(Name = "Project.TransportGSDInterfaceSubModuleService", Type = typeof(ITransportGSDInterfaceSubModuleService))]
    public class TransportGSDInterfaceSubModuleServiceImpl : ITransportGSDInterfaceSubModuleService
    {
        [AppResource]
        public IEventServerClient ServerClient;

        [AppResource("Project.TransportGSDTextBService")]
        public ITransportGSDTextBService TextService;

        #region ITransportGSDInterfaceSubModuleService 成员实现

        /// <summary>
        /// param is the submodule ID. It is used both as the request payload and as the ParentId
        /// for the name lookup. Returns null when the server does not deliver a JToken.
        /// </summary>
        public JToken GetModule(string param)
        {
            log.Debug("获取项目的GSD接口子模块...");

            var moduleJToken = default(JToken);

            log.Debug("调用数据库模块获取项目的GSD接口子模块");
            var moduleJTokenCloned = default(JToken);
            ServerClient
                .CreateRequest("/Project/GSD/Interface/Sub/GetModule", param)
                .Success(moduleObject =>
                {
                    log.Debug("数据库模块成功获取项目的GSD接口子模块");
                    // A result that is not a JToken leaves this null, which takes the error
                    // branch.
                    moduleJTokenCloned = moduleObject as JToken;
                })
                .Error(ex =>
                {
                    log.Error(ex, "数据库模块未能成功获取项目的GSD接口子模块");
                })
                .Request();

            if (moduleJTokenCloned == null)
            {
                log.Error("无法获取项目的GSD接口子模块");
            }
            else
            {
                // The record is deep-cloned so that writing "Name" below changes only the returned
                // copy, not the object passed to the Success callback.
                moduleJToken = moduleJTokenCloned.DeepClone();

                log.Debug("获取项目的GSD接口子模块名称");
                var nameParamJToken = new JObject();
                nameParamJToken["ParentId"] = param;
                // Category "Name" selects the name text. An empty lookup result leaves any "Name"
                // already in the record as it is.
                nameParamJToken["Category"] = "Name";
                var name = TextService.GetTextByReference(nameParamJToken);
                if (!string.IsNullOrEmpty(name))
                {
                    moduleJToken["Name"] = name;
                }
            }

            log.Debug("获取完成");
            return moduleJToken;
        }
        #endregion

        static private NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();
    }
}
