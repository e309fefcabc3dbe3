/*
 * Renames and renumbers the controller entries under one hub and passes the new names on to their
 * channel groups. UpdateLOCList fetches the controller list and the hub over the event server
 * client, fills a missing parent name or description from the hub, and calls UpdateLOC for each
 * controller with a one-based order number. UpdateLOC rebuilds the controller name and
 * description, sends them to the /Refresh/LOC/UpdateLOC route and then asks the group refresh
 * service to update the groups under that controller.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System.Text;

namespace PelmeDor.P500.Service.Impl
{
    [AppService(Name = "DataLinkLOCRefreshService", Type = typeof(IDataLinkLOCRefreshService))]
    public class DataLinkLOCRefreshServiceImpl : IDataLinkLOCRefreshService
    {
        private static Logger log = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Every database call in this class goes through this client as a named request with
        /// Success and Error callbacks.
        /// </summary>
        [AppResource] public IEventServerClient ServerClient;
        [AppResource("DataLinkChannelGroupRefreshService")] public IDataLinkChannelGroupRefreshService GroupService;

        //参数：parentId，父级Id，集线器Id
        //	 parentName，父级名称，可空
        //	 parentDescription，父级描述，可空
        public void UpdateLOCList(JToken param)
        {
            log.Debug("修改通道控制器列表...");
            string parentId = param.Value<string>("ParentId");
            string parentName = param.Value<string>("ParentName");
            string parentDescription = param.Value<string>("ParentDescription");

            //获取通道控制器列表
            log.Debug("调用数据库模块获取需要修改的通道控制器列表");
            JArray locJArray = null;
            // locJArray is set only by the Success callback and only when the reply is a JArray;
            // after a failed request it stays null and the method ends without changes.
            ServerClient.CreateRequest("/LOC/GetLOCList", parentId)
                .Success((locListObject) =>
                {
                    log.Debug("数据库模块成功获取需要修改的通道控制器列表");
                    locJArray = locListObject as JArray;
                })
                .Error((ex) =>
                {
                    log.Error(ex, "数据库模块未能成功获取需要修改的通道控制器列表");
                })
                .Request();
            //如果通道控制器列表为空，那么无事可做
            if (locJArray != null && locJArray.Count > 0)
            {
                #region 获取集线器
                log.Debug("调用数据库模块获取通道集线器");
                JToken hubJToken = null;
                // The hub is fetched only when there are controllers to update; without it nothing
                // is renamed, even if ParentName and ParentDescription were supplied.
                ServerClient.CreateRequest("/LOC/GetHub", parentId)
                    .Success((hubObject) =>
                    {
                        log.Debug("数据库模块成功获取通道集线器");
                        hubJToken = hubObject as JToken;
                    })
                    .Error((ex) =>
                    {
                        log.Error(ex, "数据库模块未能成功获取通道集线器");
                    })
                    .Request();
                if (hubJToken == null)
                {
                    log.Error("无法获取通道集线器");
                }
                else
                {
                    // Only empty or missing values are replaced from the hub's Name and
                    // Description; supplied values take precedence.
                    if (string.IsNullOrEmpty(parentName))
                    {
                        parentName = hubJToken.Value<string>("Name");
                    }
                    if (string.IsNullOrEmpty(parentDescription))
                    {
                        parentDescription = hubJToken.Value<string>("Description");
                    }
                    #endregion
                    //获取是否支持扩展字段
                    JToken locJToken = locJArray[0];
                    // Only the first entry's IsExtend flag is checked, and when it is false that
                    // first entry is dropped from the list before numbering.
                    bool isExtend = locJToken.Value<bool>("IsExtend");
                    if (!isExtend)
                    {//如果不支持扩展字段，那么移除LOC0的项目
                        locJArray.Remove(locJToken);
                    }

                    //设置内置控制器名称
                    for (int i = 0; i < locJArray.Count; i++)
                    {
                        //参数：parentId，父级Id，集线器Id
                        //	 parentName，父级名称，可空
                        //	 parentDescription，父级描述，可空
                        var updateLOCParam = new JObject();
                        updateLOCParam["ParentId"] = parentId;
                        updateLOCParam["ParentName"] = parentName;
                        updateLOCParam["ParentDescription"] = parentDescription;
                        // Numbering is one-based over the remaining entries: with three
                        // controllers and IsExtend false, the two that remain get OrderNumber 1
                        // and 2.
                        updateLOCParam["OrderNumber"] = i + 1;
                        UpdateLOC(updateLOCParam, locJArray[i]);
                    }
                }
            }
            log.Debug("修改完成");
            return;
        }
        //参数：parentId，父级Id，集线器Id
        //	 parentName，父级名称，可空
        //	 parentDescription，父级描述，可空
        //	 orderNumber，序号，可空
        public void UpdateLOC(JToken updateLOCParam, JToken locJToken)
        {
            log.Debug("修改通道控制器...");
            string parentId = updateLOCParam.Value<string>("ParentId");
            string parentName = updateLOCParam.Value<string>("ParentName");
            string parentDescription = updateLOCParam.Value<string>("ParentDescription");
            int orderNumber = updateLOCParam.Value<int>("OrderNumber");

            int order = locJToken.Value<int>("OrderNumber");
            // Only the first three characters of the stored name are compared with parentName, so
            // the stored name must be at least three characters long or Substring throws; the
            // update is skipped when parentName equals that prefix and the stored OrderNumber
            // already equals the new one.
            string locName = locJToken.Value<string>("Name").Substring(0, 3);
            //通道控制器短名称和序号都没有变化的时候无事可做，直接弹出退出
            if (parentName != locName || order != orderNumber)
            {
                string locId = locJToken.Value<string>("Id");
                string locTypeName = locJToken.Value<string>("LOCTypeName");

                // With parentName "H1", orderNumber 2, parentDescription "Hub" and LOCTypeName
                // "T", the name is "H1_LOC2" and the description "Hub LOC T(2)"; an empty
                // parentName gives just "LOC2".
                StringBuilder locNameSB = new StringBuilder();
                if (!string.IsNullOrEmpty(parentName))
                {
                    locNameSB.Append(parentName);
                    locNameSB.Append("_");
                }
                locNameSB.Append("LOC");
                locNameSB.Append(orderNumber.ToString());
                string locName0 = locNameSB.ToString();
                StringBuilder locDescriptionSB = new StringBuilder();
                if (!string.IsNullOrEmpty(parentDescription))
                {
                    locDescriptionSB.Append(parentDescription);
                    locDescriptionSB.Append(" ");
                }
                locDescriptionSB.Append("LOC ");
                locDescriptionSB.Append(locTypeName);
                locDescriptionSB.Append("(");
                locDescriptionSB.Append(orderNumber.ToString());
                locDescriptionSB.Append(")");
                string locDescription = locDescriptionSB.ToString();

                #region 调用数据库修改通道控制器
                log.Debug("调用数据库模块修改通道控制器");
                //修改参数：Name，短名称 
                var dbParam = new JObject();
                dbParam["LOCId"] = locId;
                dbParam["Name"] = locName0;
                dbParam["OrderNumber"] = orderNumber;
                dbParam["Description"] = locDescription;
                //向数据库Refresh发起修改请求
                ServerClient.CreateRequest("/Refresh/LOC/UpdateLOC", dbParam)
                    .Success((_) =>
                    {
                        log.Debug("数据库模块成功修改通道控制器");
                    })
                    .Error((ex) =>
                    {
                        log.Error(ex, "数据库模块未能成功修改通道控制器");
                    })
                    .Request();
                #endregion

                #region 刷新对应的通道分组
                // The request outcome above is only logged, and this group refresh runs whether or
                // not it succeeded, handing the new controller name and description to the group
                // refresh service as parent values with the controller id as ParentId.
                var refreshGroupParam = new JObject();
                refreshGroupParam["ParentId"] = locId;
                refreshGroupParam["ParentName"] = locName0;
                refreshGroupParam["ParentDescription"] = locDescription;
                GroupService.UpdateGroupList(refreshGroupParam);
                #endregion
            }
            log.Debug("刷新完成");
            return;
        }
    }
}
