/*
 * Serves GetHubByParentId on /Hardware/ProfiNet/System/Sub/Module. It passes the bound parent Id
 * string unchanged to ProfiNetSystemSubModuleHubHardwareService and returns the single JToken that
 * comes back.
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
    /// ProfiNet系统模块的子模块HUB控制器
    /// </summary>
    [AppController("/Hardware/ProfiNet/System/Sub/Module")]
    public class ProfiNetSystemSubModuleHubHardwareController
    {
        /// <summary>
        /// 要操作的子模块
        /// </summary>
        [AppResource("ProfiNetSystemSubModuleHubHardwareService")]
        public IProfiNetSystemSubModuleHubHardwareService HubService;

        /// <summary>
        /// 通过父ID获取HUB
        /// </summary>
        /// <param name="param">查询参数，为系统模块对应子模块的ID</param>
        /// <returns>返回子模块的HUB，若未获取到任何信息则返回null</returns>
        [AppUri("GetHubByParentId")]
        public JToken GetHubByParentId([AppParameter] string param)
        {
            // No checks happen here, and a null from the service reaches the caller unchanged.
            return HubService.GetHubByParentId(param);
        }

    }
}
