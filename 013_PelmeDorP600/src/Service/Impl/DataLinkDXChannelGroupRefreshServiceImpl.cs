/*
 * Renames a channel group whose Category is "DX", by the same steps
 * DataLinkChannelGroupRefreshServiceImpl uses for other groups. The steps are: position lookup,
 * building the name and description, the group write, the variable-group update, then the channel
 * list. The one difference is the last step, which hands the channels to the DX channel service.
 * That service splits them into two sets of eight rather than numbering them by order.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using System;
using System.Linq;
using System.Text;
using NLog;

namespace PelmeDor.P600.Service.Impl
{
    [AppService(
        Name = "DataLinkDXChannelGroupRefreshService",
        Type = typeof(IDataLinkDXChannelGroupRefreshService)
        )]
    public class DataLinkDXChannelGroupRefreshServiceImpl : IDataLinkDXChannelGroupRefreshService
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public IEventServerClient ServerClient;

        [AppResource("ChannelGroupPositionRefreshHelper")]
        public IChannelGroupPositionRefreshHelper PositionHelper;

        [AppResource("ChannelGroupCALVOMEXRefreshHelper")]
        public IChannelGroupCALVOMEXRefreshHelper CALVOMEXHelper;

        [AppResource("DataLinkDXChannelRefreshService")]
        public IDataLinkDXChannelRefreshService ChannelService;

        /// <summary>
        /// updateJToken is the group record from the proxy's list, read for Id and ModuleTypeName.
        /// updateGroupParam supplies the base Name and Description shared by all groups.
        /// </summary>
        public void UpdateGroup(JToken updateGroupParam, JToken updateJToken)
        {
            log.Debug("修改通道分组...");
            // 从修改通道分组的参数对象中获取父元素标识
            string parentId = updateGroupParam.Value<string>("ParentId");
            // 从修改通道分组的参数对象中获取通道分组名称
            string name = updateGroupParam.Value<string>("Name");
            // 从修改通道分组的参数对象中获取通道分组描述
            string description = updateGroupParam.Value<string>("Description");
            // 从修改通道分组的输入对象中获取通道分组标识
            string groupId = updateJToken.Value<string>("Id");
            // 从修改通道分组的输入对象中获取通道分组模板类型名称
            string moduleTypeName = updateJToken.Value<string>("ModuleTypeName");
            log.Debug("获取通道分组的位置");
            // 获取查询通道分组的位置的参数对象
            JToken getPositionJToken = new JObject();
            // 在查询通道分组的位置的参数对象中插入父模块标识
            getPositionJToken["ParentId"] = parentId;
            // 在查询通道分组的位置的参数对象中插入资源标识
            getPositionJToken["DataId"] = groupId;
            // 调用获取通道分组的位置的助手组件
            var positionJToken = PositionHelper.GetPosition(getPositionJToken);
            // A missing position ends the method before any write, leaving the group, its variable
            // group and its channels unchanged.
            if (positionJToken == null) {
                log.Error("无法获取通道分组的位置");
                log.Debug("修改完成");
                return;
            }
            // 从查询通道分组的位置的结果中获取资源位置标识
            string positionId = positionJToken.Value<string>("Id");
            // 从查询通道分组的位置的结果中获取资源位置名称
            string positionName = positionJToken.Value<string>("Name");
            // The position name is left-padded to two characters, so position "7" becomes "07".
            // Name "Rack" with ModuleTypeName "M1" then gives "Rack_M1_07". A null position name
            // would make PadLeft throw.
            string paddingZeroPositionName = positionName.PadLeft(2, '0');
            StringBuilder nameBuilder = new StringBuilder(name);
            nameBuilder.Append("_");
            nameBuilder.Append(moduleTypeName);
            nameBuilder.Append("_");
            nameBuilder.Append(paddingZeroPositionName);
            var finalName = nameBuilder.ToString();
            StringBuilder descriptionBuilder = new StringBuilder(description);
            descriptionBuilder.Append(" IO(");
            descriptionBuilder.Append(positionName);
            descriptionBuilder.Append(")");
            // The description uses the raw position name, so "Main" and "7" give "Main IO(7)".
            String finalDescription = description + " IO(" + positionName + ")";
            log.Debug("调用数据库通道分组修改通道分组");
            JToken updateGroupJToken = new JObject();
            updateGroupJToken["GroupId"] = groupId;
            updateGroupJToken["Name"] = finalName;
            updateGroupJToken["Description"] = finalDescription;
                // Errors from the group write are only logged, and the steps below run regardless.
                ServerClient.CreateRequest("/Refresh/Channel/UpdateGroup", updateGroupJToken)
                    .Success(_ => {
                        log.Debug("数据库通道分组成功修改通道分组");
                    })
                    .Error((ex) => {
                        log.Error(ex, "数据库通道分组未能成功修改通道分组");
                    })
                    .Request();
            // The variable group is addressed by the group's Id and given the group's final name
            // and description.
            log.Debug("修改通道分组的全局变量分组");
            // 获取修改通道分组的全局变量分组的参数对象
            JToken updateJToken1 = new JObject();
            // 在修改通道分组的全局变量分组的参数对象中插入资源标识
            updateJToken1["DataId"] = groupId;
            // 在修改通道分组的全局变量分组的参数对象中插入全局变量分组名称
            updateJToken1["Name"] = finalName;
            // 在修改通道分组的全局变量分组的参数对象中插入全局变量分组描述
            updateJToken1["Description"] = finalDescription;
            // 调用修改通道分组的全局变量分组的助手组件
            CALVOMEXHelper.UpdateGroup(updateJToken1);
            // With ParentId set to the group's Id, the DX channel service fetches this group's
            // channels and uses the group's final name and description as their base.
            log.Debug("修改通道列表");
            // 获取修改通道列表的参数对象
            JToken updateJToken2 = new JObject();
            // 在修改通道列表的参数对象中插入父元素标识
            updateJToken2["ParentId"] = groupId;
            // 在修改通道列表的参数对象中插入全局变量分组名称
            updateJToken2["Name"] = finalName;
            // 在修改通道列表的参数对象中插入全局变量分组描述
            updateJToken2["Description"] = finalDescription;
            // 调用修改通道列表的服务
            ChannelService.UpdateChannelList(updateJToken2);
            log.Debug("修改完成");
        }
    }
}
