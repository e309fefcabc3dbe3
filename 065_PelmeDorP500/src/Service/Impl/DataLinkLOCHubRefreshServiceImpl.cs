/*
 * Finds the hub attached to a given ParentId and gives it the incoming name and description. It
 * first looks the hub up through the database module, then updates that hub by its Id. Finally it
 * passes the hub Id, the name and the description on to LOCService.UpdateLOCList. If the lookup
 * yields nothing, neither update runs.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;

namespace PelmeDor.P500.Service.Impl
{
    [AppService(Name = "DataLinkLOCHubRefreshService", Type = typeof(IDataLinkLOCHubRefreshService))]
    public class DataLinkLOCHubRefreshServiceImpl : IDataLinkLOCHubRefreshService
    {
        private static Logger log = LogManager.GetCurrentClassLogger();
        #region Event Bus

        [AppResource]
        public IEventServerClient ServerClient;

        [AppResource("DataLinkLOCRefreshService")]
        public IDataLinkLOCRefreshService LOCService;

        #endregion

        public void UpdateHubByParentId(JToken param)
        {
            log.Debug("修改通道集线器...");
			
            // ParentId is used only as the lookup body. Name and Description are applied unchanged
            // to the hub and passed on to the LOC list update.
            var channelModuleId = param.Value<string>("ParentId");
            var channelLocName = param.Value<string>("Name");
            var channelLocDescription = param.Value<string>("Description");
			
            log.Debug("调用数据库模块获取需要修改的通道集线器");
            JToken hubJToken = null;
            // hubJToken stays null unless the Success callback assigns it, and a reply that is not
            // a JToken also leaves it null.
            ServerClient.CreateRequest("/LOC/GetHubByParentId", channelModuleId)
                .Success(hubObject => {
                    log.Debug("数据库模块成功获取需要修改的通道集线器");
                    hubJToken = hubObject as JToken;
                })
                .Error(ex => {
                    log.Error(ex, "数据库模块未能成功获取需要修改的通道集线器");
                })
                .Request();
            // Jumps past both updates when no hub was found. The completion message is still
            // logged.
            if (hubJToken == null){ 
                log.Error("无法获取需要修改的通道集线器");
                goto END;
            }
            var hubId = hubJToken.Value<string>("Id");
			
            log.Debug("调用数据库模块修改通道集线器");
            JToken hubUpdateAParam = new JObject();
            hubUpdateAParam["HubId"] = hubId;
            hubUpdateAParam["Name"] = channelLocName;
            hubUpdateAParam["Description"] = channelLocDescription;
            // The hub is updated by the Id taken from the lookup reply, not by the incoming
            // ParentId.
            ServerClient.CreateRequest("/LOC/UpdateHub", hubUpdateAParam)
                .Success(_ => {
                    log.Debug("数据库模块成功修改通道集线器");
                })
                .Error(ex => {
                    log.Error(ex, "数据库模块未能成功修改通道集线器");
                })
                .Request();
			
            // This call is reached even if the hub update above failed, because its Error handler
            // only logs. The hub Id becomes ParentId, and Description keeps its own key here
            // rather than ParentDescription.
            JToken hubUpdateBParam = new JObject();
            hubUpdateBParam["ParentId"] = hubId;
            hubUpdateBParam["ParentName"] = channelLocName;
            hubUpdateBParam["Description"] = channelLocDescription;
            LOCService.UpdateLOCList(hubUpdateBParam);
			
            END:
            log.Debug("修改完成");
        }
    }
}
