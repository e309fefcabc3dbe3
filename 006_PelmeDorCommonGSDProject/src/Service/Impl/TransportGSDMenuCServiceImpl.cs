/*
 * Fetches the menu identified by a parent id together with a GSD id and fills in its name text.
 * Both ids go in one request body as ParentId and GSDId. The server result is then passed to
 * TransportGSDMenuAServiceImpl.GetMenu. TransportGSDMenuDServiceImpl calls this once for each menu
 * reference.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;

namespace PelmeDor.Common.GSD.Project.Service.Impl
{
    [AppService(Name = "Project.TransportGSDMenuCService", Type = typeof(ITransportGSDMenuCService))]
    public class TransportGSDMenuCServiceImpl : ITransportGSDMenuCService
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public IEventServerClient ServerClient;
        [AppResource("Project.TransportGSDMenuAService")]
        public ITransportGSDMenuAService MenuService;

        /// <summary>
        /// Returns null when the request fails or yields no JSON token, so callers check the result
        /// before use.
        /// </summary>
        public JToken GetMenuByGSDId(string parentId, string gsdId)
        {
            log.Debug("获取项目的GSD菜单...");
            JToken menuJToken = null;

            #region 调用数据库模块获取项目的GSD菜单
            {
                log.Debug("调用数据库模块获取项目的GSD菜单");
                JToken transportMenuJToken = null;
                JToken sendDataJToken = new JObject();
                sendDataJToken["ParentId"] = parentId;
                sendDataJToken["GSDId"] = gsdId;
                ServerClient
                .CreateRequest("/Project/GSD/GetMenuByGSDId", sendDataJToken)
                .Success(delegate (object menuObject)
                {
                    log.Debug("数据库模块成功获取项目的GSD菜单");
                    // The as cast turns a non-JToken result into null, which is handled below like
                    // a failed request.
                    transportMenuJToken = menuObject as JToken;
                })
                .Error(delegate (Exception ex)
                {
                    log.Error(ex, "数据库模块未能成功获取项目的GSD菜单");
                })
                .Request();

                // A missing menu is logged as an error and skips the name lookup;
                // TransportGSDMenuDServiceImpl then leaves it out of its list.
                if (transportMenuJToken == null)
                {
                    log.Error("无法获取项目的GSD菜单");
                    goto _exitGetMenu;
                }
                menuJToken = MenuService.GetMenu(transportMenuJToken);
            _exitGetMenu:;
            }
            #endregion

            log.Debug("获取完成");
            return menuJToken;
        }
    }
}
