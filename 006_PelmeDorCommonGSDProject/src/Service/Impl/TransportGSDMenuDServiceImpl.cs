/*
 * Builds the list of menus linked to one data record. GetMenuListByDataId gets the menu references
 * for its parameter from TransportGSDMenuReferenceServiceImpl. For each reference, it looks up the
 * menu by GroupId and MenuTarget through TransportGSDMenuCServiceImpl and keeps the menus that
 * were found. An empty outcome is returned as null.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;

namespace PelmeDor.Common.GSD.Project.Service.Impl
{
    [AppService(Name = "Project.TransportGSDMenuDService", Type = typeof(ITransportGSDMenuDService))]
    public class TransportGSDMenuDServiceImpl : ITransportGSDMenuDService
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public IEventServerClient ServerClient;
        [AppResource("Project.TransportGSDMenuReferenceService")]
        public ITransportGSDMenuReferenceService MenuReferenceService;
        [AppResource("Project.TransportGSDMenuCService")]
        public ITransportGSDMenuCService MenuService;

        public JArray GetMenuListByDataId(string param)
        {
            log.Debug("获取项目的GSD菜单列表...");
            JArray menuJArray = null;

            #region 获取项目的GSD菜单参考列表
            log.Debug("获取项目的GSD菜单参考列表");
            JArray referenceJArray = MenuReferenceService.GetReferenceList(param);

            // No references means no lookups, and menuJArray stays null.
            if (referenceJArray == null || referenceJArray.Count < 1) goto _exitGetMenuListByDataId;
            menuJArray = new JArray();
            foreach (JToken referenceJToken in referenceJArray)
            {
                string groupId = referenceJToken.Value<string>("GroupId");
                // MenuTarget is passed as the GSD id and GroupId as the parent id of the lookup.
                string gsdId = referenceJToken.Value<string>("MenuTarget");
                JToken menuJToken = MenuService.GetMenuByGSDId(groupId, gsdId);
                // Menus that cannot be found are dropped, so the list can be shorter than the
                // reference list: three references with one missing menu give two entries.
                if (menuJToken != null)
                {
                    menuJArray.Add(menuJToken);
                }
            }
            _exitGetMenuListByDataId:;
            #endregion

            log.Debug("获取完成");
            // An empty list becomes null, so callers see null both for no references and for no
            // menus found.
            if (menuJArray != null && menuJArray.Count > 0) return menuJArray;
            return null;
        }
    }
}
