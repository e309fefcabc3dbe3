/*
 * Creates a list of up to 16 LOC pointer and group pairs through the LOC memory helper. Each pair
 * is created as pointer first, then group, because the group needs the pointer's ID as its DataId.
 * Pointers hang under DataId and groups under ParentId.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;

namespace PelmeDor.P600.Service.Impl
{
// 数据连接LOC类型集线器内存工具辅助类服务实现类
[AppService(Name = "DataLinkLOCHubBMemoryHelper", Type = typeof(IDataLinkLOCHubBMemoryHelper))]
public class DataLinkLOCHubBMemoryHelperImpl : IDataLinkLOCHubBMemoryHelper
{
	private static Logger log = LogManager.GetCurrentClassLogger();

	#region 成员属性

	/// <summary>
	/// 数据连接LOC类型集线器内存服务
	/// </summary>
	[AppResource("DataLinkLOCHubAMemoryHelper")]
	public IDataLinkLOCHubAMemoryHelper MemoryHelper;

	#endregion

	#region 接口实现

	/// <summary>
	/// 添加内存分组列表
	/// </summary>
	/// <remarks>最多添加16个指针及其分组</remarks>
	/// <param name="param">JSON参数</param>
	public void AddGroupList(JToken param)
	{
		log.Debug("添加通道控制器内存分组列表...");

		// 提取参数

		string parentId = param.Value<string>("ParentId");
		string dataId = param.Value<string>("DataId");
		string storageArea = param.Value<string>("StorageArea");

		// orderNumber runs from 0 to 15 and gives each pointer its slot.
		for (int orderNumber = 0; orderNumber < 16; orderNumber++)
		{
			// 添加指针

			JToken pointerParam = new JObject();
			// Pointers and groups have different parents: the pointer belongs to dataId, while its
			// group belongs to parentId.
			pointerParam["ParentId"] = dataId;
			pointerParam["StorageArea"] = storageArea;
			pointerParam["OrderNumber"] = orderNumber;
			string pointerId = MemoryHelper.AddPointer(pointerParam);
			// A failed pointer ends the whole list, so every pointer after it is skipped. For
			// example, a failure at orderNumber 5 leaves only the pairs for slots 0 to 4.
			if (string.IsNullOrEmpty(pointerId))
			{
				// 如果指针添加失败，直接退出
				break;
			}

			// 添加分组

			JToken groupParam = new JObject();
			groupParam["ParentId"] = parentId;
			groupParam["DataId"] = pointerId;
			groupParam["StorageArea"] = storageArea;
			// The group ID returned here is not checked, so a failed group does not stop the loop.
			MemoryHelper.AddGroup(groupParam);
		}

		log.Debug("添加完成");
	}

	#endregion
}
}
