/*
 * Updates existing DI510 transport channels. The list call resolves the channel group once from
 * the module ID, fills in any ModuleType, group ID or group name the caller left empty, and reuses
 * one parameter object for every channel. Each channel update first reads the stored record, then
 * writes the request's channel object to the database. It then updates the OPC flag on the
 * channel's global variable, and rebuilds the channel's variable list only when the channel type
 * has changed. The stored record must be read before the write, because the type comparison and
 * the variable-list fields come from it.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using PelmeDor.P500.Service;
namespace PelmeDor.P500.Service.Impl
{
    /// <summary>
    /// 服务引导实现类
    /// </summary>
    [AppServiceAttribute(Name = "TransportDI510ChannelService", Type = typeof(ITransportDI510ChannelService))]
    public class TransportDI510ChannelServiceImpl : ITransportDI510ChannelService
    {
        #region 私有的字段
        private static Logger log = LogManager.GetCurrentClassLogger();
        #endregion
        #region 公开的字段
        /// <summary>
        /// 客户端连接
        /// </summary>
        [AppResourceAttribute]
        public IEventServerClient ServerClient;
        /// <summary>
        /// 传输通道全局变量管理器帮助器
        /// </summary>
        [AppResourceAttribute("TransportChannelCALVOMEXHelper")]
        public ITransportChannelCALVOMEXHelper CALVOMEXHelper;
        /// <summary>
        /// 传输通道变量服务
        /// </summary>
        [AppResourceAttribute("TransportChannelVariableService")]
        public ITransportChannelVariableService VariableService;
        #endregion
        #region 公开的方法
        /// <summary>
        /// 修改通道列表
        /// </summary>
        /// <param name="updateChannelListParam">请求Json对象参数</param>
        /// <param name="channelJArray">请求的通道Json数组</param>
        public void UpdateChannelList(JToken updateChannelListParam, JArray channelJArray)
        {
            log.Debug("修改DI510通道列表...");
            //检测数组有效性
            if (channelJArray == null)
            {
                goto _end;
            }
            if (channelJArray.Count < 1)
            {
                goto _end;
            }
            //检测传入参数
            string ParentId = updateChannelListParam.Value<string>("ParentId");
            string ModuleType = updateChannelListParam.Value<string>("ModuleType");
            string GGroupId = updateChannelListParam.Value<string>("GGroupId");
            string GGroupName = updateChannelListParam.Value<string>("GGroupName");
            //通过模块ID获取父组件
            log.Debug("调用数据库模块获取通道分组");
            JToken groupJToken = null;
            // ParentId is the module ID. A failed request or a non-JToken reply leaves groupJToken
            // null, and then no channel is updated.
            ServerClient.CreateRequest("/Channel/GetGroup", ParentId).
                Success(delegate (object groupObject)
                {
                    log.Debug("数据库模块成功获取通道分组");
                    groupJToken = groupObject as JToken;
                }).
                Error(delegate (Exception ex)
                {
                    log.Error(ex, "数据库模块未能成功获取通道分组");
                }).Request();
            if (groupJToken == null)
            {
                log.Error("无法获取通道分组");
                goto _end;
            }
            //通过父组件获取组态模块类型和通道分组的ID和名称,如果传入的相应值为空的话
            if (string.IsNullOrEmpty(ModuleType))
            {
                // Only empty values are replaced, so caller-supplied ModuleType, GGroupId and
                // GGroupName take precedence over the group record's ModuleType, Id and Name.
                ModuleType = groupJToken.Value<string>("ModuleType");
            }
            if (string.IsNullOrEmpty(GGroupId))
            {
                GGroupId = groupJToken.Value<string>("Id");
            }
            if (string.IsNullOrEmpty(GGroupName))
            {
                GGroupName = groupJToken.Value<string>("Name");
            }
            //新建修改单个通道的参数
            JToken updateChannelParam = new JObject();
            // One parameter object is shared by all channels. UpdateChannel only reads it, so
            // every channel gets the same module and group values.
            updateChannelParam["ParentId"] = ParentId;
            updateChannelParam["ModuleType"] = ModuleType;
            updateChannelParam["GGroupId"] = GGroupId;
            updateChannelParam["GGroupName"] = GGroupName;
            foreach (JToken channelJToken in channelJArray)
            {
                //遍历数组修改通道
                UpdateChannel(updateChannelParam, channelJToken);
            }
        _end:
            log.Debug("修改完成");
        }
        /// <summary>
        /// 修改通道
        /// </summary>
        /// <param name="updateChannelParam">请求Json对象参数</param>
        /// <param name="channelJToken">请求的通道Json对象</param>
        public void UpdateChannel(JToken updateChannelParam, JToken channelJToken)
        {
            log.Debug("修改DI510通道...");
            //解析参数
            string ParentId = updateChannelParam.Value<string>("ParentId");
            string ModuleType = updateChannelParam.Value<string>("ModuleType");
            string GGroupId = updateChannelParam.Value<string>("GGroupId");
            string GGroupName = updateChannelParam.Value<string>("GGroupName");
            // ChannelId selects the record to change; ChannelType and OPC are the requested new
            // values.
            string ChannelId = channelJToken.Value<string>("ChannelId");
            string ChannelType = channelJToken.Value<string>("ChannelType");
            bool OPC = channelJToken.Value<bool>("OPC");
            //通知数据库模块获取需要修改的通道
            log.Debug("调用数据库模块获取需要修改的通道");
            JToken oldChannelJToken = null;
            // The stored record is fetched before the write, so its ChannelType, IOType, Name and
            // Description still hold the old values.
            ServerClient.CreateRequest("/Channel/GetChannel", ChannelId).
                Success(delegate (object oldChannelObject)
                {
                    log.Debug("数据库模块成功获取需要修改的通道");
                    oldChannelJToken = oldChannelObject as JToken;
                }).
                Error(delegate (Exception ex)
                {
                    log.Error(ex, "数据库模块未能成功获取需要修改的通道");
                }).Request();
            // A channel that cannot be read is skipped without any write.
            if (oldChannelJToken == null)
            {
                log.Error("无法获取需要修改的通道");
                goto _end;
            }
            //通知数据库模块修改通道
            log.Debug("调用数据库模块修改通道");
            // The whole request object is sent and the outcome is not checked, so the OPC and
            // variable-list steps below run even if this write failed.
            ServerClient.CreateRequest("/Channel/UpdateChannel", channelJToken).
                Success(delegate (object _)
                {
                    log.Debug("数据库模块成功修改通道");
                }).
                Error(delegate (Exception ex)
                {
                    log.Error(ex, "数据库模块未能成功修改通道");
                }).Request();
            //修改通道的全局变量
            log.Debug("修改通道的全局变量");
            JToken updateGlobalVariableParam = new JObject();
            updateGlobalVariableParam["DataId"] = ChannelId;
            updateGlobalVariableParam["OPC"] = OPC;
            // The global variable is identified by the channel ID, sent as DataId, and only its
            // OPC flag is sent.
            CALVOMEXHelper.UpdateOPC(updateGlobalVariableParam);
            //若通道类型发生变化,则修改通道变量列表
            string OldChannelType = oldChannelJToken.Value<string>("ChannelType");
            // This is plain string equality: two null types count as unchanged, while null against
            // a value counts as a change.
            if (OldChannelType == ChannelType)
            {
                //没变化
                goto _end;
            }
            // IOType, Name and Description come from the stored record, so the request does not
            // have to repeat them.
            string IOType = oldChannelJToken.Value<string>("IOType");
            string ParentName = oldChannelJToken.Value<string>("Name");
            string ParentDescription = oldChannelJToken.Value<string>("Description");
            //修改DI510通道的通道变量列表
            log.Debug("修改DI510通道的通道变量列表");
            JToken updateVariableListParams = new JObject();
            updateVariableListParams["ParentId"] = ChannelId;
            updateVariableListParams["ModuleType"] = ModuleType;
            updateVariableListParams["IOType"] = IOType;
            updateVariableListParams["ChannelType"] = ChannelType;
            updateVariableListParams["ParentName"] = ParentName;
            updateVariableListParams["ParentDescription"] = ParentDescription;
            updateVariableListParams["GGroupId"] = GGroupId;
            updateVariableListParams["GGroupName"] = GGroupName;
            // ParentName here is the channel's stored name, and the new ChannelType is sent with
            // the rebuilt list.
            VariableService.UpdateVariableList(updateVariableListParams);
        _end:
            log.Debug("修改完成");
        }
        #endregion
    }
}
