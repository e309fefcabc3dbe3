/*
 * Serves GetItemList under /Business/Project/GSD/Data by forwarding the string parameter to the
 * injected item service and returning the JArray it produces.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;

namespace PelmeDor.Common.GSD.Project.Controller
{
    /// <summary>
    /// GSD对象模型中的数据项与接口项相关的网络灯服务控制器
    /// </summary>
    [AppController("/Business/Project/GSD/Data")]
    public class TransportGSDDataItemBBusinessController
    {
        /// <summary>
        /// GSD对象模型中的数据项与接口项相关的网络灯服务业务层接口
        /// </summary>
        [AppResource("Project.TransportGSDDataItemBBusinessService")]
        public Service.ITransportGSDDataItemBBusinessService ItemService;

        /// <summary>
        /// 获取接口项集合的方法
        /// </summary>
        [AppUri("GetItemList")]
        public JArray GetItemList([AppParameter] string param)
        {
            // A null result from the service reaches the caller as it is, because no empty array
            // is substituted here.
            return ItemService.GetItemList(param);
        }
    }
}
