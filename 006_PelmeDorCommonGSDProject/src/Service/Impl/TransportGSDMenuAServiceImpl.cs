/*
 * Fills a menu token with its name text. GetMenu deep-clones the given menu, looks up the text
 * whose reference has the menu's Id as ParentId, and sets Name on the clone when a non-empty text
 * is found. The B, C and E menu services pass each menu they fetch through it.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;

namespace PelmeDor.Common.GSD.Project.Service.Impl
{
    [AppService(Name = "Project.TransportGSDMenuAService", Type = typeof(ITransportGSDMenuAService))]
    public class TransportGSDMenuAServiceImpl : ITransportGSDMenuAService
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource("Project.TransportGSDTextBService")]
        public ITransportGSDTextBService TextService;

        public JToken GetMenu(JToken param)
        {
            log.Debug("获取项目的GSD菜单...");
            // The clone leaves the caller's token unchanged; a null param throws here.
            JToken transportGSDMenuJToken = param.DeepClone();
            string transportGSDMenuId = param.Value<string>("Id");

            #region 获取菜单名称文本
            log.Debug("获取项目的GSD菜单的名称文本");
            JToken transportGSDMenuTextRefParam = new JObject();
            transportGSDMenuTextRefParam["ParentId"] = transportGSDMenuId;
            string name = TextService.GetTextByReference(transportGSDMenuTextRefParam);
            // A null or empty name keeps whatever Name the cloned menu already had.
            if (!string.IsNullOrEmpty(name))
            {
                transportGSDMenuJToken["Name"] = name;
            }
            #endregion

            log.Debug("获取完成");
            return transportGSDMenuJToken;
        }
    }
}
