/*
 * Routes an AddCI request, under the same controller route as DeleteCI and CheckRepeat, by passing
 * the JSON parameter unchanged to the injected service. Nothing is returned.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.P500.Service;

namespace PelmeDor.P500.Controller
{
    /// <summary>
    /// 数据关联自定义从站控制器创建请求的业务控制器
    /// </summary>
    [AppController("/Business/CI/Custom")]
    public class DataLinkCustomCICBusinessController
    {
        [AppResource("DataLinkCustomCICBusinessService")]
        public IDataLinkCustomCICBusinessService CIService;

        [AppUri("AddCI")]
        public void AddCI([AppParameter()]JToken param)
        {
            this.CIService.AddCI(param);
        }
    }
}
