/*
 * Deletes a LOC. It first loads the full record from /LOC/GetLOC using the given string, then
 * hands that record to the injected DataLinkLOCCService.DeleteLOC. The delete is skipped when the
 * lookup yields no JToken.
 */
using System;
using Newtonsoft.Json.Linq;
using NLog;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;

namespace PelmeDor.P500.Service.Impl
{
	[AppService(Name = "TransportLOCService", Type = typeof(ITransportLOCService))]
	public class TransportLOCServiceImpl : ITransportLOCService
	{
		private static Logger log = LogManager.GetCurrentClassLogger();

		[AppResource]
		public IEventServerClient ServerClient;

		[AppResource("DataLinkLOCCService")] public IDataLinkLOCCService LOCCService;

		#region 数据库模块

		public void DeleteLOC(string param)
		{
			log.Debug("删除通道控制器...");
			log.Debug("调用数据库模块获取需要删除的通道控制器");
			// DeleteLOC takes the loaded record rather than the raw parameter, so the lookup must
			// produce a JToken before anything is deleted.
			JToken locJToken = null;
			ServerClient.CreateRequest("/LOC/GetLOC", param)
				.Success(locObject =>
				{
					log.Debug("数据库模块成功获取需要删除的通道控制器");
					locJToken = locObject as JToken;
				})
				.Error(ex =>
				{
					log.Error(ex, "数据库模块未能成功获取需要删除的通道控制器");
				})
				.Request();
			if (locJToken == null)
			{
				log.Error("无法获取需要删除的通道控制器");
				log.Debug("删除完成");
				return;
			}

			LOCCService.DeleteLOC(locJToken);
			log.Debug("删除完成");
		}

		#endregion
	}
}
