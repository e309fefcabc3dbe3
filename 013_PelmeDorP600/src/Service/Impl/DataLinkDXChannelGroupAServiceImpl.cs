/*
 * Creates a DX channel group end to end. It resolves a free position, builds the group's name and
 * description, and stores the group through /Channel/AddGroup to obtain its id. With that id it
 * assigns the position, allocates input and output memory, adds the global-variable group, and
 * finally adds the channel list with the memory block ids. Each step uses values from earlier
 * ones, so the order matters. A failed step ends the method early and leaves the earlier steps'
 * results in place.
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
	[AppService(Name = "DataLinkDXChannelGroupAService", Type = typeof(IDataLinkDXChannelGroupAService))]
	public class DataLinkDXChannelGroupAServiceImpl : IDataLinkDXChannelGroupAService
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
		/// 通道分组位置管理分组帮助器
		/// </summary>
		[AppResource("DataLinkChannelGroupEPositionHelper")]
		public IDataLinkChannelGroupEPositionHelper PositionHelper = null;

		/// <summary>
		/// DX 通道分组内存管理分组帮助器
		/// </summary>
		[AppResource("DataLinkDXChannelGroupAMemoryHelper")]
		public IDataLinkDXChannelGroupAMemoryHelper MemoryHelper = null;

		/// <summary>
		/// 通道分组全局帮助管理分组帮助器
		/// </summary>
		[AppResource("DataLinkChannelGroupATGVMHelper")]
		public IDataLinkChannelGroupATGVMHelper CALVOMEXHelper = null;

		/// <summary>
		/// DX 通道服务实例
		/// </summary>
		[AppResource("DataLinkDXChannelAService")]
		public IDataLinkDXChannelAService ChannelService = null;

		/// <summary>
		/// 添加通道分组
		/// </summary>
		/// <param name="addGroupParam">添加通道分组的参数</param>
		/// <param name="groupJToken">通道分组对象</param>
		/// <returns>新添加的通道分组的ID</returns>
		public string AddGroup(JToken addGroupParam, JToken groupJToken)
		{
            log.Debug("添加DX通道分组...");

            //通道分组ID暂定为空
            String groupId = null;

			//获取添加通道分组的参数
			String parentId = addGroupParam.Value<String>("ParentId");
			String name = addGroupParam.Value<String>("Name");
			String description = addGroupParam.Value<String>("Description");

			//获取通道所属的模块和位置
			String category = groupJToken.Value<String>("Category");
			String moduleType = groupJToken.Value<String>("ModuleType");
			String moduleTypeName = groupJToken.Value<String>("ModuleTypeName");
			String positionId = groupJToken.Value<String>("PositionId");
			String positionName = groupJToken.Value<String>("PositionName");
			Int32 doCount = groupJToken.Value<Int32>("DOCount");
			Int32 diCount = groupJToken.Value<Int32>("DICount");
			Int32 aoCount = groupJToken.Value<Int32>("AOCount");
			Int32 aiCount = groupJToken.Value<Int32>("AICount");
			Int32 orderNumber = groupJToken.Value<Int32>("OrderNumber");

			// Null when ChannelList is absent or is not an array; the channel step at the end is
			// then skipped.
			JArray channelList = groupJToken["ChannelList"] as JArray;

			//如果位置没有指定具体位置，则分配一个空闲位置
			JToken positionParam = new JObject();
			positionParam["ParentId"] = parentId;
			positionParam["PositionId"] = positionId;
			positionParam["PositionName"] = positionName;

			// The helper receives the requested PositionId and PositionName. Its result supplies
			// the id and name that are actually used from here on.
			JToken freePosition = this.PositionHelper.GetFreePosition(positionParam);
			if (freePosition == null)
			{
				//结束方法的执行
				goto Done;
			}

			//获取位置ID
			positionId = freePosition.Value<String>("Id");
			positionName = freePosition.Value<String>("Name");

			//构造通道分组的名称
			StringBuilder groupNameBuilder = new StringBuilder(name);
			groupNameBuilder.Append("_");
			groupNameBuilder.Append(moduleTypeName);
			groupNameBuilder.Append("_");
			// Example: Name "Line1", ModuleTypeName "DX16" and position name "3" give
			// "Line1_DX16_03". PadLeft only pads names shorter than two characters, so "12" stays
			// "12".
			groupNameBuilder.Append(positionName.PadLeft(2, '0'));

			//拼接通道分组的名称
			String groupName = groupNameBuilder.ToString();

			//构造通道分组的描述
			StringBuilder groupDescriptionBuilder = new StringBuilder(description);
			// With Description "Main" and position name "3" this yields "Main IO(3)"; the position
			// name is not padded here.
			groupDescriptionBuilder.Append(" IO(");
			groupDescriptionBuilder.Append(positionName);
			groupDescriptionBuilder.Append(")");

			//拼接通道分组的描述
			string groupDescription = groupDescriptionBuilder.ToString();

			//将通道分组信息，传递到数据库模块
			log.Debug("调用数据库模块添加通道分组");

			//创建添加通道分组的请求参数对象
			JToken newGroupJToken = new JObject();
			newGroupJToken["ParentId"] = parentId;
			newGroupJToken["Name"] = groupName;
			newGroupJToken["Category"] = category;
			newGroupJToken["ModuleType"] = moduleType;
			newGroupJToken["ModuleTypeName"] = moduleTypeName;
			newGroupJToken["DOCount"] = doCount;
			newGroupJToken["DICount"] = diCount;
			newGroupJToken["AOCount"] = aoCount;
			newGroupJToken["AICount"] = aiCount;
			newGroupJToken["OrderNumber"] = orderNumber;
			newGroupJToken["Description"] = groupDescription;

			//创建添加通道分组的请求
			ServerClient.CreateRequest("/Channel/AddGroup", newGroupJToken)
			.Success((groupIdObject) => {
				// The as cast leaves groupId null for a non-string reply, and the check below
				// treats that like a failed request.
				log.Debug("数据库模块成功添加通道分组");

				//获取通道分组ID
				groupId = groupIdObject as String;
			})
			.Error((ex) => { log.Error(ex, "数据库模块未能成功添加通道分组"); })
			.Request();

			//如果通道分组的ID为空，则添加失败
			if (String.IsNullOrEmpty(groupId))
			{
				// Ends with a null result before AllocPosition or any memory allocation is
				// attempted.
				log.Error("无法添加通道分组");

				//结束方法的执行
				goto Done;
			}

			//创建通道位置的请求参数
			log.Debug("分配通道分组的位置");
			JToken allocPosGroupJToken = new JObject();
			// Uses the position id returned by GetFreePosition, not the one read from groupJToken.
			allocPosGroupJToken["PositionId"] = positionId;
			allocPosGroupJToken["DataId"] = groupId;

			//为通道分组分配位置
			PositionHelper.AllocPosition(allocPosGroupJToken);

			//创建通道内存的请求参数
			log.Debug("分配通道分组的内存");
			JToken allocMemGroupJToken = new JObject();
			allocMemGroupJToken["ParentId"] = parentId;
			allocMemGroupJToken["DataId"] = groupId;

			// Returns IMBlockId and QMBlockId, or null if either the input or the output
			// allocation failed. On null the group keeps its record and position, and its id is
			// still returned.
			JToken groupMemoryBlocks = MemoryHelper.AllocGroup(allocMemGroupJToken);
			if (groupMemoryBlocks == null)
			{
				log.Error("无法分配通道分组的内存");

				//结束方法的执行
				goto Done;
			}

			//获取输入内存分组
			String imBlockId = groupMemoryBlocks.Value<String>("IMBlockId");

			//获取输出内存分组
			String qmBlockId = groupMemoryBlocks.Value<String>("QMBlockId");

			//创建通道全局变量分组请求参数
			log.Debug("添加通道分组的全局变量分组");
			// The global-variable group reuses the channel group's id as DataId, along with its
			// name and description.
			JToken addGVGroupParam = new JObject();
			addGVGroupParam["DataId"] = groupId;
			addGVGroupParam["Name"] = groupName;
			addGVGroupParam["Description"] = groupDescription;

			//添加通道分组的全局变量分组
			CALVOMEXHelper.AddGroup(addGVGroupParam);

			//检查是否存在通道列表
			if (channelList == null || channelList.Count < 1)
			{
				// 结束方法的执行
				goto Done;
			}

			//创建添加通道的请求参数对象
			log.Debug("添加通道列表");
			JToken addChannelParam = new JObject();
			// The new group id is both ParentId and GGroupId of the channels, and the two memory
			// block ids are passed through to the channel service.
			addChannelParam["ParentId"] = groupId;
			addChannelParam["Name"] = groupName;
			addChannelParam["Description"] = groupDescription;
			addChannelParam["GGroupId"] = groupId;
			addChannelParam["GGroupName"] = groupName;
			addChannelParam["ModuleType"] = moduleType;
			addChannelParam["IMBlockId"] = imBlockId;
			addChannelParam["QMBlockId"] = qmBlockId;

			//添加DX通道列表
			ChannelService.AddChannelList(addChannelParam, channelList);

			//结束方法的执行
			Done: ;

			log.Debug("添加完成");

			// Null only when no free position was found or the insert failed. Later failures, such
			// as memory allocation, still return the new id.
			return groupId;
		}
	}
}
