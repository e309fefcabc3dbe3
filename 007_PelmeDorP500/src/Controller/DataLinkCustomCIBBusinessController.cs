/*
 * Handles one request: the string parameter goes unchanged to the injected service's DeleteCI, and
 * the controller adds no checks and returns no result of its own.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.P500.Service;

namespace PelmeDor.P500.Controller
{
    /// <summary>
    /// 数据关联自定义从站控制器删除请求的业务控制器
    /// </summary>
    [AppController("/Business/CI/Custom")]
    public class DataLinkCustomCIBBusinessController
    {
        [AppResource("DataLinkCustomCIBBusinessService")]
        public IDataLinkCustomCIBBusinessService CIService;

        [AppUri("DeleteCI")]
        public void DeleteCI([AppParameter()]string param)
        {
            this.CIService.DeleteCI(param);
        }
    }
}
