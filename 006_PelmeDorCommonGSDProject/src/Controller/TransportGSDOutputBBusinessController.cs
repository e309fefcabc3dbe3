/*
 * Exposes GetOutputByParentId under /Business/Project/GSD. It passes its string argument to the
 * OutputService field and returns the JToken unchanged.
 */
using Mimevan.Tools.CSS;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.App.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.GSD.Project.Service;

namespace PelmeDor.Common.GSD.Project.Controller
{
    /// <summary>
    /// 模块参数传输GSD设备输出端(B端)业务控制器
    /// </summary>
    [AppController("/Business/Project/GSD", Description ="模块参数传输GSD设备输出端(B端)业务控制器")]
    public class TransportGSDOutputBBusinessController
    {
        /// <summary>
        /// 输出端业务
        /// </summary>
        [AppResource("Project.TransportGSDOutputBBusinessService", Description ="输出端业务")]
        public ITransportGSDOutputBBusinessService OutputService;

        /// <summary>
        /// 获取GSD设备输出端列表
        /// </summary>
        /// <param name="param">通用参数</param>
        /// <returns>输出端列表</returns>
        [AppUri("GetOutputByParentId", Description = "获取GSD设备输出端列表")]
        public JToken GetOutputByParentId([AppParameter()]string param)
        {
            // Mirrors the input controller's GetInputByParentId in shape, and the parent id's
            // format is set by the service.
            return OutputService.GetOutputByParentId(param);
        }
    }
}
