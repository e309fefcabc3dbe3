/*
 * Frees the runtime memory of one channel group in one storage area by chaining four injected
 * releasers. A looks up the memory pointer from ParentId, DataId and StorageArea. B finds the
 * runtime storage group for that pointer, D clears that group, and C frees the pointer itself. If
 * no pointer is found, the method ends without further calls. A missing storage group only skips
 * the clear step.
 */
using System;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using NLog;
using Newtonsoft.Json.Linq;

namespace PelmeDor.P600.Service.Impl
{
	[AppService(Name = "DataLinkChannelGroupEMemoryReleaser", Type = typeof(IDataLinkChannelGroupEMemoryReleaser))]
	public class DataLinkChannelGroupEMemoryReleaserImpl : IDataLinkChannelGroupEMemoryReleaser
	{
		/// <summary>
		/// 日志记录工具
		/// </summary>
		private static Logger log = LogManager.GetCurrentClassLogger();

		/// <summary>
		/// 通道分组内存管理分组的释放器
		/// </summary>
		[AppResource("DataLinkChannelGroupAMemoryReleaser")]
		public IDataLinkChannelGroupAMemoryReleaser GroupAMemoryReleaser = null;

		/// <summary>
		/// 通道分组内存管理分组的释放器
		/// </summary>
		[AppResource("DataLinkChannelGroupBMemoryReleaser")]
		public IDataLinkChannelGroupBMemoryReleaser GroupBMemoryReleaser = null;

		/// <summary>
		/// 通道分组内存管理分组的释放器
		/// </summary>
		[AppResource("DataLinkChannelGroupCMemoryReleaser")]
		public IDataLinkChannelGroupCMemoryReleaser GroupCMemoryReleaser = null;

		/// <summary>
		/// 通道分组内存管理分组的释放器
		/// </summary>
		[AppResource("DataLinkChannelGroupDMemoryReleaser")]
		public IDataLinkChannelGroupDMemoryReleaser GroupDMemoryReleaser = null;

		/// <summary>
		/// 释放通道分组的内存
		/// </summary>
		/// <param name="param">释放通道分组的内存的参数</param>
		public void FreeGroup(JToken param)
		{
			log.Debug("释放通道分组的内存分组...");

			//获取数据的参数
			String parentId = param.Value<String>("ParentId");
			String dataId = param.Value<String>("DataId");
			String storageArea = param.Value<String>("StorageArea");

			//创建获取内存指针的参数
			JToken pointerJToken = new JObject();
			// Only the three keys that the pointer lookup needs are copied into a fresh object, so
			// any other keys in param are not forwarded.
			pointerJToken["ParentId"] = parentId;
			pointerJToken["DataId"] = dataId;
			pointerJToken["StorageArea"] = storageArea;

			//获取数据的内存指针
			JToken storagePointerJToken = GroupAMemoryReleaser.GetPointer(pointerJToken);

			// Without a pointer there is nothing to clear or free, so the method jumps straight to
			// the final log.
			if (storagePointerJToken == null)
			{
				goto Done;
			}

			//获取内存指针 ID
			String pointerId = storagePointerJToken.Value<String>("Id");

			//创建运行时存储区域的参数
			JToken storageJToken = new JObject();
			// The pointer's Id, not the group's DataId, keys the storage lookup. The pointer is
			// freed only after its storage group, if any, has been cleared.
			storageJToken["DataId"] = pointerId;
			storageJToken["StorageArea"] = storageArea;

			//获取通道分组的运行时存储区域
			JToken storageGroupJToken = GroupBMemoryReleaser.GetGroup(storageJToken);

			//判断是否存在存储区域分组
			if (storageGroupJToken != null)
			{
				//获取运行时存储分组ID
				String storageGroupId = storageGroupJToken.Value<String>("Id");

				//清空通道分组的存储区域
				GroupDMemoryReleaser.ClearGroup(storageGroupId);
			}

			//释放数据的内存指针
			GroupCMemoryReleaser.FreePointer(pointerId);

			Done: ;

			log.Debug("释放完成");
		}
	}
}
