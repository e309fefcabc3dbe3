/*
 * Serves GetModuleList on /Hardware/ProfiNet/Port/Sub. It forwards the bound param string
 * unchanged to DataLinkProfiNetPortSubModuleHardwareService and returns its JArray.
 * TransportProfiNetPortSubModuleHardwareController uses the same route prefix for its separate
 * GetModule URI.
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
    /// 控制数传代码使用PortSubModule以太网模块的硬件控制器
    /// </summary>
    [AppController("/Hardware/ProfiNet/Port/Sub")]
    public class DataLinkProfiNetPortSubModuleHardwareController
    {
        /// <summary>
        /// 要操作的数传PortSubModuleProfiNetIO模块
        /// </summary>
        [AppResource("DataLinkProfiNetPortSubModuleHardwareService")]
        public IDataLinkProfiNetPortSubModuleHardwareService ModuleService;

        /// <summary>
        /// 获取数传PortSubModuleProfiNetIO模块列表
        /// </summary>
        /// <param name="param">查询参数，若为null和空字符串，表示查询全部ID</param>
        /// <returns>返回数传PortSubModuleProfiNetIO模块列表，若未获取到任何信息则返回null</returns>
        [AppUri("GetModuleList")]
        public JArray GetModuleList([AppParameter] string param)
        {
            // Pure delegation, with no validation or conversion of param or of the result.
            return ModuleService.GetModuleList(param);
        }

    }
}
