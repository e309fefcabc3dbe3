/*
 * Handles an UpdateCI request under the CI custom route by passing the JSON parameter unchanged to
 * the injected transport service's UpdateCI. It adds no checks and returns no value of its own.
 */
using Newtonsoft.Json.Linq;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using PelmeDor.P500.Service;

namespace PelmeDor.P500.Controller
{
    /// <summary>
    /// 变更自定义从站控制器通讯的业务控制器
    /// </summary>
    [AppController("/Business/CI/Custom")]
    public class TransportCustomCIBusinessController
    {
        [AppResource("TransportCustomCIBusinessService")]
        public ITransportCustomCIBusinessService CIService;
        
        [AppUri("UpdateCI")]
        public void UpdateCI([AppParameter()] JToken param)
        {
            this.CIService.UpdateCI(param);
        }
    }
}
