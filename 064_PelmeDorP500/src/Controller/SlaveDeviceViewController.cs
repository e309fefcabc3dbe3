using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.P500.Service;

namespace PelmeDor.P500.Controller
{
    /// <summary>
    /// 从站设备查看服务控制类 
    /// </summary>
    [AppControllerAttribute("/Views/Slave")]
    public class SlaveDeviceViewController
    {
        /// <summary>
        /// 从站设备查看服务接口
        /// </summary>
        [AppResource("SlaveDeviceViewService")]
        public ISlaveDeviceViewService ViewService;

        /// <summary>
        /// 获取设备列表
        /// </summary>
        /// <param name="param">参数：CPU Id</param>
        /// <returns>设备Json列表 [{....}]</returns>
        [AppUri("GetDeviceList")]
        public JArray GetDeviceList([AppParameter] string param)
        {
            // Read-only listing by CPU id, kept apart from the editing controller.
            return ViewService.GetDeviceList(param);
        }

        /// <summary>
        /// 获取设备
        /// </summary>
        /// <param name="param">参数：设备 Id</param>
        [AppUri("GetDevice")]
        public JToken GetDevice([AppParameter] string param)
        {
            // View form of a single device looked up by id.
            return ViewService.GetDevice(param);
        }
    }
}
