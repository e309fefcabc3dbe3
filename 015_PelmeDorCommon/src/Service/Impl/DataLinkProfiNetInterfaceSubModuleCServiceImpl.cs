/*
 * Adds the interface submodules of a PROFINET device one entry at a time. The list comes from the
 * caller, or, when that list is null or empty, from the hardware configuration request keyed by
 * the TGSDId in the shared parameters. Each entry is given a zero-based OrderNumber and is passed,
 * together with the shared parameters, to the injected module service's AddModule.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "DataLinkProfiNetInterfaceSubModuleCService", Type = typeof(IDataLinkProfiNetInterfaceSubModuleCService))]
    public class DataLinkProfiNetInterfaceSubModuleCServiceImpl : IDataLinkProfiNetInterfaceSubModuleCService
    {
        [AppResource]
        public IEventServerClient ServerClient;
        [AppResource(Name = "DataLinkProfiNetInterfaceSubModuleAService")]
        public IDataLinkProfiNetInterfaceSubModuleAService ModuleService;

        private static Logger log = LogManager.GetCurrentClassLogger();

        public void AddModuleList(JToken addModuleListParam, JArray moduleJArray)
        {
            log.Debug("添加PROFINET接口子模块列表...");

            // A null list and an empty list both start the fetch, so a caller can pass either one
            // to have the list looked up.
            if (moduleJArray == null || moduleJArray.Count < 1)
            {
                string tGSDId = addModuleListParam.Value<string>("TGSDId");
                //调用硬件配置模块获取PROFINET接口子模块列表
                log.Debug("调用硬件配置模块获取PROFINET接口子模块列表");
                ServerClient
                    .CreateRequest("/Hardware/ProfiNet/Interface/Sub/GetModuleList", tGSDId)
                    .Success((moduleListObject) =>
                    {
                        log.Debug("硬件配置模块成功获取PROFINET接口子模块列表");
                        moduleJArray = moduleListObject as JArray;
                    })
                    .Error((ex) =>
                    {
                        log.Error(ex, "硬件配置模块未能成功获取PROFINET接口子模块列表");
                    })
                    .Request();
            }
            // moduleJArray is read after Request() returns. If the Success callback did not leave
            // a non-empty array in it, because the request failed or the reply was not a JArray,
            // nothing is added and only the log shows it.
            if (moduleJArray != null && moduleJArray.Count > 0)
            {
                int orderNumber = 0;
                //添加PROFINET接口子模块列表
                foreach (JToken moduleJToken in moduleJArray)
                {
                    // Numbers follow list order, so three entries get 0, 1 and 2. The number is
                    // written into the entry itself, which changes the array that was passed in or
                    // fetched.
                    moduleJToken["OrderNumber"] = orderNumber;
                    ++orderNumber;
                    ModuleService.AddModule(addModuleListParam, moduleJToken);
                }
            }

            log.Debug("添加完成");
        }
    }
}
