using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.P500.Service;

namespace PelmeDor.P500.Controller
{
    /// <summary>
    /// 控制器系统控制类
    /// </summary>
    [AppControllerAttribute("/CPU")]
    public class CPUController
    {
        /// <summary>
        /// CPU服务接口
        /// </summary>
        [AppResource("CPUService")]
        public ICPUService CPUService;

        /// <summary>
        /// 添加CPU
        /// </summary>
        /// <param name="param">参数</param>
        /// <returns>CPU ID</returns>
        [AppUri("AddCPU")]
        public string AddCPU([AppParameter] JToken param)
        {
            // Returns the new CPU id from the service, which callers use as the parent id for
            // ports and slaves.
            return CPUService.AddCPU(param);
        }

        /// <summary>
        /// 修改CPU
        /// </summary>
        /// <param name="param">参数</param>
        [AppUri("UpdateCPU")]
        public void UpdateCPU([AppParameter] JToken param)
        {
            CPUService.UpdateCPU(param);
        }

        /// <summary>
        /// 修改IP地址
        /// </summary>
        /// <param name="param">参数</param>
        [AppUri("UpdateIPAddress")]
        public void UpdateIPAddress([AppParameter] JToken param)
        {
            // Separate route from UpdateCPU so an address change can be handled on its own by the
            // service.
            CPUService.UpdateIPAddress(param);
        }

        /// <summary>
        /// 删除CPU
        /// </summary>
        /// <param name="param">参数：CPU Id</param>
        [AppUri("DeleteCPU")]
        public void DeleteCPU([AppParameter] string param)
        {
            // Whether dependent ports or slaves are removed with the CPU is decided by the
            // service.
            CPUService.DeleteCPU(param);
        }

        /// <summary>
        /// 获取CPU
        /// </summary>
        /// <param name="param">参数：CPU Id</param>
        [AppUri("GetCPU")]
        public JToken GetCPU([AppParameter] string param)
        {
            // A plain pass-through; an unknown id gives whatever the service returns.
            return CPUService.GetCPU(param);
        }
    }
}
