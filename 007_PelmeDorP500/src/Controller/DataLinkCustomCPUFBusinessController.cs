/*
 * Serves AddCustomCPUIOByName under /Business/CPU, forwarding the JSON parameter unchanged to the
 * injected service. Unlike the CI by-name controller, it returns no result to the caller.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.P500.Service;

namespace PelmeDor.P500.Controller
{
    /// <summary>
    /// 数据关联自定义控制器设备创建请求-输入名称的业务控制器
    /// </summary>
    [AppController("/Business/CPU")]
    public class DataLinkCustomCPUFBusinessController
    {
        [AppResource("DataLinkCustomCPUFBusinessService")]
        public IDataLinkCustomCPUFBusinessService CPUService;
        
        [AppUri("AddCustomCPUIOByName")]
        public void AddCustomCPUIOByName([AppParameter()]JToken param)
        {
            CPUService.AddCustomCPUIOByName(param);
        }
    }
}
