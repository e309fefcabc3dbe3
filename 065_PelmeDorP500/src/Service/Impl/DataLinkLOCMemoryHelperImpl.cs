/*
 * Allocates a memory group for a LOC through three event-bus calls to the memory management
 * endpoints, made in order. First it finds a free LOC pointer under the hub for one storage area,
 * then it binds that pointer to the LOC id, and finally it looks up the group keyed by the pointer
 * and returns the group's id. AllocGroup runs these steps and builds a fresh JObject for each
 * call, so each helper gets only the keys it reads. GetFreePointerId and GetGroupId return null
 * when no usable reply arrives.
 */
using System;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;

namespace PelmeDor.P500.Service.Impl
{
	[AppService(Name = "DataLinkLOCMemoryHelper", Type = typeof(IDataLinkLOCMemoryHelper))]
	public class DataLinkLOCMemoryHelperImpl : IDataLinkLOCMemoryHelper
	{
		private static Logger log = LogManager.GetCurrentClassLogger();

		[AppResource]
		public IEventServerClient ServerClient;

		/// <summary>
		/// Expects HubId, LOCId and StorageArea in param. Returns null when no free pointer is
		/// found; otherwise it returns whatever GetGroupId yields, which can also be null.
		/// </summary>
		public string AllocGroup(JToken param)
		{
			log.Debug("分配通道控制器的内存分组ID...");
			var hubId = param.Value<string>("HubId");
			var locId = param.Value<string>("LOCId");
			var storageArea = param.Value<string>("StorageArea");
			log.Debug("获取可用的通道控制器内存分组指针");
			JToken freePointerParam = new JObject();
			freePointerParam["HubId"] = hubId;
			freePointerParam["StorageArea"] = storageArea;
			var pointerId = GetFreePointerId(freePointerParam);
			if (string.IsNullOrEmpty(pointerId))
			{
				log.Debug("分配完成");
				return null;
			}

			log.Debug("分配通道控制器的内存分组指针");
			JToken allocPointerParam = new JObject();
			allocPointerParam["PointerId"] = pointerId;
			allocPointerParam["DataId"] = locId;
			// The binding result is only logged, so the group lookup below runs whatever the
			// outcome of this call.
			AllocPointer(allocPointerParam);
			log.Debug("获取通道控制器的内存分组ID");
			JToken getGroupIdParam = new JObject();
			getGroupIdParam["PointerId"] = pointerId;
			getGroupIdParam["StorageArea"] = storageArea;
			var groupId = GetGroupId(getGroupIdParam);
			log.Debug("分配完成");
			return groupId;
		}

		public string GetFreePointerId(JToken param)
		{
			log.Debug("获取可用的通道控制器内存块指针ID...");
			var hubId = param.Value<string>("HubId");
			var storageArea = param.Value<string>("StorageArea");
			log.Debug("调用内存管理模块获取可用的通道控制器内存块指针");
			// Only the Success callback sets this, and it is read right after Request() returns.
			// An error reply, or a reply that is not a JToken, leaves it null.
			JToken pointerJToken = null;
			JToken options = new JObject();
			options["ParentId"] = hubId;
			options["StorageArea"] = storageArea;
			// The fixed PointerType limits the search to LOC pointers under the hub passed as
			// ParentId, within the given storage area.
			options["PointerType"] = "LOC";
			ServerClient.CreateRequest("/TMMM/GetFreePointer", options)
				.Success(pointerObject =>
				{
					log.Debug("内存管理模块成功获取可用的通道控制器内存块指针");
					pointerJToken = pointerObject as JToken;
				})
				.Error(ex =>
				{
					log.Error(ex, "内存管理模块未能成功获取可用的通道控制器内存块指针");
				})
				.Request();
			if (pointerJToken == null)
			{
				log.Error("无法获取可用的通道控制器内存块指针");
				log.Debug("获取完成");
				return null;
			}

			var pointerId = pointerJToken.Value<string>("Id");
			log.Debug("获取完成");
			return pointerId;
		}

		public void AllocPointer(JToken param)
		{
			log.Debug("分配通道控制器的内存块指针...");
			log.Debug("调用内存管理模块分配内存块指针");
			ServerClient.CreateRequest("/TMMM/AllocPointer", param)
				.Success(success => { log.Debug("内存管理模块成功分配内存块指针"); })
				.Error(error => { log.Error(error, "内存管理模块未能成功分配内存块指针"); })
				.Request();
			log.Debug("分配完成");
		}

		public string GetGroupId(JToken param)
		{
			log.Debug("获取获取通道控制器内存块的ID...");
			var pointerId = param.Value<string>("PointerId");
			var storageArea = param.Value<string>("StorageArea");
			log.Debug("调用内存管理模块获取通道控制器的内存分组");
			JToken blockJToken = null;
			JToken options = new JObject();
			// The group is keyed by the pointer id, not the LOC id, so this lookup depends on the
			// pointer that AllocGroup found and bound earlier.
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
	}
}
