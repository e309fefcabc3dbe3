/*
 * Exposes GetReferenceList under /Business/Project/GSD. It passes its string argument, documented
 * only as a general parameter, to the ReferenceService field and returns the JArray unchanged.
 */
using Mimevan.Tools.CSS;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.App.Local;
using PelmeDor.Common.GSD.Project.Service;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.GSD.Project.Controller
{
    /// <summary>
    /// 模块参数传输GSD参考表(E端)业务控制器
    /// </summary>
    [AppController("/Business/Project/GSD", Description = "模块参数传输GSD参考表(E端)业务控制器")]
    public class TransportGSDReferenceEBusinessController
    {
        /// <summary>
        /// 参考表(E端)业务
        /// </summary>
        [AppResource("Project.TransportGSDReferenceEBusinessService", Description ="参考表(E端)业务")]
        public ITransportGSDReferenceEBusinessService ReferenceService;

        /// <summary>
        /// 获取GSD参考表(E端)列表
        /// </summary>
        /// <param name="param">通用参数</param>
        /// <returns>参考表(E端)列表</returns>
        [AppUri("GetReferenceList", Description = "获取GSD参考表(E端)列表")]
        public JArray GetReferenceList([AppParameter()] string param)
        {
            // Its field is named ReferenceService like the D-side controller's field but has the
            // ITransportGSDReferenceEBusinessService type.
            return ReferenceService.GetReferenceList(param);
        }
    }
}
