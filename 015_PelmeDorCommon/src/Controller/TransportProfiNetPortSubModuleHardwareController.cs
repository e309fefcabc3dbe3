/*
 * Serves GetModule on /Hardware/ProfiNet/Port/Sub, forwarding the bound param string unchanged to
 * TransportProfiNetPortSubModuleHardwareService and returning its single JToken. The same prefix
 * also carries DataLinkProfiNetPortSubModuleHardwareController's GetModuleList.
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
    /// 控制传送代码使用PortSubModule以太网模块的硬件控制器
    /// </summary>
    [AppController("/Hardware/ProfiNet/Port/Sub")]
    public class TransportProfiNetPortSubModuleHardwareController
    {
        /// <summary>
        /// 要操作的传送PortSubModuleProfiNetIO模块
        /// </summary>
        [AppResource("TransportProfiNetPortSubModuleHardwareService")]
        public ITransportProfiNetPortSubModuleHardwareService ModuleService;

        /// <summary>
        /// 获取传送PortSubModuleProfiNetIO模块
        /// </summary>
        /// <param name="param">查询参数</param>
        /// <returns>返回传送PortSubModuleProfiNetIO模块，该功能有且只有一个该模块，若找不到则返回null</returns>
        [AppUri("GetModule")]
        public JToken GetModule([AppParameter] string param)
        {
            // No validation happens here; the service's result, including null, is returned as is.
            return ModuleService.GetModule(param);
        }

    }
}
