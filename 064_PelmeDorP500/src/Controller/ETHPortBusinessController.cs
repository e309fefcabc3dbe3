using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.P500.Service;

namespace PelmeDor.P500.Controller
{
    /// <summary>
    /// CPU的ETH端口配置页面 控制器
    /// </summary>
    [AppController("/Business/ETH")]
    public class ETHPortBusinessController
    {
        /// <summary>
        /// CPU的ETH端口的业务服务
        /// </summary>
        [AppResource("ETHPortBusinessService")]
        public IETHPortBusinessService PortService;

        /// <summary>
        /// 更新ETH端口配置
        /// </summary>
        /// <param name="param">请求参数[{"ETHizationName": "ETH", "Name": "TCI1",  "Mode": "TCP",  "Host": "127.0.0.1", "Port": "502" }]</param>
        [AppUri("UpdatePortList")]
        public void UpdatePortList([AppParameter] JArray param)
        {
            // Takes an array, so several Ethernet port entries are replaced in one request.
            this.PortService.UpdatePortList(param);
        }
    }
}
