/*
 * Serves GetModule on /Hardware/ProfiNet/Sub, forwarding the bound param string unchanged to
 * TransportProfiNetSubModuleHardwareService and returning one JToken. This route prefix is shared
 * with the GetModuleList and GetSlotList URIs of two other controllers.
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
    /// 操作传送数据使用ProfiNet子模块的硬件控制器
    /// </summary>
    [AppController("/Hardware/ProfiNet/Sub")]
    public class TransportProfiNetSubModuleHardwareController
    {
        /// <summary>
        /// 要操作的传送ProfiNetIO子模块
        /// </summary>
        [AppResource("TransportProfiNetSubModuleHardwareService")]
        public ITransportProfiNetSubModuleHardwareService ModuleService;

        /// <summary>
        /// 获取传送ProfiNetIO子模块
        /// </summary>
        /// <param name="param">查询参数</param>
        /// <returns>返回传送ProfiNetIO子模块，该功能有且只有一个该模块，若找不到则返回null</returns>
        [AppUri("GetModule")]
        public JToken GetModule([AppParameter] string param)
        {
            // Pure delegation, so any lookup rules and null handling live in the service.
            return ModuleService.GetModule(param);
        }
    }
}
