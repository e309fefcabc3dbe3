/*
 * Serves AddCustomCIByName under the shorter /Business/CI route rather than the custom one. It
 * forwards the JSON parameter to the service and returns the service's string result unchanged to
 * the caller.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.P500.Service;

namespace PelmeDor.P500.Controller
{
    /// <summary>
    /// 数据关联自定义从站控制器创建请求-输入名称的业务控制器
    /// </summary>
    [AppController("/Business/CI")]
    public class DataLinkCustomCIDBusinessController
    {
        [AppResource("DataLinkCustomCIDBusinessService")]
        public IDataLinkCustomCIDBusinessService CIService;

        [AppUri("AddCustomCIByName")]
        public string AddCustomCIByName([AppParameter()] JToken param)
        {
            return CIService.AddCustomCIByName(param);
        }
    }
}
