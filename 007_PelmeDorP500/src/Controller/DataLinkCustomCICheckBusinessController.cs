/*
 * Answers a CheckRepeat request by returning the injected service's boolean result for the string
 * parameter, passed unchanged. What the result means, and any checking of the input, rest with the
 * service.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.P500.Service;

namespace PelmeDor.P500.Controller
{
    /// <summary>
    /// 数据关联自定义从站控制器检查的业务控制器
    /// </summary>
    [AppController("/Business/CI/Custom")]
    public class DataLinkCustomCICheckBusinessController
    {
        [AppResource("DataLinkCustomCICheckBusinessService")]
        public IDataLinkCustomCICheckBusinessService CIService;

        [AppUri("CheckRepeat")]
        public bool CheckRepeat([AppParameter()]string param)
        {
            return this.CIService.CheckRepeat(param);
        }
    }
}
