/*
 * Fetches the menu at OrderNumber 0 under a parent and fills in its name text through
 * TransportGSDMenuAServiceImpl.GetMenu. The parent id is sent as ParentId together with a fixed
 * OrderNumber of 0. The result is null when the request fails or returns no JSON token.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;

namespace PelmeDor.Common.GSD.Project.Service.Impl
{
    [AppService(Name = "Project.TransportGSDMenuEService", Type = typeof(ITransportGSDMenuEService))]
    public class TransportGSDMenuEServiceImpl : ITransportGSDMenuEService
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public IEventServerClient ServerClient;
        [AppResource("Project.TransportGSDMenuAService")]
        public ITransportGSDMenuAService MenuService;

        public JToken GetMenuByParentId(string param)
        {
            log.Debug("获取项目的GSD菜单...");
            JToken transportMenuJToken = null;

            #region 调用数据库模块获取项目的GSD菜单
            {
                log.Debug("调用数据库模块获取项目的GSD菜单");
                // menuJToken holds the raw server result; transportMenuJToken holds the filled
                // copy that is returned.
                JToken menuJToken = null;
                JToken sendDataJToken = new JObject();
                sendDataJToken["ParentId"] = param;
                // Fixed at 0, so only the menu at order position 0 is requested, whatever other
                // menus the parent has.
                sendDataJToken["OrderNumber"] = 0;
                ServerClient
                .CreateRequest("/Project/GSD/GetMenuByOrderNumber", sendDataJToken)
                .Success(delegate (object menuObject)
                {
                    log.Debug("数据库模块成功获取项目的GSD菜单");
                    menuJToken = menuObject as JToken;
                })
                .Error(delegate (Exception ex)
                {
                    log.Error(ex, "数据库模块未能成功获取项目的GSD菜单");
                })
                .Request();

                // Unlike the B and C menu services, a missing menu here is not logged as an error;
                // the method just returns null.
                if (menuJToken == null) goto _exitFillTransportMenu;
                transportMenuJToken = MenuService.GetMenu(menuJToken);
            _exitFillTransportMenu:;
            }
            #endregion

            log.Debug("获取完成");
            return transportMenuJToken;
        }
    }
}
