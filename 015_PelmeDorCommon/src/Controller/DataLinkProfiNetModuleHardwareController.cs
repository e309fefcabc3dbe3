/*
 * Exposes GetModuleList under the route /Hardware/ProfiNet. The request parameter is bound to
 * param, passed unchanged to the injected DataLinkProfiNetModuleHardwareService, and the service's
 * JArray is returned as is. TransportProfiNetModuleHardwareController serves GetModule under the
 * same prefix.
 */
#region using

using System.Data.Linq;
using Newtonsoft.Json.Linq;

using NLog;
using Mimevan.Tools;
using Mimevan.Tools.App;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;

using PelmeDor.Common.Service;

#endregion

namespace PelmeDor.Common.Controller
{
    /// <summary>
    /// 数传以太网模块的硬件控制器
    /// </summary>
    [AppController("/Hardware/ProfiNet")]
    public class DataLinkProfiNetModuleHardwareController
    {
        /// <summary>
        /// 要操作的数传以太网模块
        /// </summary>
        [AppResource("DataLinkProfiNetModuleHardwareService")]
        public IDataLinkProfiNetModuleHardwareService ModuleService;

        /// <summary>
        /// 获取数传以太网模块列表
        /// </summary>
        /// <param name="param">查询参数，若为null和空字符串，表示查询全部通道</param>
        /// <returns>返回数传以太网模块列表，若未获取到任何信息则返回null</returns>
        [AppUri("GetModuleList")]
        public JArray GetModuleList([AppParameter] string param)
        {
            // No checks or conversion happen here, so the service alone decides what null or an
            // empty string means.
            return ModuleService.GetModuleList(param);
        }

    }
}
