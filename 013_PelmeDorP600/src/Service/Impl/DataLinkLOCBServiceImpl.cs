/*
 * Deletes a LOC record after tearing down what is attached to it: channel groups, memory groups,
 * position, then COM and ETH protocol lists, and finally the database record through
 * /LOC/DeleteLOC. It reads Id and ParentId from the input and passes the id, or a ParentId and
 * DataId pair, to each helper. No helper returns a result, so no step's outcome is checked before
 * the next runs, and the record is removed last.
 */
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using System;
using NLog;

namespace PelmeDor.P600.Service.Impl
{
    [AppService(Name = "DataLinkLOCBService", Type = typeof(IDataLinkLOCBService))]
    public class DataLinkLOCBServiceImpl : IDataLinkLOCBService
    {

        /// <summary>
        /// 日志工具
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 事件服务器客户端
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// 以太网通信协议服务
        /// </summary>
        [AppResource("DataLinkLOCETHProtocolBService")]
        public IDataLinkLOCETHProtocolBService ETHService;

        /// <summary>
        /// 串口通信协议服务
        /// </summary>
        [AppResource("DataLinkLOCCOMProtocolBService")]
        public IDataLinkLOCCOMProtocolBService COMService;

        /// <summary>
        /// 通道控制器内存释放器F
        /// </summary>
        [AppResource("DataLinkLOCFMemoryReleaser")]
        public IDataLinkLOCFMemoryReleaser MemoryReleaser;

        /// <summary>
        /// 通道控制器位置释放器C
        /// </summary>
        [AppResource("DataLinkLOCCPositionReleaser")]
        public IDataLinkLOCCPositionReleaser PositionReleaser;

        /// <summary>
        /// 通道分组容器B服务
        /// </summary>
        [AppResource("DataLinkChannelGroupHubBService")]
        public IDataLinkChannelGroupHubBService ChannelGroupHubService;

        /// <summary>
        /// 通道分组D服务
        /// </summary>
        [AppResource("DataLinkChannelGroupDProxy")]
        public IDataLinkChannelGroupDProxy ChannelGroupService;

        public void DeleteLOC(JToken param)
        {
            log.Debug("删除通道控制器...");
            // ParentId goes with DataId to the memory and position releasers, the same pair AddLOC
            // used when allocating them.
            string locId = param.Value<string>("Id");
            string parentId = param.Value<string>("ParentId");
            // Channel groups are removed first, keyed only by the LOC id.
            ChannelGroupService.DeleteGroupList(locId);
            JToken param2 = new JObject();
            param2["ParentId"] = parentId;
            param2["DataId"] = locId;
            MemoryReleaser.FreeGroupList(param2);
            JToken param3 = new JObject();
            param3["ParentId"] = parentId;
            param3["DataId"] = locId;
            PositionReleaser.FreePosition(param3);
            // Protocol lists are deleted by the LOC id that AddLOC used as their ParentId.
            COMService.DeleteProtocolList(locId);
            ETHService.DeleteProtocolList(locId);
            log.Debug("调用数据库模块删除通道控制器");
            // Failures are only logged; DeleteLOC returns normally either way.
            ServerClient.CreateRequest("/LOC/DeleteLOC", locId).Success((_) =>
            {
                log.Debug("数据库模块成功删除通道控制器");
            }).Error((ex) =>
            {
                log.Error(ex, "数据库模块未能成功删除通道控制器");
            }).Request();
            log.Debug("删除完成");
        }
    }
}
