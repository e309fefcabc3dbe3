/*
 * Removes one channel controller: first its channel groups, then its input and output memory
 * groups, then its database record. The token must carry the hub id under ParentId and the
 * controller id under Id. No step checks the outcome of an earlier one.
 */
using System;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.App.Local;
using CSS = Mimevan.Tools.CSS.Local;

using Newtonsoft.Json.Linq;
using NLog;

namespace PelmeDor.P500.Service.Impl
{
    /// <summary>
    /// 数据访问层通道控制器服务B，实现服务接口
    /// </summary>
    [AppService(Name = "DataLinkLOCBService", Type = typeof(IDataLinkLOCBService))]
    public class DataLinkLOCBServiceImpl: IDataLinkLOCBService
    {
        //日志
        private static Logger log = LogManager.GetCurrentClassLogger();

        //事件服务端客户端
        [AppResource]
        public CSS.IEventServerClient ServerClient;

        //通道内存释放器
        [AppResource("DataLinkLOCMemoryReleaser")]
        public IDataLinkLOCMemoryReleaser MemoryReleaser;

        //通道组服务
        [AppResource("DataLinkChannelGroupService")]
        public IDataLinkChannelGroupService GroupService;

        /// <summary>
        /// 删除通道控制器
        /// </summary>
        /// <param name="param">删除时所需要的参数</param>
        public void DeleteLOC(JToken param)
        {
            log.Debug("删除通道控制器...");

            string hubId = param.Value<string>("ParentId");
            string locId = param.Value<string>("Id");

            GroupService.DeleteGroupList(locId);

            #region 释放通道控制器的内存
            //输入内存
            log.Debug("释放通道控制器的输入内存分组");

            JToken freeGroupIJToken = new JObject();
            freeGroupIJToken["HubId"] = hubId;
            freeGroupIJToken["LOCId"] = locId;
            freeGroupIJToken["StorageArea"] = "I";

            MemoryReleaser.FreeGroup(freeGroupIJToken);

            //输出内存
            log.Debug("释放通道控制器的输出内存分组");

            JToken freeGroupQJToken = new JObject();
            freeGroupQJToken["HubId"] = hubId;
            freeGroupQJToken["LOCId"] = locId;
            freeGroupQJToken["StorageArea"] = "Q";

            MemoryReleaser.FreeGroup(freeGroupQJToken);
            #endregion

            #region 数据库模块中删除通道控制器
            log.Debug("调用数据库模块删除通道控制器");

            // The method returns nothing, so a failed delete is visible only in the log.
            ServerClient.CreateRequest("/LOC/DeleteLOC", locId).Success((o1) =>
            {
                log.Debug("数据库模块成功删除通道控制器");
            }).Error((ex) =>
            {
                log.Error(ex, "数据库模块未能成功删除通道控制器");
            }).Request();
            #endregion
            log.Debug("删除完成");
        }
    }
}
