/*
 * Exposes GetReferenceListByDataId under /Business/Project/GSD. It hands its string argument to
 * the ReferenceService field and returns the JArray it gets back.
 */
using Mimevan.Tools.CSS;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.App.Local;
using PelmeDor.Common.GSD.Project.Service;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.GSD.Project.Controller
{
    /// <summary>
    /// 模块参数传输GSD参考表(D端)业务控制器
    /// </summary>
    [AppController("/Business/Project/GSD", Description = "模块参数传输GSD参考表(D端)业务控制器")]
    public class TransportGSDReferenceDBusinessController
    {
        /// <summary>
        /// 参考表业务
        /// </summary>
        [AppResource("Project.TransportGSDReferenceDBusinessService", Description ="参考表业务")]
        public ITransportGSDReferenceDBusinessService ReferenceService;

        /// <summary>
        /// 获取GSD参考表列表
        /// </summary>
        /// <param name="param">通用参数</param>
        /// <returns>参考表列表</returns>
        [AppUri("GetReferenceListByDataId", Description = "获取GSD参考表列表")]
        public JArray GetReferenceListByDataId([AppParameter()] string param)
        {
            // Keyed by data id according to the endpoint name, unlike the E-side GetReferenceList;
            // neither checks its argument.
            return ReferenceService.GetReferenceListByDataId(param);
        }
    }
}
