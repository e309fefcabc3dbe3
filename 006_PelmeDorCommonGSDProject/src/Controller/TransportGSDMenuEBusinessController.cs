/*
 * Exposes GetMenuByParentId under /Business/Project/GSD. It forwards its string argument to the
 * MenuService field and returns the service's JToken, which per the descriptions is a menu bar or
 * menu item.
 */
using Mimevan.Tools.CSS;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.App.Local;
using PelmeDor.Common.GSD.Project.Service;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.GSD.Project.Controller
{
    /// <summary>
    /// 模块参数传输GSD菜单条/菜单项(E端)业务控制器
    /// </summary>
    [AppController("/Business/Project/GSD", Description = "模块参数传输GSD菜单条/菜单项(E端)业务控制器")]
    public class TransportGSDMenuEBusinessController
    {
        /// <summary>
        /// 菜单条/菜单项业务
        /// </summary>
        [AppResource("Project.TransportGSDMenuEBusinessService", Description ="菜单条/菜单项业务")]
        public ITransportGSDMenuEBusinessService MenuService;

        /// <summary>
        /// 获取GSD菜单条/菜单项
        /// </summary>
        /// <param name="param">通用参数</param>
        /// <returns>菜单条/菜单项</returns>
        [AppUri("GetMenuByParentId", Description = "获取GSD菜单条/菜单项")]
        public JToken GetMenuByParentId([AppParameter()]string param)
        {
            // Its field shares the name MenuService with the D-side menu controller's field but
            // has the ITransportGSDMenuEBusinessService type.
            return MenuService.GetMenuByParentId(param);
        }
    }
}
