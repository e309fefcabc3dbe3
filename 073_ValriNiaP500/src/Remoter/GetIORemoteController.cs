/*
 * Handles the "GetIO" request under "/Remoter/CI510", not the plain "/Remoter" used by the other
 * controllers, and returns the IGetIORemoter's JToken unchanged.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.UI.Local;
using Newtonsoft.Json.Linq;
using Mimevan.Tools.CSS.Local;

namespace ValriNia.P500.Remoter
{
    /// <summary>
    /// 获取IO状态的远程控制器
    /// </summary>
    [AppController("/Remoter/CI510")]
    public class GetIORemoteController
    {
        /// <summary>
        /// 获取IO远程接口
        /// </summary>
        [AppResource("GetIORemoter")]
        public IGetIORemoter DeviceService;

        /// <summary>
        /// 获取IO状态
        /// </summary>
        /// <param name="param">JToken参数，通过key获取相应的值</param>
        /// <returns>JToken,通过通讯接口获得</returns>
        [AppUri("GetIO")]
        public JToken GetIO([AppParameter]JToken param)
        {
            // DeviceService is never set in this class and must be assigned before this call; its
            // result is passed through as is.
            return DeviceService.GetIO(param);
        }

    }
}
