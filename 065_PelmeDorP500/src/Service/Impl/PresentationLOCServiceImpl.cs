/*
 * Serves LOC records to the presentation side. GetLOCList and GetLOC fetch raw records from the
 * database endpoints over the event bus. They pass each record through the injected
 * PresentationLOCAService, which adds the input and output addresses. Both methods return null
 * when nothing is available.
 */
using System;
using Newtonsoft.Json.Linq;
using NLog;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;

namespace PelmeDor.P500.Service.Impl
{
	[AppService(Name = "PresentationLOCService", Type = typeof(IPresentationLOCService))]
	public class PresentationLOCServiceImpl : IPresentationLOCService
	{
		private static Logger log = LogManager.GetCurrentClassLogger();

		[AppResource]
		public IEventServerClient ServerClient;

		[AppResource("PresentationLOCAService")] public IPresentationLOCAService LOCService;

		#region 数据库模块

		public JArray GetLOCList(string param)
		{
			log.Debug("获取通道控制器列表...");
			JArray locJArrayResult = null;
			log.Debug("调用数据库模块获取通道控制器列表");
			JArray locJArray = null;
			ServerClient.CreateRequest("/LOC/GetLOCList", param)
				.Success(locListObject =>
				{
					log.Debug("数据库模块成功获取通道控制器列表");
					locJArray = locListObject as JArray;
				})
				.Error(ex =>
				{
					log.Error(ex, "数据库模块未能成功获取通道控制器列表");
				})
				.Request();
			
			// A missing or empty list skips enrichment entirely, and the method ends up returning
			// null.
			if (locJArray != null && locJArray.Count >= 1)
			{
				locJArrayResult = new JArray();
				foreach (var locJToken in locJArray)
				{
					var tempLocToken = LOCService.GetLOC(locJToken);
					// A record whose enrichment returns null is left out, so the result can be
					// shorter than the fetched list.
					if (tempLocToken != null)
					{
						locJArrayResult.Add(tempLocToken);
					}
				}
			}

			log.Debug("获取完成");
			// Returns null instead of an empty array when no enriched record is left.
			return locJArrayResult != null && locJArrayResult.Count > 0 ? locJArrayResult : null;
		}

		public JToken GetLOC(string param)
		{
			log.Debug("获取通道控制器...");
			JToken locJTokenResult = null;
			log.Debug("调用数据库模块获取通道控制器");
			JToken locJToken = null;
			ServerClient.CreateRequest("/LOC/GetLOC", param)
				.Success(locObject =>
				{
					log.Debug("数据库模块成功获取通道控制器");
					locJToken = locObject as JToken;
				})
				.Error(ex =>
				{
					log.Error(ex, "数据库模块未能成功获取通道控制器");
				})
				.Request();
			if (locJToken == null)
			{
				log.Error("无法获取通道控制器");
				log.Debug("获取完成");
				return null;
			}

			// The raw record is returned only after enrichment, so callers always receive the
			// AddrIn and AddrOut fields alongside the stored data.
			locJTokenResult = LOCService.GetLOC(locJToken);
			log.Debug("获取完成");
			return locJTokenResult;
		}

		#endregion
	}
}
