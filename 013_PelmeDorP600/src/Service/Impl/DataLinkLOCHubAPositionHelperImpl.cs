/*
 * Sends one request to the position resource module to create a single LOC position under a given
 * parent. Apart from ParentId, every attribute is fixed, with name "0" and order number 0. Nothing
 * is returned, and a failure is only logged, so callers cannot tell whether the position was
 * created.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;

namespace PelmeDor.P600.Service.Impl
{
// 数据连接LOC类型集线器位置辅助类服务实现类
[AppService(Name = "DataLinkLOCHubAPositionHelper", Type = typeof(IDataLinkLOCHubAPositionHelper))]
public class DataLinkLOCHubAPositionHelperImpl : IDataLinkLOCHubAPositionHelper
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
	/// 添加位置
	/// </summary>
	/// <param name="param">JSON参数</param>
	public void AddPosition(JToken param)
	{
		log.Debug("添加通道控制器位置...");

		// Only ParentId is read from the input, and any other fields the caller sends are ignored.
		string parentId = param.Value<string>("ParentId");

		log.Debug("调用位置资源管理模块添加通道控制器位置");
		// A new object is built instead of a clone, so nothing from the caller except ParentId
		// reaches the request.
		JToken attrParam = new JObject();
		attrParam["ParentId"] = parentId;
		attrParam["Category"] = "LOC";
		attrParam["Name"] = "0";
		attrParam["OrderNumber"] = 0;
		attrParam["Description"] = "通道控制器位置";
		ServerClient.CreateRequest("/Position/AddResource", attrParam).Success(_ =>
		{
			log.Debug("位置资源管理模块成功添加通道控制器位置");
		}).Error(ex =>
		{
			log.Error(ex, "位置资源管理模块未能成功添加通道控制器位置");
		}).Request();

		log.Debug("添加完成");
	}

	#endregion
}
}
