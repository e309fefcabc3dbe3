/*
 * Moves an existing channel group to a new position and renames it to match. It reads the group
 * from /Channel/GetGroup and looks up both its current position and the target position. It then
 * frees the old position, allocates the new one, and rebuilds the name and description from the
 * parent hub. The new name and description are pushed to the group record, its global-variable
 * group and its channel list. Nothing changes when the group or either position is missing, or
 * when the target equals the current position. If no hub is found, the group keeps its new
 * position but is not renamed.
 */
using System;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using NLog;
using Newtonsoft.Json.Linq;
using System.Text;

namespace PelmeDor.P600.Service.Impl
{
	[AppService(Name = "TransportDXChannelGroupAService", Type = typeof(ITransportDXChannelGroupAService))]
	public class TransportDXChannelGroupAServiceImpl : ITransportDXChannelGroupAService
	{
		/// <summary>
		/// 日志记录工具
		/// </summary>
		private static Logger log = LogManager.GetCurrentClassLogger();

		/// <summary>
		/// 事件服务
		/// </summary>
		[AppResource]
		public IEventServerClient ServerClient = null;

		/// <summary>
		/// 通道 Hub 帮助器
		/// </summary>
		[AppResource("DataLinkChannelGroupHubAHelper")]
		public IDataLinkChannelGroupHubAHelper HubHelper = null;

		/// <summary>
		/// 通道分组位置管理分组帮助器
		/// </summary>
		[AppResource("TransportChannelGroupAPositionHelper")]
		public ITransportChannelGroupAPositionHelper GroupAPositionHelper = null;

		/// <summary>
		/// 通道分组位置管理分组帮助器
		/// </summary>
		[AppResource("TransportChannelGroupBPositionHelper")]
		public ITransportChannelGroupBPositionHelper GroupBPositionHelper = null;

		/// <summary>
		/// 通道分组位置管理分组帮助器
		/// </summary>
		[AppResource("TransportChannelGroupCPositionHelper")]
		public ITransportChannelGroupCPositionHelper GroupCPositionHelper = null;

		/// <summary>
		/// 通道分组位置管理分组帮助器
		/// </summary>
		[AppResource("TransportChannelGroupDPositionHelper")]
		public ITransportChannelGroupDPositionHelper GroupDPositionHelper = null;

		/// <summary>
		/// 通道分组全局帮助管理分组帮助器
		/// </summary>
		[AppResource("TransportChannelGroupATGVMHelper")]
		public ITransportChannelGroupATGVMHelper CALVOMEXHelper = null;

		/// <summary>
		/// 刷新 DX 通道服务实例
		/// </summary>
		[AppResource("DataLinkDXChannelRefreshService")]
		public IDataLinkDXChannelRefreshService ChannelService = null;

		/// <summary>
		/// 修改通道分组
		/// </summary>
		/// <param name="param">修改通道分组的参数</param>
		public void UpdateGroup(JToken param)
		{
            log.Debug("修改通道分组...");

            #region 从分组中获取位置，再释放分组到Hub中

            //获取修改通道分组的参数
            String groupId = param.Value<String>("GroupId");
			String positionName = param.Value<String>("PositionName");
			String positionId = param.Value<String>("PositionId");

			//获取将要修改的通道分组的信息
			log.Debug("调用数据库通道分组获取需要修改的通道分组");

			// Filled by the Success callback; it stays null when the request fails or the reply is
			// not a JToken, which ends the method.
			JToken groupJToken = null;

			ServerClient.CreateRequest("/Channel/GetGroup", groupId)
			.Success((moduleObject) => {
				log.Debug("数据库通道分组成功获取需要修改的通道分组");

				//获取需要修改的通道分组
				groupJToken = moduleObject as JToken;
			})
			.Error((ex) => { log.Error(ex, "数据库通道分组未能成功获取需要修改的通道分组"); })
			.Request();

			if (groupJToken == null)
			{
				log.Error("无法获取需要修改的通道分组");
				goto Done;
			}

			//获取父级ID
			String parentId = groupJToken.Value<String>("ParentId");

			//创建获取通道分组的旧的位置的请求参数
			log.Debug("获取通道分组的旧的位置");
			// The old position is looked up by ParentId and the group's id from the stored record,
			// not taken from param.
			JToken oldGroupPositionParam = new JObject();
			oldGroupPositionParam["ParentId"] = parentId;
			oldGroupPositionParam["DataId"] = groupId;

			//获取通道分组的旧的位置
			JToken oldPositionJToken = GroupAPositionHelper.GetPositionByDataId(oldGroupPositionParam);

			if (oldPositionJToken == null)
			{
				log.Error("无法获取通道分组的旧的位置");
				goto Done;
			}

			//获取原始分组所占位置
			String oldPositionId = oldPositionJToken.Value<String>("Id");

			//判断新的位置，与原始位置是否一致
			if (oldPositionId == positionId)
			{
				//结束方法的执行
				goto Done;
			}

			//获取将要使用的分组所占位置
			log.Debug("获取通道分组的将要使用的位置");
			// Reached only when the target PositionId differs from the current one. The target is
			// fetched before anything is freed, so a missing target leaves the old position
			// untouched.
			JToken nextPositionJToken = GroupBPositionHelper.GetPosition(positionId);

			if (nextPositionJToken == null)
			{
				log.Error("无法获取通道分组的将要使用的位置");
				goto Done;
			}

			//释放通道分组的旧的位置
			log.Debug("释放通道分组的旧的位置");

			//释放通道分组的位置
			GroupCPositionHelper.FreePosition(oldPositionId);

			//如果通道的位置名称存在，则按指定的名称修改
			if (String.IsNullOrEmpty(positionName))
			{
				// An empty or missing PositionName in param is replaced by the target position's
				// own name, which then drives the new name and description.
				positionName = nextPositionJToken.Value<String>("Name");
			}

			//创建分组位置的请求参数
			log.Debug("分配通道分组的位置");
			// The position is allocated only after the old one is freed, using the target id from
			// param and the group's id.
			JToken allocPosGroupJToken = new JObject();
			allocPosGroupJToken["PositionId"] = positionId;
			allocPosGroupJToken["DataId"] = groupId;

			//为通道分组分配位置
			GroupDPositionHelper.AllocPosition(allocPosGroupJToken);

			//获取通道上级 Hub 信息
			JToken hubJToken = HubHelper.GetHubByParentId(parentId);

			// The position has already moved at this point, so a missing hub ends the method
			// without renaming anything.
			if (hubJToken == null)
			{
				goto Done;
			}

			//获取上级名称
			String hubName = hubJToken.Value<String>("Name");

			//获取通道的描述
			String hubDescription = hubJToken.Value<String>("Description");

			//获取模块类型名称
			String moduleTypeName = groupJToken.Value<String>("ModuleTypeName");

			//构造通道组的名称
			StringBuilder groupNameBuilder = new StringBuilder(hubName);
			groupNameBuilder.Append("_");
			groupNameBuilder.Append(moduleTypeName);
			groupNameBuilder.Append("_");
			// Example: hub "HubA", module type name "DX16" and position "5" give "HubA_DX16_05".
			// Unlike at creation, the prefix is the hub's name rather than a caller-supplied name.
			groupNameBuilder.Append(positionName.PadLeft(2, '0'));
			
			//拼接通道的名称
			String groupName = groupNameBuilder.ToString();

			//构造通道组的描述
			StringBuilder groupDescriptionBuilder = new StringBuilder(hubDescription);
			// With hub description "Main" and position "5" this yields "Main IO(5)".
			groupDescriptionBuilder.Append(" IO(");
			groupDescriptionBuilder.Append(positionName);
			groupDescriptionBuilder.Append(")");

			//拼接通道的描述
			string groupDescription = groupDescriptionBuilder.ToString();

			//创建通道的请求参数
			log.Debug("调用数据库通道分组修改通道分组");
			JToken updateJToken = new JObject();
			// Only the id, name and description are sent. The outcome is only logged, and the
			// following steps run whether or not the update succeeded.
			updateJToken["GroupId"] = groupId;
			updateJToken["Name"] = groupName;
			updateJToken["Description"] = groupDescription;

			//向服务器发送请求
			ServerClient.CreateRequest("/Channel/UpdateGroup", updateJToken)
			.Success((_) => {
				log.Debug("数据库通道分组成功修改通道分组");
			})
			.Error((ex) => { log.Error(ex, "数据库通道分组未能成功修改通道分组"); })
			.Request();

			//创建通道分组的请求参数
			log.Debug("修改通道分组的全局变量分组");
			JToken updateTGVMJToken = new JObject();
			// The global-variable group is addressed by the channel group's id as DataId.
			updateTGVMJToken["DataId"] = groupId;
			updateTGVMJToken["Name"] = groupName;
			updateTGVMJToken["Description"] = groupDescription;

			//修改模块的全局变量分组
			CALVOMEXHelper.UpdateGroup(updateTGVMJToken);

			//创建修改通道列表的请求参数
			log.Debug("修改通道列表");
			JToken updateListJToken = new JObject();
			// ParentId is the group id, so the refresh targets the channels whose parent is this
			// group.
			updateListJToken["ParentId"] = groupId;
			updateListJToken["Name"] = groupName;
			updateListJToken["Description"] = groupDescription;

			//刷新 DX 通道列表
			ChannelService.UpdateChannelList(updateListJToken);

			#endregion

			//结束方法的执行
			Done: ;

			log.Debug("修改完成");
		}
	}
}
