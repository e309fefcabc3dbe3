using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.P500.Service;

namespace PelmeDor.P500.Controller
{
    /// <summary>
    /// 控制器CI510从站设备COM端口查看控制类
    /// </summary>
    [AppControllerAttribute("/View/CI510/COM")]
    public class CI510SlaveDeviceCOMPortViewController
    {
        /// <summary>
        /// 端口服务接口
        /// </summary>
        [AppResource("CI510SlaveDeviceCOMPortViewService")]
        public ICI510SlaveDeviceCOMPortViewService PortService;

        /// <summary>
        /// 获取端口列表
        /// </summary>
        /// <param name="param">参数：CPU ID</param>
        /// <returns>端口Json列表 [{....}]</returns>
        [AppUri("GetPortList")]
        public JArray GetPortList([AppParameter] string param)
        {
            // Read-only view: lists the COM ports of CI510 slave devices under a CPU id.
            return PortService.GetPortList(param);
        }

        /// <summary>
        /// 获取端口列表
        /// </summary>
        /// <param name="param">参数：TypeName，CPU Id</param>
        /// <returns>端口Json列表 [{....}]</returns>
        [AppUri("GetPortListByPortTypeName")]
        public JArray GetPortListByPortTypeName([AppParameter] JToken param)
        {
            // Filter values come in a JSON body holding the type name and CPU id.
            return PortService.GetPortListByPortTypeName(param);
        }

        /// <summary>
        /// 获取端口
        /// </summary>
        /// <param name="param">参数：CPU Id，PortPath</param>
        /// <returns>端口Json列表 {....}</returns>
        [AppUri("GetPortByPath")]
        public JToken GetPortByPath([AppParameter] JToken param)
        {
            // Looks up one port by CPU id and port path.
            return PortService.GetPortByPath(param);
        }
    }
}
