/*
 * Builds the hub memory layout in three dependent steps. It creates a hub pointer, then a hub
 * group keyed by that pointer, then the list of LOC pointer and group pairs placed under the new
 * hub group. Each step runs only if the one before returned a non-empty ID, and a failure is
 * visible only in the helpers' logs, since nothing is returned.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;

namespace PelmeDor.P600.Service.Impl
{
// 数据连接LOC类型集线器内存方法辅助类服务实现类
[AppService(Name = "DataLinkLOCHubDMemoryHelper", Type = typeof(IDataLinkLOCHubDMemoryHelper))]
public class DataLinkLOCHubDMemoryHelperImpl : IDataLinkLOCHubDMemoryHelper
{
	private static Logger log = LogManager.GetCurrentClassLogger();

	#region 成员属性

	/// <summary>
	/// 数据连接LOC类型集线器内存工具服务
	/// </summary>
	[AppResource("DataLinkLOCHubBMemoryHelper")]
	public IDataLinkLOCHubBMemoryHelper HubBMemoryHelper;

	/// <summary>
	/// 数据连接LOC类型集线器指针内存服务
	/// </summary>
	[AppResource("DataLinkLOCHubCMemoryHelper")]
	public IDataLinkLOCHubCMemoryHelper HubCMemoryHelper;

	#endregion

	#region 接口实现

	/// <summary>
	/// 添加内存分组
	/// </summary>
	/// <param name="param">JSON参数</param>
	public void AddGroup(JToken param)
	{
		log.Debug("添加通道控制器集线器内存分组...");

		// 提取参数

		string parentId = param.Value<string>("ParentId");
		string dataId = param.Value<string>("DataId");
		string storageArea = param.Value<string>("StorageArea");

		// 添加集线器内存分组指针

		JToken pointerParam = new JObject();
		// The hub pointer is created under dataId, and the hub pointer helper copies this ParentId
		// into DataId too.
		pointerParam["ParentId"] = dataId;
		pointerParam["StorageArea"] = storageArea;
		string pointerId = HubCMemoryHelper.AddPointer(pointerParam);
		// If the hub pointer fails, neither the hub group nor any LOC pairs are created.
		if (!string.IsNullOrEmpty(pointerId))
		{
			// 添加内存分组

			JToken groupParam = new JObject();
			groupParam["ParentId"] = parentId;
			// The hub group's DataId is the new pointer ID, which ties the group to the pointer
			// just created.
			groupParam["DataId"] = pointerId;
			groupParam["StorageArea"] = storageArea;
			string blockId = HubCMemoryHelper.AddGroup(groupParam);
			if (!string.IsNullOrEmpty(blockId))
			{
				// 调用集线器内存工具服务，添加集线器内存分组列表

				JToken listParam = new JObject();
				// The new hub block becomes the parent of the LOC groups, while dataId stays the
				// parent of their pointers. So the up to 16 pairs hang under this hub group.
				listParam["ParentId"] = blockId;
				listParam["DataId"] = dataId;
				listParam["StorageArea"] = storageArea;
				HubBMemoryHelper.AddGroupList(listParam);
			}
		}

		log.Debug("添加完成");
	}

	#endregion
}
}
