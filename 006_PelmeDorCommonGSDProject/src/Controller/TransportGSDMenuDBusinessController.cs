/*
 * Exposes GetMenuListByDataId under /Business/Project/GSD. It passes its string argument to the
 * MenuService field and returns the JArray it gets back.
 */
using Mimevan.Tools.CSS;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.App.Local;
using PelmeDor.Common.GSD.Project.Service;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.GSD.Project.Controller
{
    /// <summary>
    /// 模块参数传输GSD菜单(D端)业务控制器
    /// </summary>
    [AppController("/Business/Project/GSD", Description = "模块参数传输GSD菜单(D端)业务控制器")]
    public class TransportGSDMenuDBusinessController
    {
        /// <summary>
        /// 菜单业务
        /// </summary>
        [AppResource("Project.TransportGSDMenuDBusinessService", Description ="菜单业务")]
        public ITransportGSDMenuDBusinessService MenuService;

        /// <summary>
        /// 获取GSD菜单列表
        /// </summary>
        /// <param name="param">通用参数</param>
        /// <returns>菜单列表</returns>
        [AppUri("GetMenuListByDataId", Description = "获取GSD菜单列表")]
        public JArray GetMenuListByDataId([AppParameter()] string param)
        {
            // The argument is documented only as a general parameter; going by the endpoint name
            // it is keyed by data id, and it is not checked here.
            return MenuService.GetMenuListByDataId(param);
        }
    }
}
