/*
 * Creates and removes DI510 channel groups by coordinating several collaborators. AddGroup first
 * asks NameHelper for the group name, channel name prefix and description, then has the database
 * module create the group at /Channel/AddGroup. Only when that group comes back with an id and the
 * channel list is non-empty does it register a global group with CALVOMEXHelper and add the
 * channels through ChannelService. DeleteGroup works in the reverse order: channels, then the
 * global group, then the database row. No step shown here rolls back work already done.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using NLog;
using Newtonsoft.Json.Linq;
using System;

namespace PelmeDor.P500.Service.Impl {
    [AppService(Name = "DataLinkDI510ChannelGroupService", Type = typeof(IDataLinkDI510ChannelGroupService))]
    public class DataLinkDI510ChannelGroupServiceImpl : IDataLinkDI510ChannelGroupService {
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public IEventServerClient ServerClient;
        [AppResource("DataLinkChannelGroupNameHelper")]
        public IDataLinkChannelGroupNameHelper NameHelper;
        [AppResource("DataLinkChannelGroupCALVOMEXHelper")]
        public IDataLinkChannelGroupCALVOMEXHelper CALVOMEXHelper;
        [AppResource("DataLinkChannelGroupCALVOMEXReleaser")]
        public IDataLinkChannelGroupCALVOMEXReleaser CALVOMEXReleaser;
        [AppResource("DataLinkDI510ChannelService")]
        public IDataLinkDI510ChannelService ChannelService;

        /// <summary>
        /// Returns the new group's id; it is null when naming fails, and null or empty when the
        /// database module returns no string id, so callers should test it with
        /// string.IsNullOrEmpty.
        /// </summary>
        public string AddGroup(JToken addGroupParam, JToken groupJToken) {
            log.Debug("添加DI510通道分组...");
            string groupId = null;  // 通道分组标识(方法返回值)
            // 添加通道分组的参数
            string parentId = addGroupParam.Value<string>("ParentId");  // 父节点标识
            string parentName = addGroupParam.Value<string>("ParentName");  // 父节点名称
            string parentDesc = addGroupParam.Value<string>("ParentDescription");  // 父节点描述
            string parentIMBlockId = addGroupParam.Value<string>("ParentIMBlockId");  // 父节点内存块标识
            string parentQMBlockId = addGroupParam.Value<string>("ParentQMBlockId");  // 父节点查询块标识
            // 整理分包JToken
            string category = groupJToken.Value<string>("Category");  // 模块类型(bist)
            string moduleType = groupJToken.Value<string>("ModuleType");  // 模块类型(g04_s21_p511)
            string moduleTypeName = groupJToken.Value<string>("ModuleTypeName");  // 模块类型名称
            int dOCount = groupJToken.Value<int>("DOCount");  // DO数量
            int dICount = groupJToken.Value<int>("DICount");  // DI数量
            int aOCount = groupJToken.Value<int>("AOCount");  // AO数量
            int aICount = groupJToken.Value<int>("AICount");  // AI数量
            int orderNumber = groupJToken.Value<int>("OrderNumber");  // 顺序
            JToken channelList = groupJToken["ChannelList"];  // 通道列表
            // 使用配置模块生成通道组名称
            log.Debug("生成通道分组名称");
            JToken nameParam = new JObject();
            nameParam["ParentName"] = parentName;
            nameParam["ParentDescription"] = parentDesc;
            nameParam["ModuleTypeName"] = moduleTypeName;
            nameParam["OrderNumber"] = orderNumber;
            // The name request carries ParentName, ParentDescription, ModuleTypeName and
            // OrderNumber; a null reply ends the method before anything is written.
            JToken generatorReturn = this.NameHelper.Generate(nameParam);
            if (generatorReturn == null) {
                log.Error("无法生成通道分组名称");
                log.Debug("添加完成");
                return groupId;
            }
            string groupName = generatorReturn.Value<string>("GroupName");  // 通道分组名称
            string channelNamePrefix = generatorReturn.Value<string>("ChannelNamePrefix");  // 通道名称前缀
            string description = generatorReturn.Value<string>("Description");  // 描述
            // 调用数据库服务模块添加指定父节点内通道分组
            log.Debug("调用数据库模块添加通道分组");
            JToken dataParam = new JObject();
            dataParam["ParentId"] = parentId;  // 父级标识
            dataParam["Name"] = groupName;
            dataParam["Category"] = category;  // 模块类型(bist)
            dataParam["ModuleType"] = moduleType;  // 模块类型(g04_s21_p511)
            dataParam["ModuleTypeName"] = moduleTypeName;  // 模块类型名称
            dataParam["DOCount"] = dOCount;
            dataParam["DICount"] = dICount;
            dataParam["AOCount"] = aOCount;
            dataParam["AICount"] = aICount;
            dataParam["OrderNumber"] = orderNumber; // 顺序
            dataParam["Description"] = description;
            this.ServerClient
                .CreateRequest("/Channel/AddGroup", dataParam)
                .Success(delegate (object moduleIdObject) {
                    log.Debug("数据库模块成功添加通道分组");
                    // 获取返回值
                    groupId = moduleIdObject as string;
                }).Error(delegate (Exception ex) {
                    log.Error(ex, "数据库模块未能成功添加通道分组");
                }).Request();
            // Without an id nothing else can be linked to the group, so the method stops here and
            // the channels are not added.
            if (string.IsNullOrEmpty(groupId)) {
                log.Error("无法添加通道分组");
                log.Debug("添加完成");
                return groupId;
            }
            // 添加DI通道组
            if (channelList is JArray && ((JArray)channelList).Count > 0) {
                log.Debug("添加通道分组的全局分组");
                JToken globalGroupParam = new JObject();
                globalGroupParam["DataId"] = groupId;  // 通道组标识(数据库模块)
                globalGroupParam["Name"] = groupName;
                globalGroupParam["Description"] = description;
                // The global group reuses the database id as DataId, and the same id is later
                // given to the channels as both ParentId and GGroupId.
                this.CALVOMEXHelper.AddGroup(globalGroupParam);
                //创建添加DI通道的参数
                JToken addDIChannelParam = new JObject();
                addDIChannelParam["ParentId"] = groupId;  // 父级标识(通道分组标识)
                addDIChannelParam["ModuleType"] = moduleType;  // 模块类型
                // The channels are named from the generated prefix rather than from the group
                // name, and take their memory block from the parent's ParentIMBlockId.
                addDIChannelParam["ParentName"] = channelNamePrefix;  // 父节点名称
                addDIChannelParam["ParentDescription"] = description;  // 父节点描述
                addDIChannelParam["MBlockId"] = parentIMBlockId;  // 内存块标识
                addDIChannelParam["GGroupId"] = groupId;  // 全局通道分组标识
                addDIChannelParam["GGroupName"] = groupName;  // 全局通道分组名称
                // These fixed values mark every channel added here as an input: storage area I,
                // signal type 1 and IOType Input.
                addDIChannelParam["StorageArea"] = "I";  // 存储区(I打头-输入)
                addDIChannelParam["SignalType"] = "1";  // 信号类型(1-DI)
                addDIChannelParam["IOType"] = ChannelIOTypeEnum.Input;
                this.ChannelService.AddChannelList(addDIChannelParam, (JArray)channelList);
            }
            log.Debug("添加完成");
            return groupId;
        }

        /// <summary>
        /// Removes the child channels and the global group before the database row, the reverse of
        /// AddGroup's order; a failure in the database step is only logged, and nothing is returned
        /// to the caller.
        /// </summary>
        public void DeleteGroup(JToken param) {
            log.Debug("删除DI510通道分组...");
            string groupId = param.Value<string>("Id");  // 通道分组标识
            // 删除通道列表
            this.ChannelService.DeleteChannelList(groupId);
            // 删除通道分组的全局分组
            this.CALVOMEXReleaser.DeleteGroup(groupId);
            // 调用数据库服务模块删除指定节点
            log.Debug("调用数据库模块删除通道分组");
            // The bare id string is sent as the request body, unlike AddGroup, which sends a
            // JObject.
            ServerClient.CreateRequest("/Channel/DeleteGroup", groupId)
                .Success(delegate (object _) {
                    log.Debug("数据库模块成功删除通道分组");
                }).Error(delegate (Exception ex) {
                    log.Error(ex, "数据库模块未能成功删除通道分组");
                }).Request();
            log.Debug("删除完成");
        }
    }
}
