/*
 * Fetches one menu from the server by the given parameter and passes it through
 * TransportGSDMenuAServiceImpl.GetMenu before returning it. The result is null when the request
 * fails or returns no JSON token. Otherwise it is the clone that the A service produces, with Name
 * filled in when a text exists.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;

namespace PelmeDor.Common.GSD.Project.Service.Impl
{
    [AppService(Name = "Project.TransportGSDMenuBService", Type = typeof(ITransportGSDMenuBService))]
    public class TransportGSDMenuBServiceImpl : ITransportGSDMenuBService
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public IEventServerClient ServerClient;
        [AppResource("Project.TransportGSDMenuAService")]
        public ITransportGSDMenuAService MenuService;

        public JToken GetMenu(string param)
        {
            log.Debug("获取项目的GSD菜单...");
            // Stays null on each failure path and is the return value.
            JToken menuJToken = null;

            #region 调用数据库模块获取项目的GSD菜单
            {
                log.Debug("调用数据库模块获取项目的GSD菜单");
                JToken transportMenuJToken = null;
                ServerClient
                .CreateRequest("/Project/GSD/GetMenu", param)
                .Success(delegate (object menuObject)
                {
                    log.Debug("数据库模块成功获取项目的GSD菜单");
                    // A result that is not a JToken becomes null through the as cast and is
                    // handled like a failed request.
                    transportMenuJToken = menuObject as JToken;
                })
                .Error(delegate (Exception ex)
                {
                    log.Error(ex, "数据库模块未能成功获取项目的GSD菜单");
                })
                .Request();

                // A failed request and a missing menu are both logged as errors and skip the name
                // lookup.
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
