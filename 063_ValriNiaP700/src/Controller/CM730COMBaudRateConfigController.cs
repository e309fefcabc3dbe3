/*
 * Routes /CM730/COM/BaudRate requests through its own ICM730COMBaudRateConfigService resource.
 * GetBaudRateList returns the rate list as a JSON array, and GetBaudRateByName passes the name
 * string through unchanged and returns the service's JSON answer.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using ValriNia.P700.Service;

namespace ValriNia.P700.Controller
{
    /// <summary>
    /// 聚合机上位机COM口波特率配置控制器
    /// </summary>
    [AppController("/CM730/COM/BaudRate")]
    public class CM730COMBaudRateConfigController
    {
        [AppResource("CM730COMBaudRateConfigService")]
        public ICM730COMBaudRateConfigService BaudRateService;

        [AppUri("GetBaudRateList")]
        public JArray GetBaudRateList()
        {
            return BaudRateService.GetBaudRateList();
        }

        [AppUri("GetBaudRateByName")]
        public JToken GetBaudRateByName([AppParameter] string param)
        {
            return BaudRateService.GetBaudRateByName(param);
        }
    }
}
