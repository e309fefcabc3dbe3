/*
 * Exposes GetInputByParentId under /Business/Project/GSD. It passes its string argument to the
 * InputService field and returns the service's JToken.
 */
using Mimevan.Tools.CSS;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.App.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.GSD.Project.Service;

namespace PelmeDor.Common.GSD.Project.Controller
{
    /// <summary>
    /// 模块参数传输GSD设备输入端(B端)业务控制器
    /// </summary>
    [AppController("/Business/Project/GSD", Description = "模块参数传输GSD设备输入端(B端)业务控制器")]
    public class TransportGSDInputBBusinessController
    {
        /// <summary>
        /// 输入端业务
        /// </summary>
		[AppResource("Project.TransportGSDInputBBusinessService", Description ="输入端业务")]
        public ITransportGSDInputBBusinessService InputService;

        /// <summary>
        /// 获取GSD设备输入端列表
        /// </summary>
        /// <param name="param">通用参数</param>
        /// <returns>输入端列表</returns>
        [AppUri("GetInputByParentId", Description = "获取GSD设备输入端列表")]
        public JToken GetInputByParentId([AppParameter()]string param)
        {
            // Same shape as the output controller's GetOutputByParentId; both leave the meaning
            // and format of the parent id to their services.
            return InputService.GetInputByParentId(param);
        }
    }
}
