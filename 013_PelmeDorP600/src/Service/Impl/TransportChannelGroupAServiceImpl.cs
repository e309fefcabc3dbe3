/*
 * Moves a transport channel group to a new position and renames it to match. UpdateGroup loads the
 * group record and looks up its current position. Only when the requested PositionId differs does
 * it free the old position and allocate the new one. It then builds a name and description from
 * the parent hub and pushes them to the database, the global variable group and the group's
 * channels. A missing group record, current position, target position or hub ends the work at that
 * point, with at most an error log. Free, allocate and the three renames run in that order, and no
 * result is checked between them.
 */
using System.Text;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using NLog;
using Newtonsoft.Json.Linq;
using PelmeDor.P600.Service;

namespace PelmeDor.P600.Service.Impl
{
    /// <summary>
    /// 传输通道分组管理A服务
    /// </summary>
    [AppService(Name = "TransportChannelGroupAService", Type = typeof(ITransportChannelGroupAService))]
    public class TransportChannelGroupAServiceImpl : ITransportChannelGroupAService
    {
        /// <summary>
        /// 事件服务端客户端
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// 数据链路层通道分组集合A助手
        /// </summary>
        [AppResource("DataLinkChannelGroupHubAHelper")]
        public IDataLinkChannelGroupHubAHelper HubHelper;

        /// <summary>
        /// 传输通道分组管理A位置助手
        /// </summary>
        [AppResource("TransportChannelGroupAPositionHelper")]
        public ITransportChannelGroupAPositionHelper GroupAPositionHelper;

        /// <summary>
        /// 传输通道分组管理B位置助手
        /// </summary>
        [AppResource("TransportChannelGroupBPositionHelper")]
        public ITransportChannelGroupBPositionHelper GroupBPositionHelper;

        /// <summary>
        /// 传输通道分组管理C位置助手
        /// </summary>
        [AppResource("TransportChannelGroupCPositionHelper")]
        public ITransportChannelGroupCPositionHelper GroupCPositionHelper;

        /// <summary>
        /// 传输通道分组管理D位置助手
        /// </summary>
        [AppResource("TransportChannelGroupDPositionHelper")]
        public ITransportChannelGroupDPositionHelper GroupDPositionHelper;

        /// <summary>
        /// 传输通道分组管理A全局变量管理助手
        /// </summary>
        [AppResource("TransportChannelGroupATGVMHelper")]
        public ITransportChannelGroupATGVMHelper CALVOMEXHelper;

        /// <summary>
        /// 数据链路层通道刷新服务
        /// </summary>
        [AppResource("DataLinkChannelRefreshService")]
        public IDataLinkChannelRefreshService ChannelService;

        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 修改通道分组
        /// 参数：
        /// 1. GroupId：组件Id（必须）；
        /// 2. ... 和组件接口传递的参数相同。
        /// </summary>
        /// <param name="param"></param>
        public void UpdateGroup(JToken param)
        {
            log.Debug("修改通道分组...");

            // PositionId selects the target position. PositionName is optional, and when empty it
            // is filled from the target position record further down.
            string groupId = param.Value<string>("GroupId");
            string positionName = param.Value<string>("PositionName");
            string positionId = param.Value<string>("PositionId");

            // 调用数据库模块获取需要修改的通道分组
            log.Debug("调用数据库模块获取需要修改的通道分组");

            JToken moduleJToken = null;
            ServerClient.CreateRequest("/Channel/GetGroup", groupId)
                .Success(moduleObject =>
                {
                    log.Debug("数据库模块成功获取需要修改的通道分组");
                    moduleJToken = moduleObject as JToken;
                })
                .Error(ex =>
                {
                    log.Error(ex, "数据库模块未能成功获取需要修改的通道分组");
                })
                .Request();
            if (moduleJToken == null)
            {
                log.Error("无法获取需要修改的通道分组");
            }
            else
            {
                // 获取通道分组的父级Id
                string parentId = moduleJToken.Value<string>("ParentId");

                // 获取该通道分组的位置
                log.Debug("获取通道分组的旧的位置");
                JToken paramA = new JObject();
                paramA["ParentId"] = parentId;
                paramA["DataId"] = groupId;
                // ParentId comes from the stored record, not the request, and together with the
                // group id identifies the group's current position.
                JToken positionJToken = GroupAPositionHelper.GetPositionByDataId(paramA);
                // With no current position found, nothing changes, not even the name.
                if (positionJToken != null)
                {
                    // 判断是否实质上没有修改通道分组
                    string oldPositionId = positionJToken.Value<string>("Id");
                    // An equal id means no move, so free, allocate and rename are all skipped. A
                    // request that changes only PositionName therefore has no effect.
                    if (oldPositionId != positionId)
                    {
                        // 获取将要使用的位置
                        log.Debug("获取通道分组的将要使用的位置");
                        // The target is looked up to confirm it exists and to supply its Name. Its
                        // DataId is not examined before the allocation below.
                        JToken newPositionJToken = GroupBPositionHelper.GetPosition(positionId);
                        if (newPositionJToken == null)
                        {
                            log.Error("无法获取通道分组的将要使用的位置");
                        }
                        else
                        {
                            // 获取位置名称
                            if (string.IsNullOrEmpty(positionName))
                            {
                                positionName = newPositionJToken.Value<string>("Name");
                            }

                            // 释放该通道分组的位置
                            log.Debug("释放通道分组的旧的位置");
                            // The old position is freed before the new one is allocated. Neither
                            // call returns an outcome, so the rename below runs either way.
                            GroupCPositionHelper.FreePosition(oldPositionId);

                            // 分配该通道分组的位置
                            log.Debug("分配通道分组的位置");
                            JToken paramD = new JObject();
                            paramD["PositionId"] = positionId;
                            paramD["DataId"] = groupId;
                            GroupDPositionHelper.AllocPosition(paramD);

                            // 获取数据链路层通道分组A
                            JToken hubJToken = HubHelper.GetHubByParentId(parentId);
                            if (hubJToken != null)
                            {
                                // 生成新的名称和描述
                                string hubName = hubJToken.Value<string>("Name");
                                string hubDescription = hubJToken.Value<string>("Description");
                                string category = moduleJToken.Value<string>("ModuleTypeName");
                                // The name joins the hub name, ModuleTypeName and the position
                                // name left-padded with zeros to two characters, using
                                // underscores. Example: hub "H1", ModuleTypeName "AI8" and
                                // positionName "3" give "H1_AI8_03". A positionName of "12" stays
                                // "12", and "123" is not cut.
                                StringBuilder sbName = new StringBuilder(hubName);
                                sbName.Append("_"); sbName.Append(category);
                                sbName.Append("_"); sbName.Append(positionName.PadLeft(2, '0'));
                                string name = sbName.ToString();
                                // The description appends the unpadded position name, so hub
                                // description "Rack" with positionName "3" gives "Rack IO(3)".
                                StringBuilder sbDescription = new StringBuilder(hubDescription);
                                sbDescription.Append(" IO("); sbDescription.Append(positionName); sbDescription.Append(")");
                                string description = sbDescription.ToString();

                                // 调用数据库模块修改通道分组
                                log.Debug("调用数据库模块修改通道分组");
                                JToken paramM = new JObject();
                                paramM["GroupId"] = groupId;
                                paramM["Name"] = name;
                                paramM["Description"] = description;
                                // Only GroupId, Name and Description are sent. A failure is
                                // logged, and the global variable and channel updates below still
                                // run.
                                ServerClient.CreateRequest("/Channel/UpdateGroup", paramM)
                                    .Success(_ =>
                                    {
                                        log.Debug("数据库模块成功修改通道分组");
                                    })
                                    .Error(ex =>
                                    {
                                        log.Error(ex, "数据库模块未能成功修改通道分组");
                                    })
                                    .Request();

                                // 修改全局变量分组
                                log.Debug("修改通道分组的全局变量分组");
                                JToken paramT = new JObject();
                                paramT["DataId"] = groupId;
                                paramT["Name"] = name;
                                paramT["Description"] = description;
                                // The global variable group is matched by DataId, which holds the
                                // group id.
                                CALVOMEXHelper.UpdateGroup(paramT);

                                // 修改对应的通道
                                log.Debug("修改通道列表");
                                JToken paramH = new JObject();
                                paramH["ParentId"] = groupId;
                                paramH["Name"] = name;
                                paramH["Description"] = description;
                                // Channels are selected by a ParentId equal to the group id, and
                                // each gets the same name and description built above.
                                ChannelService.UpdateChannelList(paramH);
                            }
                        }
                    }
                }
            }

            log.Debug("修改完成");
        }
    }
}
