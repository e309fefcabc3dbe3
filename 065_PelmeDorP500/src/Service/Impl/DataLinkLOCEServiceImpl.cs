/*
 * Adds a LOC using its name. It first fetches the LOC's hardware record from /Hardware/LOC/GetLOC
 * over the event bus, then passes that record and the caller's parameters to the injected
 * LOCAService.AddLOC, and returns the id that call produces.
 */
using System;
using Newtonsoft.Json.Linq;
using NLog;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;

namespace PelmeDor.P500.Service.Impl
{
	[AppService(Name = "DataLinkLOCEService", Type = typeof(IDataLinkLOCEService))]
	public class DataLinkLOCEServiceImpl : IDataLinkLOCEService
	{
		private static Logger log = LogManager.GetCurrentClassLogger();

		[AppResource]
		public IEventServerClient ServerClient;

		[AppResource("DataLinkLOCAService")] public IDataLinkLOCAService LOCAService;

		public string AddLOCByName(JToken addLOCParam, string locName)
		{
			log.Debug("添加通道控制器...");
			log.Debug("调用硬件配置模块获取通道控制器");
			// Only the Success callback sets this, and it is read right after Request() returns.
			// An error reply, or a reply that is not a JToken, leaves it null, and then AddLOC is
			// never called.
			JToken locJToken = null;
			ServerClient.CreateRequest("/Hardware/LOC/GetLOC", locName)
				.Success(locObject =>
				{
					log.Debug("硬件配置模块成功获取通道控制器");
					locJToken = locObject as JToken;
				})
				.Error(ex =>
				{
					log.Error(ex, "硬件配置模块未能成功获取通道控制器");
				})
				.Request();
			if (locJToken == null)
			{
				log.Error("无法获取需要添加的通道控制器");
				log.Debug("添加完成");
				return null;
			}

			var locId = LOCAService.AddLOC(addLOCParam, locJToken);
			log.Debug("添加完成");
			return locId;
		}
	}
}
