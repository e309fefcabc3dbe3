/*
 * Applies a list of channel updates by passing each element in turn to the transport channel
 * service. A null or empty list is a no-op apart from the log lines.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;

namespace PelmeDor.P600.Service.Impl
{
// 数据连接传送类型通道工具服务实现类
[AppService(Name = "TransportChannelBService", Type = typeof(ITransportChannelBService))]
public class TransportChannelBServiceImpl : ITransportChannelBService
{
	private static Logger log = LogManager.GetCurrentClassLogger();

	#region 成员属性

	/// <summary>
	/// 数据连接传送类型通道服务
	/// </summary>
	[AppResource("TransportChannelAService")]
	public ITransportChannelAService ChannelService;

	#endregion

	#region 接口实现

	/// <summary>
	/// 修改通道列表
	/// </summary>
	/// <param name="param">JSON参数</param>
	public void UpdateChannelList(JArray param)
	{
		log.Debug("修改通道列表...");

		// Without this check, a null array would fail in foreach.
		if (param != null && param.Count >= 1)
		{
			foreach (JToken item in param)
			{
				// Each element is passed as is, so it must hold the ChannelId and OPC fields that
				// UpdateChannel reads.
				ChannelService.UpdateChannel(item);
			}
		}

		log.Debug("修改完成");
	}

	#endregion
}
}
