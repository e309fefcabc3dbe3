/*
 * Pre-creates LOC memory groups under a hub. Predistribution runs five rounds. Each round adds a
 * LOC pointer with OrderNumber 0 to 4, then appends a group under the given block, keyed by the
 * new pointer's id. AddPointer returns the id from the /TMMM/AddPointer reply, and AddGroup posts
 * to /TMMM/AppendGroup with the same fixed Size and MinSize every time. Failures in either call
 * are logged and the loop moves on to the next round.
 */
using System;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;

namespace PelmeDor.P500.Service.Impl
{
	[AppService(Name = "LOCMemoryPredistributionService", Type = typeof(ILOCMemoryPredistributionService))]
	public class LOCMemoryPredistributionServiceImpl : ILOCMemoryPredistributionService
	{
		private static Logger log = LogManager.GetCurrentClassLogger();

		[AppResource]
		public IEventServerClient ServerClient;

		/// <summary>
		/// Expects HubId, BlockId and StorageArea. Pointers are created under the hub, while groups
		/// are created under the block.
		/// </summary>
		public void Predistribution(JToken param)
		{
			log.Debug("预分配通道控制器的内存分组...");
			var hubId = param.Value<string>("HubId");
			var blockId = param.Value<string>("BlockId");
			var storageArea = param.Value<string>("StorageArea");
			for (var i = 0; i < 5; i++)
			{
				log.Debug("添加通道控制器的内存分组指针");
				JToken addPointerParam = new JObject();
				addPointerParam["ParentId"] = hubId;
				addPointerParam["StorageArea"] = storageArea;
				addPointerParam["OrderNumber"] = i;
				var pointerId = AddPointer(addPointerParam);
				// A failed pointer skips only that round's group. For example, if round 2 fails,
				// rounds 0, 1, 3 and 4 still go on to add their groups.
				if (string.IsNullOrEmpty(pointerId))
				{
					log.Error("无法添加通道控制器的内存分组指针");
					continue;
				}

				log.Debug("添加通道控制器的内存分组");
				JToken addGroupParam = new JObject();
				addGroupParam["ParentId"] = blockId;
				addGroupParam["DataId"] = pointerId;
				addGroupParam["StorageArea"] = storageArea;
				AddGroup(addGroupParam);
			}

			log.Debug("预分配完成");
		}

		public string AddPointer(JToken param)
		{
			log.Debug("添加通道控制器的内存分组指针...");
			var parentId = param.Value<string>("ParentId");
			var storageArea = param.Value<string>("StorageArea");
			var orderNumber = param.Value<int>("OrderNumber");
			log.Debug("调用内存管理模块添加通道控制器的内存分组指针");
			string pointerId = null;
			JToken options = new JObject();
			options["ParentId"] = parentId;
			options["StorageArea"] = storageArea;
			options["PointerType"] = "LOC";
			options["OrderNumber"] = orderNumber;
			options["Description"] = "通道控制器内存分组指针";
			ServerClient.CreateRequest("/TMMM/AddPointer", options)
				.Success(pointerIdObject =>
				{
					log.Debug("内存管理模块成功添加通道控制器的内存分组指针");
					// The reply must be the id itself as a string. Any other type leaves null,
					// which Predistribution treats as a failed round.
					pointerId = pointerIdObject as string;
				})
				.Error(ex =>
				{
					log.Error(ex, "内存管理模块未能成功添加通道控制器的内存分组指针");
				})
				.Request();
			log.Debug("添加完成");
			return pointerId;
		}

		public void AddGroup(JToken param)
		{
			log.Debug("添加通道控制器的内存分组...");
			var parentId = param.Value<string>("ParentId");
			var dataId = param.Value<string>("DataId");
			var storageArea = param.Value<string>("StorageArea");
			log.Debug("调用内存管理模块添加通道控制器的内存分组");
			JToken options = new JObject();
			options["DataId"] = dataId;
			options["ParentId"] = parentId;
			options["StorageArea"] = storageArea;
			options["Category"] = "LOC";
			// Size and MinSize are the same constants for every group this service appends.
			options["Size"] = 192;
			options["MinSize"] = 8;
			options["Description"] = "通道控制器内存分组";
			ServerClient.CreateRequest("/TMMM/AppendGroup", options)
				.Success(success => { log.Debug("内存管理模块成功添加通道控制器的内存分组"); })
				.Error(error => { log.Error(error, "内存管理模块未能成功添加通道控制器的内存分组"); })
				.Request();
			log.Debug("添加完成");
		}
	}
}
