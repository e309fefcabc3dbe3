/*
 * Serves GetSlotList on /Hardware/ProfiNet/Sub, passing the bound param string unchanged to
 * ProfiNetSubSlotHardwareService and returning its JArray. The same route prefix also carries the
 * GetModuleList and GetModule URIs of the two sub-module controllers.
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
    /// 子模块的插槽的硬件控制器
    /// </summary>
    [AppController("/Hardware/ProfiNet/Sub")]
    public class ProfiNetSubSlotHardwareController
    {
        /// <summary>
        /// 要操作的插槽
        /// </summary>
        [AppResource("ProfiNetSubSlotHardwareService")]
        public IProfiNetSubSlotHardwareService SlotService;

        /// <summary>
        /// 获取插槽列表
        /// </summary>
        /// <param name="param">查询参数，若为null和空字符串，表示查询全部通道</param>
        /// <returns>返回插槽列表，若未获取到任何信息则返回null</returns>
        [AppUri("GetSlotList")]
        public JArray GetSlotList([AppParameter] string param)
        {
            // Pure delegation, so the service alone decides how null or empty input is handled.
            return SlotService.GetSlotList(param);
        }
    }
}
