/*
 * Deletes a DX channel group by undoing its creation. In order, it deletes the group's channel
 * list through the channel service, frees its position, frees its input and output memory, deletes
 * its global-variable group, and finally deletes the group record through /Channel/DeleteGroup.
 * Every step runs whatever the earlier ones did, because none of them returns a result. The record
 * is removed last, after each resource keyed by its id has been released.
 */
using System;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using NLog;
using Newtonsoft.Json.Linq;

namespace PelmeDor.P600.Service.Impl
{
	[AppService(Name = "DataLinkDXChannelGroupBService", Type = typeof(IDataLinkDXChannelGroupBService))]
	public class DataLinkDXChannelGroupBServiceImpl : IDataLinkDXChannelGroupBService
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
		/// 通道分组位置管理释放器
		/// </summary>
		[AppResource("DataLinkChannelGroupCPositionReleaser")]
		public IDataLinkChannelGroupCPositionReleaser PositionReleaser = null;

		/// <summary>
		/// DX 通道分组内存管理释放器
		/// </summary>
		[AppResource("DataLinkDXChannelGroupAMemoryReleaser")]
		public IDataLinkDXChannelGroupAMemoryReleaser MemoryReleaser = null;

		/// <summary>
		/// 通道分组全局帮助管理释放器
		/// </summary>
		[AppResource("DataLinkChannelGroupATGVMReleaser")]
		public IDataLinkChannelGroupATGVMReleaser CALVOMEXReleaser = null;

		/// <summary>
		/// DX 通道服务实例
		/// </summary>
		[AppResource("DataLinkChannelBService")]
		public IDataLinkChannelBService ChannelService = null;

		/// <summary>
		/// 删除通道分组
		/// </summary>
		/// <param name="param">删除通道分组的参数</param>
		public void DeleteGroup(JToken param)
		{
            log.Debug("删除通道分组...");

			//获取删除通道分组的参数
			String groupId = param.Value<String>("Id");
			// Only Id and ParentId are read from param; Id is the key for every release call
			// below.
			String parentId = param.Value<String>("ParentId");

			//删除通道列表（业务数据服务）
			ChannelService.DeleteChannelList(groupId);

			//创建回收通道位置的请求参数
			log.Debug("释放通道分组的位置");
			JToken freePosGroupJToken = new JObject();
			freePosGroupJToken["ParentId"] = parentId;
			freePosGroupJToken["DataId"] = groupId;

			//释放通道分组的位置
			PositionReleaser.FreePosition(freePosGroupJToken);

			//创建回收内存的请求参数
			log.Debug("释放通道控制器的内存");
			JToken freeMemGroupJToken = new JObject();
			freeMemGroupJToken["ParentId"] = parentId;
			freeMemGroupJToken["DataId"] = groupId;

			//释放通道分组的内存
			MemoryReleaser.FreeGroup(freeMemGroupJToken);

			//删除通道分组的全局变量分组
			log.Debug("删除通道分组的全局变量分组");
			// The raw group id string is sent unchanged as the data id of the global-variable
			// group to delete.
			CALVOMEXReleaser.DeleteGroup(groupId);

			//调用数据库模块完成通道删除
			log.Debug("调用数据库模块删除通道分组");

			//创建删除请求
			ServerClient.CreateRequest("/Channel/DeleteGroup", groupId)
			.Success((_) => {
				log.Debug("数据库模块成功删除通道分组");
			})
			.Error((ex) => { log.Error(ex, "数据库模块未能成功删除通道分组"); })
			.Request();

			log.Debug("删除完成");
		}
	}
}
