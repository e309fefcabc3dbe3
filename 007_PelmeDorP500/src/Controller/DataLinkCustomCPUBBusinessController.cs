/*
 * Handles a DeleteCPU request under the CPU custom route by passing the string parameter unchanged
 * to the injected service. The controller validates nothing and returns nothing itself.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.P500.Service;

namespace PelmeDor.P500.Controller
{
    /// <summary>
    /// 数据关联自定义控制器设备删除请求的业务控制器
    /// </summary>
    [AppController("/Business/CPU/Custom")]
    public class DataLinkCustomCPUBBusinessController
    {
        [AppResource("DataLinkCustomCPUBBusinessService")]
        public IDataLinkCustomCPUBBusinessService CPUService;

        [AppUri("DeleteCPU")]
        public void DeleteCPU([AppParameter()]string param)
        {
            this.CPUService.DeleteCPU(param);
        }
    }
}
