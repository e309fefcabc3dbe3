/*
 * Forwards a global variable update to the OPC update endpoint of the global variable manager
 * unchanged. A failure is only logged and nothing is returned, so callers cannot detect it.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;

namespace PelmeDor.P600.Service.Impl
{
// 数据连接传送类型通道全局变量管理器辅助类服务实现类
[AppService(Name = "TransportChannelATGVMHelper", Type = typeof(ITransportChannelATGVMHelper))]
public class TransportChannelATGVMHelperImpl : ITransportChannelATGVMHelper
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
	/// 修改全局变量
	/// </summary>
	/// <param name="param">JSON参数</param>
	public void UpdateVariable(JToken param)
	{
		log.Debug("修改通道的全局变量...");

		log.Debug("调用全局变量管理模块修改通道的全局变量");
		// The caller supplies the payload, which TransportChannelAServiceImpl sends as DataId and
		// OPC.
		ServerClient.CreateRequest("/CALVOMEX/UpdateOPC", param).Success(_ =>
		{
			log.Debug("全局变量管理模块成功修改通道的全局变量");
		}).Error(ex =>
		{
			log.Error(ex, "全局变量管理模块未能成功修改通道的全局变量");
		}).Request();

		log.Debug("修改完成");
	}

	#endregion
}
}
