/*
 * Exposes two routes under /Hardware/CPU that forward directly to the CPU hardware service. One
 * returns the whole CPU list; the other returns one CPU looked up by the string parameter.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.P500.Service;

namespace PelmeDor.P500.Controller
{
    /// <summary>
    /// 控制器CPU实施控制类
    /// </summary>
    [AppControllerAttribute("/Hardware/CPU")]
    public class CPUHardwareController
    {
        /// <summary>
        /// CPU实施服务接口
        /// </summary>
        [AppResource("CPUHardwareService")]
        public ICPUHardwareService CPUService;

        /// <summary>
        /// 获取CPU列表
        /// </summary>
        /// <returns>CPUJson列表 [....]</returns>
        [AppUri("GetCPUList")]
        public JArray GetCPUList()
        {
            return CPUService.GetCPUList();
        }

        /// <summary>
        /// 获取CPU
        /// </summary>
        /// <param name="param">参数：名称</param>
        /// <returns>CPUJson {....}</returns>
        [AppUri("GetCPU")]
        public JToken GetCPU([AppParameter] string param)
        {
            // The parameter is passed through unchanged, so any lookup or not-found handling
            // happens in the service.
            return CPUService.GetCPU(param);
        }

    }
}
