/*
 * Handles an AddCPU request by passing the JSON parameter unchanged to the injected service's
 * AddCPU. It shares its route with the CPU delete and check controllers.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.P500.Service;

namespace PelmeDor.P500.Controller
{
    /// <summary>
    /// 数据关联自定义控制器设备创建请求的业务控制器
    /// </summary>
    [AppController("/Business/CPU/Custom")]
    public class DataLinkCustomCPUCBusinessController
    {
        [AppResource("DataLinkCustomCPUCBusinessService")]
        public IDataLinkCustomCPUCBusinessService CPUService;

        [AppUri("AddCPU")]
        public void AddCPU([AppParameter()]JToken param)
        {
            this.CPUService.AddCPU(param);
        }
    }
}
