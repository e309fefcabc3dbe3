/*
 * Releases a LOC's memory group by undoing the allocation steps. It looks up the LOC's pointer
 * through /TMMM/GetPointerByDataId, finds the group keyed by that pointer, clears the group, and
 * then frees the pointer. FreeGroup sets this order; each helper makes one event-bus request,
 * failures are only logged, and the two lookups return null when no usable reply arrives. The
 * group is looked up and cleared while the pointer id is still at hand, and the pointer is freed
 * last.
 */
using System;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;

namespace PelmeDor.P500.Service.Impl
{
	[AppService(Name = "DataLinkLOCMemoryReleaser", Type = typeof(IDataLinkLOCMemoryReleaser))]
	public class DataLinkLOCMemoryReleaserImpl : IDataLinkLOCMemoryReleaser
	{
		private static Logger log = LogManager.GetCurrentClassLogger();

		[AppResource]
		public IEventServerClient ServerClient;

		/// <summary>
		/// Expects HubId, LOCId and StorageArea. The same param goes straight to GetPointerId,
		/// which reads all three keys.
		/// </summary>
		public void FreeGroup(JToken param)
		{
			log.Debug("释放通道控制器的内存分组...");
			var storageArea = param.Value<string>("StorageArea");
			log.Debug("获取通道控制器的内存分组指针ID");
			var pointerId = GetPointerId(param);
			// Without a pointer id there is nothing to look the group up by, so the method returns
			// without clearing or freeing anything.
			if (string.IsNullOrEmpty(pointerId))
			{
				log.Debug("释放完成");
				return;
			}

			log.Debug("获取通道控制器的内存分组ID");
			JToken getGroupIdParam = new JObject();
			getGroupIdParam["PointerId"] = pointerId;
			getGroupIdParam["StorageArea"] = storageArea;
			var groupId = GetGroupId(getGroupIdParam);
			// A missing group skips only the clear step; the pointer below is still freed.
			if (!string.IsNullOrEmpty(groupId))
			{
				ClearGroup(groupId);
			}

			FreePointer(pointerId);
			log.Debug("释放完成");
		}

		public string GetPointerId(JToken param)
		{
			log.Debug("获取通道控制器的内存分组指针ID...");
			var hubId = param.Value<string>("HubId");
			var locId = param.Value<string>("LOCId");
			var storageArea = param.Value<string>("StorageArea");
			log.Debug("调用内存管理模块获取通道控制器的内存分组指针");
			JToken pointerJToken = null;
			JToken options = new JObject();
			options["ParentId"] = hubId;
			options["DataId"] = locId;
			options["StorageArea"] = storageArea;
			// The key combines hub, LOC id, storage area and the fixed LOC pointer type, so each
			// storage area has its own pointer match.
			options["PointerType"] = "LOC";
			ServerClient.CreateRequest("/TMMM/GetPointerByDataId", options)
				.Success(pointerObject =>
				{
					log.Debug("内存管理模块成功获取通道控制器的内存分组指针");
					pointerJToken = pointerObject as JToken;
				})
				.Error(ex =>
				{
					log.Error(ex, "内存管理模块未能成功获取通道控制器的内存分组指针");
				})
				.Request();

			if (pointerJToken == null)
			{
				log.Error("无法获取通道控制器的内存分组指针");
				log.Debug("获取完成");
				return null;
			}

			var pointerId = pointerJToken.Value<string>("Id");
			log.Debug("获取完成");
			return pointerId;
		}

		public void FreePointer(string param)
		{
			log.Debug("释放通道控制器的内存分组指针...");
			log.Debug("调用内存管理模块释放通道控制器的内存分组指针");
			// The payload is the bare pointer id string, not a JObject. The outcome is only
			// logged, and no result is returned to FreeGroup.
			ServerClient.CreateRequest("/TMMM/FreePointer", param)
				.Success(success => { log.Debug("内存管理模块成功释放通道控制器的内存分组指针"); })
				.Error(error => { log.Error(error, "内存管理模块未能成功释放通道控制器的内存分组指针"); })
				.Request();
			log.Debug("释放完成");
		}

		public string GetGroupId(JToken param)
		{
			log.Debug("获取获取通道控制器内存块的ID...");
			var pointerId = param.Value<string>("PointerId");
			var storageArea = param.Value<string>("StorageArea");
			log.Debug("调用内存管理模块获取通道控制器的内存分组");
			JToken blockJToken = null;
			JToken options = new JObject();
			options["DataId"] = pointerId;
			options["StorageArea"] = storageArea;
			options["Category"] = "LOC";
			ServerClient.CreateRequest("/TMMM/GetGroupByKey", options)
				.Success(blockObject =>
				{
					log.Debug("内存管理模块成功获取通道控制器的内存分组");
					blockJToken = blockObject as JToken;
				})
				.Error(ex =>
				{
					log.Error(ex, "内存管理模块未能成功获取通道控制器的内存分组");
				})
				.Request();

			if (blockJToken == null)
			{
				log.Error("无法获取通道控制器的内存分组");
				log.Debug("获取完成");
				return null;
			}

			var id = blockJToken.Value<string>("Id");
			log.Debug("获取完成");
			return id;
		}

		public void ClearGroup(string param)
		{
			log.Debug("清空通道控制器的内存分组...");
			log.Debug("调用数据库模块清空通道控制器的内存分组");
			// The payload is the group id string. A failure is only logged, so FreeGroup still
			// goes on to call FreePointer afterwards.
			ServerClient.CreateRequest("/TMMM/ClearGroup", param)
				.Success(success => { log.Debug("数据库模块成功清空通道控制器的内存分组"); })
				.Error(error => { log.Error(error, "数据库模块未能成功清空通道控制器的内存分组"); })
				.Request();
			log.Debug("清空完成");
		}
	}
}
