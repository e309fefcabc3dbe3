/*
 * Updates a channel controller and then its channel groups. UpdateLOC posts the token to
 * /Refresh/LOC/UpdateLOC and afterwards hands ParentId, Name and Description to the group refresh
 * proxy. UpdateLOCByParentId first resolves the controller from a module id through
 * /LOC/GetLOCByParentId, then calls UpdateLOC with a rebuilt payload.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;

namespace PelmeDor.P600.Service.Impl
{
    [AppService(Name = "DataLinkLOCRefreshService", Type = typeof(IDataLinkLOCRefreshService))]
    public class DataLinkLOCRefreshServiceImpl : IDataLinkLOCRefreshService
    {
        //日志
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public IEventServerClient ServerClient;

        [AppResource("DataLinkChannelGroupRefreshProxy")]
        public IDataLinkChannelGroupRefreshProxy GroupService;

        public void UpdateLOC(JToken param)
        {
            log.Debug("修改通道控制器...");

            //通道控制器ID
            string locId = param.Value<string>("LOCId");
            //通道控制器名称
            string name = param.Value<string>("Name");
            //通道控制器描述
            string desc = param.Value<string>("Description");

            log.Debug("调用数据库模块修改通道控制器");
            // The full param is forwarded, not just the three fields read above. An error here is
            // only logged.
            ServerClient.CreateRequest("/Refresh/LOC/UpdateLOC", param).Success(obj =>
            {
                log.Debug("数据库模块成功修改通道控制器");
            }).Error(ex =>
            {
                log.Error(ex, "数据库模块未能成功修改通道控制器");
            }).Request();

            //通道控制器数据
            JToken groupData = new JObject();
            groupData["ParentId"] = locId;
            groupData["Name"] = name;
            groupData["Description"] = desc;
            GroupService.UpdateGroupList(groupData);
            log.Debug("修改完成");
        }

        public void UpdateLOCByParentId(JToken param)
        {
            log.Debug("修改通道控制器...");

            //通道模块ID
            string moduleId = param.Value<string>("ParentId");
            //通道控制器名称
            string name = param.Value<string>("Name");
            //通道控制器描述
            string desc = param.Value<string>("Description");

            log.Debug("调用数据库模块获取通道控制器");
            //通道控制器
            JToken locJToken = null;
            // The request body is the bare module id string, not a JSON object.
            ServerClient.CreateRequest("/LOC/GetLOCByParentId", moduleId).Success(locObject =>
            {
                log.Debug("数据库模块成功获取通道控制器");
                locJToken = locObject as JToken;
            }).Error(ex =>
            {
                log.Error(ex, "数据库模块未能成功获取通道控制器");
            }).Request();
            // A failed lookup, or a reply that is not a JToken, ends the call here without
            // touching the controller or its groups.
            if (locJToken == null)
            {
                log.Error("无法获取需要修改的通道控制器");
                log.Debug("修改完成");
                return;
            }

            //通道控制器ID
            string locId = locJToken.Value<string>("Id");

            //通道控制器数据
            JToken groupData = new JObject();
            // The payload is rebuilt with the LOCId key that UpdateLOC reads. For example,
            // ParentId "m1" resolving to a controller with Id "c7" sends {"LOCId":"c7",...}.
            groupData["LOCId"] = locId;
            groupData["Name"] = name;
            groupData["Description"] = desc;
            UpdateLOC(groupData);

            log.Debug("修改完成");
        }
    }
}
