/*
 * Produces the virtual port submodule list for a query string. The virtual port C service fetches
 * the raw GSD port submodule records, and each record is passed to the virtual port A service.
 * That service returns a clone marked virtual and fixed, with port defaults and PositionName from
 * SubSlotNumber. Null results are dropped. A null or empty array from the C step, or every record
 * failing, ends in null.
 */
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Linq;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;

namespace PelmeDor.Common.Service.Impl
{
    /// <summary>
    /// PROFINET虚拟端口子模块D硬件服务-Impl
    /// </summary>
    [AppService(Name = "DataLinkProfiNetVirtualPortSubModuleDHardwareService", Type = typeof(IDataLinkProfiNetVirtualPortSubModuleDHardwareService))]
    public class DataLinkProfiNetVirtualPortSubModuleDHardwareServiceImpl : IDataLinkProfiNetVirtualPortSubModuleDHardwareService
    {
        /// <summary>
        /// 日志对象
        /// </summary>
        private static readonly Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 事件服务器客户端
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// PROFINET虚拟端口子模块A硬件服务
        /// </summary>
        [AppResource("DataLinkProfiNetVirtualPortSubModuleAHardwareService")]
        public IDataLinkProfiNetVirtualPortSubModuleAHardwareService ModuleAService;

        /// <summary>
        /// PROFINET虚拟端口子模块C硬件服务
        /// </summary>
        [AppResource("DataLinkProfiNetVirtualPortSubModuleCHardwareService")]
        public IDataLinkProfiNetVirtualPortSubModuleCHardwareService ModuleCService;

        /// <summary>
        /// 获取PROFINET虚拟端口子模块
        /// </summary>
        /// <param name="param">查询参数</param>
        /// <returns>PROFINET虚拟端口子模块，没有则返回null</returns>
        public JArray GetModuleList(string param)
        {
            log.Debug("获取PROFINET虚拟端口子模块列表...");

            JArray moduleJArray = null;
            // Both a null and an empty list end at Return before any array is allocated.
            JArray tempJArray = ModuleCService.GetModuleList(param);
            if (tempJArray == null)
            {
                goto Return;
            }
            if (tempJArray.Count < 1)
            {
                goto Return;
            }
            moduleJArray = new JArray();
            foreach (var tempJToken in tempJArray)
            {
                // Records go to the A service, not the B service, so the port submodule A step is
                // not applied here.
                var moduleJToken = ModuleAService.GetModule(tempJToken);
                if (moduleJToken == null)
                {
                    continue;
                }
                // No DeepClone is needed here because the A service already returns a fresh clone
                // of each record. The C service's array is left untouched.
                moduleJArray.Add(moduleJToken);
            }
        Return:
            log.Debug("获取完成");
            return moduleJArray != null && moduleJArray.Count > 0 ? moduleJArray : null;
        }
    }
}
