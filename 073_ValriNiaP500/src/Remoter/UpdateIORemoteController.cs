/*
 * Handles the "UpdateIO" request under "/Remoter" by passing its JToken, unchanged, to the
 * IUpdateIORemoter in IOService; it returns nothing.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.UI.Local;
using Newtonsoft.Json.Linq;
using Mimevan.Tools.CSS.Local;

namespace ValriNia.P500.Remoter
{
    /// <summary>
    /// 设置IO状态远程控制器
    /// </summary>
    [AppController("/Remoter")]
    public class UpdateIORemoteController
    {
        /// <summary>
        /// IO远程接口
        /// </summary>
        [AppResource("UpdateIORemoter")]
        public IUpdateIORemoter IOService;

        /// <summary>
        /// 设置IO状态
        /// </summary>
        /// <param name="param">JToken参数，通过key获取相应的值</param>
        [AppUri("UpdateIO")]
        public void UpdateIO([AppParameter]JToken param)
        {
            // IOService is never assigned in this class, so it must be set before this call.
            IOService.UpdateIO(param);
        }
    }
}
