/*
 * Starts time synchronization for the Network scan type by sending param's ScanInterface value to
 * /Remoter/NTP/Startup through the injected event server client. Success and failure are only
 * logged.
 */
using System;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.UI.Local;
using Newtonsoft.Json.Linq;
using NLog;

namespace ValriNia.Protocol.TUDP2019
{
	[AppUIAttribute(Name = "TNTP", Type = typeof(ITNTP))]
	public class TNTPImpl : ITNTP, IDisposable
	{
		#region 资源
		[AppResourceAttribute]
		public IEventServerClient
			ServerClient;
		#endregion

		#region 全体属性
		public string ScanType
		{
			get
			{
				return "Network";
			}
		}

		public string ScanProtocol
		{
			get
			{
				return "TUDP2019";
			}
		}
		#endregion

		#region 发包系统
		#region ITNTP 成员

		public void Startup(JToken param)
		{
			// param must not be null. A missing ScanInterface is sent as null.
			string scanInterface = param.Value<string>("ScanInterface");

			log.Debug("调用远程任务模块同步时间");

			this.ServerClient.CreateRequest("/Remoter/NTP/Startup", scanInterface)
				.Success(delegate(object resultObject)
				{
					log.Debug("远程任务模块成功同步时间");
				})
				.Error(delegate(Exception ex)
				{
					log.Error(ex, "远程任务模块未能成功同步时间");
				})
				.Request();
		}
		#endregion
		#endregion

		#region IDisposable 成员

		public void Dispose()
		{
			// Dispose only clears the injected reference, after which Startup can no longer send.
			this.ServerClient = null;
		}

		#endregion

		#region 日志
		private static Logger log = LogManager.GetCurrentClassLogger();
		#endregion
	}
}
