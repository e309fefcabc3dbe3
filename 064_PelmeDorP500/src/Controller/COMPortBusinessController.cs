using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.P500.Service;

namespace PelmeDor.P500.Controller
{
    /// <summary>
    /// CPU的COM串口配置页面 控制器
    /// </summary>
    [AppController("/Business/COM")]
    public class COMPortBusinessController
    {
        /// <summary>
        /// CPU的COM串口的业务服务
        /// </summary>
        [AppResource("COMPortBusinessService")]
        public ICOMPortBusinessService PortService;

        /// <summary>
        /// 更新COM串口配置
        /// </summary>
        /// <param name="param">请求参数{"Baudrate": "19200", "Parity": "NONE",  "Databit": "BIT8",  "Stopbit": "BIT1" }</param>
        [AppUri("UpdatePort")]
        public void UpdatePort([AppParameter] JToken param)
        {
            // Serial settings use symbolic values, such as "BIT8" for the data bits, as listed by
            // the /Config/COM option endpoints.
            this.PortService.UpdatePort(param);
        }
    }
}
