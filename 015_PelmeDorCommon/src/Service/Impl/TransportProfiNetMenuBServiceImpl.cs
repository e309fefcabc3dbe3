/*
 * Looks up the single GSD menu attached to a data item and expands it into a full menu tree. The
 * business module returns the menu for the TGSDId. The injected menu service's GetMenu then adds
 * its submenus and arguments, all under the caller's ParentId. Null means the data item has no
 * menu, and the group transport service then lists the arguments directly.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "TransportProfiNetMenuBService", Type = typeof(ITransportProfiNetMenuBService))]
    public class TransportProfiNetMenuBServiceImpl : ITransportProfiNetMenuBService
    {
        private static NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();

        [AppResource]
        public Mimevan.Tools.CSS.Local.IEventServerClient ServerClient;

        [AppResource("TransportProfiNetMenuAService")]
        public ITransportProfiNetMenuAService MenuService;

        [AppResource("PresentationProfiNetArgumentBService")]
        public IPresentationProfiNetArgumentBService ArgumentService;

        //获取PROFINET菜单
        public JToken GetMenuByParentId(JToken param)
        {
            log.Debug("获取PROFINET菜单...");

            //设置返回值
            JToken menuJToken = null;

            //提取参数
            string parentId = param.Value<string>("ParentId");
            string dataId = param.Value<string>("TGSDId");

            //调用业务模块获取项目的GSD菜单
            log.Debug("调用业务模块获取项目的GSD菜单");
            JToken menuSet = null;
            // The menu is requested by TGSDId alone; the caller's ParentId is applied only during
            // expansion.
            ServerClient.CreateRequest("/Business/Project/GSD/GetMenuByParentId", dataId)
                .Success((object menuObject) =>
                {
                    log.Debug("业务模块成功获取项目的GSD菜单");
                    menuSet = menuObject as JToken;
                })
                .Error((System.Exception ex) =>
                {
                    log.Error(ex, "业务模块未能成功获取项目的GSD菜单");
                })
                .Request();
            // A missing menu is an ordinary outcome here and is not logged as an error.
            if (menuSet == null)
            {
                goto done;
            };

            //整理参数
            string id = menuSet.Value<string>("Id");

            //获取PROFINET菜单
            JToken getMenuListParam = new JObject();
            // GetMenu takes the child TGSDId from the menu token itself, so this parameter needs
            // only ParentId.
            getMenuListParam["ParentId"] = parentId;
            menuJToken = MenuService.GetMenu(getMenuListParam, menuSet);

        //完成
        done:
            log.Debug("获取完成");

            //返回
            return menuJToken;
        }
    }
}
