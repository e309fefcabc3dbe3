/*
 * Starts and stops a device scan for the Network scan type by sending requests through the
 * injected event server client. Startup sends param's ScanInterface value to
 * /Remoter/DeviceScan/Startup, and Shutdown sends null to /Remoter/DeviceScan/Shutdown. Both only
 * log the outcome.
 */
using System;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.UI.Local;
using Newtonsoft.Json.Linq;
using NLog;

namespace ValriNia.Protocol.TUDP2019
{
	[AppUIAttribute(Name = "TDS", Type = typeof(ITDS))]
	public class TDSImpl : ITDS, IDisposable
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
		#region ITDS 成员

		public void Startup(JToken param)
		{
			log.Debug("调用远程任务模块扫描设备");
			// param must not be null. A missing ScanInterface is sent as null.
			string scanInterface = param.Value<string>("ScanInterface");
			this.ServerClient.CreateRequest("/Remoter/DeviceScan/Startup", scanInterface)
				.Success(delegate(object resultObject)
				{
					log.Debug("远程任务模块成功扫描设备");
				})
				.Error(delegate(Exception ex)
				{
					log.Error(ex, "远程任务模块未能成功扫描设备");
				})
				.Request();
		}

		public void Shutdown(JToken param)
		{
			log.Debug("调用远程任务模块停止扫描设备");
			this.ServerClient.CreateRequest("/Remoter/DeviceScan/Shutdown", null)
				.Success(delegate(object resultObject)
				{
					log.Debug("远程任务模块成功停止扫描设备");
				})
				.Error(delegate(Exception ex)
				{
					log.Error(ex, "远程任务模块未能成功停止扫描设备");
				})
				.Request();
		}
		#endregion
		#endregion

		#region IDisposable 成员

		public void Dispose()
		{
			// After Dispose, ServerClient is null and neither request can be made.
			this.ServerClient = null;
		}

		#endregion

		#region 日志
		private static Logger log = LogManager.GetCurrentClassLogger();
		#endregion
	}
}
