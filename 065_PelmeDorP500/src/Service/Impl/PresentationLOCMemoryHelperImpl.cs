/*
 * Resolves a LOC's address in one storage area through a chain of memory management requests.
 * GetAddress finds the LOC's pointer, then the group keyed by that pointer, then that group's
 * absolute address, and divides the address by 8. Each step is one event-bus call whose result is
 * captured in its Success callback. GetPointerId and GetGroupId return null, and
 * GetAbsoluteAddress returns 0, when no reply sets a value. A break anywhere in the chain makes
 * GetAddress return 0.
 */
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;

namespace PelmeDor.P500.Service.Impl
{
	[AppService(Name = "PresentationLOCMemoryHelper", Type = typeof(IPresentationLOCMemoryHelper))]
	public class PresentationLOCMemoryHelperImpl : IPresentationLOCMemoryHelper
	{
		private static Logger log = LogManager.GetCurrentClassLogger();

		[AppResource]
		public IEventServerClient ServerClient;

		/// <summary>
		/// Expects HubId, LOCId and StorageArea. The same param is passed unchanged to
		/// GetPointerId.
		/// </summary>
		public int GetAddress(JToken param)
		{
			log.Debug("获取通道控制器的内存分组地址...");
			var addr = 0;
			var storageArea = param.Value<string>("StorageArea");
			var mPointerId = GetPointerId(param);
			if (string.IsNullOrEmpty(mPointerId))
			{
				log.Debug("获取完成");
				return addr;
			}

			JToken getGroupIdParam = new JObject();
			// The key here is MPointerId, which is what GetGroupId below reads. This differs from
			// the PointerId key used by the data-link helpers.
			getGroupIdParam["MPointerId"] = mPointerId;
			getGroupIdParam["StorageArea"] = storageArea;
			var mGroupId = GetGroupId(getGroupIdParam);
			if (string.IsNullOrEmpty(mGroupId))
			{
				log.Debug("获取完成");
				return addr;
			}

			var byteAddress = GetAbsoluteAddress(mGroupId);
			// Integer division truncates. For example, an absolute address of 24 gives 3, and 20
			// gives 2.
			addr = byteAddress / 8;
			log.Debug("获取完成");
			return addr;
		}

		public string GetPointerId(JToken param)
		{
			log.Debug("获取通道控制器的内存分组指针ID...");
			var hubId = param.Value<string>("HubId");
			var locId = param.Value<string>("LOCId");
			var storageArea = param.Value<string>("StorageArea");
			log.Debug("调用内存管理模块获取通道控制器的内存分组指针");
			JToken mPointerJToken = null;
			JToken options = new JObject();
			options["ParentId"] = hubId;
			options["StorageArea"] = storageArea;
			options["PointerType"] = "LOC";
			options["DataId"] = locId;
			ServerClient.CreateRequest("/TMMM/GetPointerByDataId", options)
				.Success(mPointerObject =>
				{
					log.Debug("内存管理模块成功获取通道控制器的内存分组指针");
					mPointerJToken = mPointerObject as JToken;
				})
				.Error(ex =>
				{
					log.Error(ex, "内存管理模块未能成功获取通道控制器的内存分组指针");
				})
				.Request();

			if (mPointerJToken == null)
			{
				log.Error("无法获取通道控制器的内存分组指针");
				log.Debug("获取完成");
				return null;
			}

			var pointerId = mPointerJToken.Value<string>("Id");
			log.Debug("获取完成");
			return pointerId;
		}

		public string GetGroupId(JToken param)
		{
			log.Debug("获取获取通道控制器内存块的ID...");
			// The pointer id becomes the group lookup key under the LOC category, the same way the
			// data-link helpers look up a group.
			var pointerId = param.Value<string>("MPointerId");
			var storageArea = param.Value<string>("StorageArea");
			log.Debug("调用内存管理模块获取通道控制器的内存分组");
			JToken mBlockJToken = null;
			JToken options = new JObject();
			options["DataId"] = pointerId;
			options["StorageArea"] = storageArea;
			options["Category"] = "LOC";
			ServerClient.CreateRequest("/TMMM/GetGroupByKey", options)
				.Success(mBlockObject =>
				{
					log.Debug("内存管理模块成功获取通道控制器的内存分组");
					mBlockJToken = mBlockObject as JToken;
				})
				.Error(ex =>
				{
					log.Error(ex, "内存管理模块未能成功获取通道控制器的内存分组");
				})
				.Request();

			if (mBlockJToken == null)
			{
				log.Error("无法获取通道控制器的内存分组");
				log.Debug("获取完成");
				return null;
			}

			var id = mBlockJToken.Value<string>("Id");
			log.Debug("获取完成");
			return id;
		}

		#region 内存管理模块

		public int GetAbsoluteAddress(string param)
		{
			log.Debug("获取通道控制器内存块的绝对地址...");
			// Stays 0 when the request errors or no Success callback runs before Request()
			// returns.
			var addr = 0;
			log.Debug("调用内存管理模块获取通道控制器的地址");
			ServerClient.CreateRequest("/TMMM/Group/GetAbsoluteAddress", param)
				.Success(addrObject =>
				{
					log.Debug("内存管理模块成功获取通道控制器的地址");
					// This unboxing cast succeeds only if the reply is a boxed int. A different
					// boxed numeric type, such as long, throws InvalidCastException inside the
					// callback.
					addr = (int)addrObject;
				})
				.Error(ex =>
				{
					log.Error(ex, "内存管理模块未能成功获取通道控制器的地址");
				})
				.Request();
			log.Debug("获取完成");
			return addr;
		}

		#endregion
	}
}
