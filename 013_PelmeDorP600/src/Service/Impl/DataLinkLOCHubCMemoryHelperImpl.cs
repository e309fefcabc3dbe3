/*
 * Wraps two memory management module requests at hub level: one creates a LOCHub memory group, the
 * other a LOCHub pointer. Each returns the new ID, or null after logging an error. Apart from its
 * values, AddGroup matches the LOC version. AddPointer, however, derives DataId from the caller's
 * ParentId and fixes the order number, so a caller cannot choose the slot.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;

namespace PelmeDor.P600.Service.Impl
{
// 数据连接LOC类型集线器指针内存辅助类服务实现类
[AppService(Name = "DataLinkLOCHubCMemoryHelper", Type = typeof(IDataLinkLOCHubCMemoryHelper))]
public class DataLinkLOCHubCMemoryHelperImpl : IDataLinkLOCHubCMemoryHelper
{
	private static Logger log = LogManager.GetCurrentClassLogger();

	#region 成员属性

	/// <summary>
	/// 事件服务器客户端
	/// </summary>
	[AppResource]
	public IEventServerClient ServerClient;

	#endregion

	#region 接口实现

	/// <summary>
	/// 添加内存分组
	/// </summary>
	/// <param name="param">JSON参数</param>
	/// <returns>返回内存分组ID，添加失败则返回null</returns>
	public string AddGroup(JToken param)
	{
		log.Debug("添加通道控制器集线器的内存分组...");

		string blockId = null;

		log.Debug("调用内存管理模块添加通道控制器集线器的内存分组");
		// The clone keeps the caller's ParentId, DataId and StorageArea. Category, sizes and
		// description are always overwritten.
		JToken attrParam = param.DeepClone();
		attrParam["Category"] = "LOCHub";
		attrParam["Size"] = 8192;
		attrParam["MinSize"] = 8192;
		attrParam["Description"] = "通道控制器集线器内存分组";
		ServerClient.CreateRequest("/TMMM/AppendGroup", attrParam).Success(blockIdObject =>
		{
			log.Debug("内存管理模块成功添加通道控制器集线器的内存分组");
			// The ID is set only if the Success callback has run by the time Request() returns and
			// its result is a string. Otherwise the method returns null.
			blockId = blockIdObject as string;
		}).Error(ex =>
		{
			log.Error(ex, "内存管理模块未能成功添加通道控制器集线器的内存分组");
		}).Request();

		if (string.IsNullOrEmpty(blockId))
		{
			log.Error("无法添加通道控制器集线器的内存分组");
		}

		log.Debug("添加完成");

		return blockId;
	}

	/// <summary>
	/// 添加指针
	/// </summary>
	/// <param name="param">JSON参数</param>
	/// <returns>返回指针ID，添加失败则返回null</returns>
	public string AddPointer(JToken param)
	{
		log.Debug("添加通道控制器集线器的内存分组指针...");

		string pointerId = null;

		log.Debug("调用内存管理模块添加通道控制器集线器的内存分组指针");

		// ParentId is copied into DataId as well, so the request carries the same ID under both
		// keys.
		string parentId = param.Value<string>("ParentId");

		JToken attrParam = param.DeepClone();
		attrParam["DataId"] = parentId;
		attrParam["PointerType"] = "LOCHub";
		// OrderNumber is forced to 0 whatever the caller sent, unlike the LOC AddPointer, which
		// passes the caller's order number through.
		attrParam["OrderNumber"] = 0;
		attrParam["Description"] = "通道控制器集线器内存分组指针";
		ServerClient.CreateRequest("/TMMM/AddPointer", attrParam).Success(pointerIdObject =>
		{
			log.Debug("内存管理模块成功添加通道控制器集线器的内存分组指针");
			pointerId = pointerIdObject as string;
		}).Error(ex =>
		{
			log.Error(ex, "内存管理模块未能成功添加通道控制器集线器的内存分组指针");
		}).Request();

		if (string.IsNullOrEmpty(pointerId))
		{
			log.Error("无法添加通道控制器集线器的内存分组指针");
		}

		log.Debug("添加完成");

		return pointerId;
	}

	#endregion
}
}
