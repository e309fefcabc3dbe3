/*
 * Updates a transport channel in two steps: the database module first gets the caller's whole
 * JSON, then the global variable helper gets only the channel ID and OPC flag. The second step
 * runs whether or not the first succeeded, since a database failure is only logged.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;

namespace PelmeDor.P600.Service.Impl
{
// 数据连接传送类型通道服务实现类
[AppService(Name = "TransportChannelAService", Type = typeof(ITransportChannelAService))]
public class TransportChannelAServiceImpl : ITransportChannelAService
{
	private static Logger log = LogManager.GetCurrentClassLogger();

	#region 成员属性

	/// <summary>
	/// 事件服务器客户端
	/// </summary>
	[AppResource]
	public IEventServerClient ServerClient;

	/// <summary>
	/// 数据连接传送类型通道全局变量管理器辅助类服务
	/// </summary>
	[AppResource("TransportChannelATGVMHelper")]
	public ITransportChannelATGVMHelper CALVOMEXHelper;

	#endregion

	#region 接口实现

	/// <summary>
	/// 修改通道
	/// </summary>
	/// <param name="param">JSON参数</param>
	public void UpdateChannel(JToken param)
	{
		log.Debug("修改通道...");

		// Both values are read before the request, because they are the only fields the global
		// variable update needs.
		string channelId = param.Value<string>("ChannelId");
		bool opc = param.Value<bool>("OPC");

		log.Debug("调用数据库模块修改通道");
		// The caller's token is forwarded unchanged to the database module.
		ServerClient.CreateRequest("/Channel/UpdateChannel", param).Success(_ =>
		{
			log.Debug("数据库模块成功修改通道");
		}).Error(ex =>
		{
			log.Error(ex, "数据库模块未能成功修改通道");
		}).Request();

		log.Debug("调用全局变量管理模块修改通道的全局变量");
		// The variable is found by DataId, which holds the channel ID.
		JToken varParam = new JObject();
		varParam["DataId"] = channelId;
		varParam["OPC"] = opc;
		CALVOMEXHelper.UpdateVariable(varParam);

		log.Debug("修改完成");
	}

	#endregion
}
}
