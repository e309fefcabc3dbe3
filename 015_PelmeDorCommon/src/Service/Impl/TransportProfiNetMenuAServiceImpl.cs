/*
 * Builds a PROFINET menu tree from the project's GSD menu definitions. GetMenuListByDataId fetches
 * the child menus of a GSD data item and turns each one into a full menu with GetMenu. GetMenu in
 * turn calls GetMenuListByDataId on the menu's own Id and asks the argument service for the
 * arguments under that Id. The two methods recurse down the tree until a menu has no child menus.
 * ParentId is passed unchanged through every level, so stored argument values are looked up under
 * the same parent throughout.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "TransportProfiNetMenuAService", Type = typeof(ITransportProfiNetMenuAService))]
    public class TransportProfiNetMenuAServiceImpl : ITransportProfiNetMenuAService
    {
        private static NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();

        [AppResource]
        public Mimevan.Tools.CSS.Local.IEventServerClient ServerClient;

        [AppResource("PresentationProfiNetArgumentBService")]
        public IPresentationProfiNetArgumentBService ArgumentService;

        //获取PROFINET菜单列表
        public JArray GetMenuListByDataId(JToken param)
        {
            log.Debug("获取PROFINET菜单列表...");

            //设置返回值
            JArray menuJArray = null;

            //提取参数
            string parentId = param.Value<string>("ParentId");
            string dataId = param.Value<string>("TGSDId");

            //调用业务模块获取项目的GSD菜单列表
            log.Debug("调用业务模块获取项目的GSD菜单列表");
            JArray menuSet = null;
            // The lookup is keyed by TGSDId only; at the top this is the caller's data id, and
            // deeper down it is the Id of the enclosing menu.
            ServerClient.CreateRequest("/Business/Project/GSD/GetMenuListByDataId", dataId)
                .Success((object menuListObject) =>
                {
                    log.Debug("业务模块成功获取项目的GSD菜单列表");
                    menuSet = menuListObject as JArray;
                })
                .Error((System.Exception ex) =>
                {
                    log.Error(ex, "业务模块未能成功获取项目的GSD菜单列表");
                })
                .Request();
            // No child menus ends this branch of the recursion with null.
            if (menuSet == null)
            {
                goto done;
            }
            else if (menuSet.Count < 1)
            {
                goto done;
            };

            //整理参数
            menuJArray = new JArray();
            // Only ParentId is carried down; GetMenu supplies each child's own Id as the next
            // TGSDId.
            JToken getMenuParam = new JObject();
            getMenuParam["ParentId"] = parentId;

            //遍历项目的GSD菜单列表
            foreach (JToken menuInfoJToken in menuSet)
            {
                //获取PORFINET菜单
                var menu = GetMenu(getMenuParam, menuInfoJToken);

                //验证菜单
                if (menu != null)
                {
                    //增加数据
                    menuJArray.Add(menu);
                };
            };

        //完成
        done:
            log.Debug("获取完成");

            //返回
            return menuJArray != null && menuJArray.Count > 0 ? menuJArray : null;
        }

        //获取PROFINET菜单
        public JToken GetMenu(JToken getMenuParam, JToken menuJToken)
        {
            log.Debug("获取PROFINET菜单...");

            //设置返回值
            JToken menu = null;

            //提取参数
            string parentId = getMenuParam.Value<string>("ParentId");
            string id = menuJToken.Value<string>("Id");

            //获取PROFNET菜单列表
            log.Debug("获取PROFNET菜单列表");
            JToken getMenuListParam = new JObject();
            getMenuListParam["ParentId"] = parentId;
            getMenuListParam["TGSDId"] = id;
            // This is the recursive step; a null result means the menu has no submenus.
            JArray menuListSet = GetMenuListByDataId(getMenuListParam);

            //获取PROFINET参数列表
            log.Debug("获取PROFINET参数列表");
            JToken getArgListParam = new JObject();
            getArgListParam["ParentId"] = parentId;
            getArgListParam["TGSDId"] = id;
            JArray argListSet = ArgumentService.GetArgumentListByDataId(getArgListParam);

            //整理参数
            menu = menuJToken.DeepClone();
            // Empty results are not attached. Example: a menu with two submenus and no arguments
            // gets a MenuList with two entries and no ArgumentList key.
            if (menuListSet != null && menuListSet.Count > 0)
            {
                //增加菜单数据
                menu["MenuList"] = menuListSet;
            };
            if (argListSet != null && argListSet.Count > 0)
            {
                //增加参数数据
                menu["ArgumentList"] = argListSet;
            };

        //完成
        done:
            log.Debug("获取完成");

            //返回
            return menu;
        }
    }
}
