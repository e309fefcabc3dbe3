/*
 * Returns the injected service's boolean answer to CheckRepeat for the string parameter. The URI
 * name matches the CI check controller's, but this one sits under the CPU route rather than the CI
 * one.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.P500.Service;

namespace PelmeDor.P500.Controller
{
    /// <summary>
    /// 数据关联自定义控制器设备检查的业务控制器
    /// </summary>
    [AppController("/Business/CPU/Custom")]
    public class DataLinkCustomCPUCheckBusinessController
    {
        [AppResource("DataLinkCustomCPUCheckBusinessService")]
        public IDataLinkCustomCPUCheckBusinessService CPUService;

        [AppUri("CheckRepeat")]
        public bool CheckRepeat([AppParameter()]string param)
        {
            return this.CPUService.CheckRepeat(param);
        }
    }
}
