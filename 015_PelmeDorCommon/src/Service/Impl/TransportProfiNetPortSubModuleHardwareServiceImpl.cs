/*
 * Loads one GSD port submodule from the server by the given string and turns it into a used port
 * record. It writes the same defaults as the used-port A service, including IsFixed false. Unlike
 * the services that take a JToken, this one fetches the source object itself rather than receiving
 * it, and it attaches no variable or argument groups. A failed or empty request is logged and
 * yields null.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;

namespace PelmeDor.Common.Service.Impl
{
	/// <summary>
	/// TPNPSMHardwareService实现。
	/// </summary>
	[AppService(Name = "TransportProfiNetPortSubModuleHardwareService", Type = typeof(ITransportProfiNetPortSubModuleHardwareService))]
	public class TransportProfiNetPortSubModuleHardwareServiceImpl : ITransportProfiNetPortSubModuleHardwareService
	{
		/// <summary>
		/// 日志对象。
		/// </summary>
		private static Logger log = LogManager.GetCurrentClassLogger();

		/// <summary>
		/// 事件服务端客户端。
		/// </summary>
		[AppResource]
		public IEventServerClient ServerClient;

		/// <summary>
		/// 获取模块。
		/// </summary>
		/// <param name="param"></param>
		/// <returns></returns>
		public JToken GetModule(string param)
		{
			log.Debug("获取PROFINET端口子模块...");
			JToken moduleJToken = null;
			do
			{
				// 调用数据库模块获取项目的GSD端口子模块
				log.Debug("调用数据库模块获取项目的GSD端口子模块");
				JToken moduleJToken0 = null;
				// The string parameter is the request body. Error only logs, so on failure
				// moduleJToken0 stays null and the check below logs again and ends the pass.
				ServerClient.CreateRequest("/Project/GSD/Port/Sub/GetModule", param)
					.Success(delegate (object moduleObject)
					{
						log.Debug("数据库模块成功获取项目的GSD端口子模块");
						moduleJToken0 = moduleObject as JToken;
					})
					.Error(delegate (System.Exception ex)
					{
						log.Error(ex, "数据库模块未能成功获取项目的GSD端口子模块");
					})
					.Request();
				if (moduleJToken0 == null)
				{
					log.Error("无法获取项目的GSD端口子模块");
					break;
				}

				// 获取父模块标识
				string parentId = moduleJToken0.Value<string>("Id");

				// 组装模块
				moduleJToken = moduleJToken0.DeepClone();
				// TGSDId keeps the fetched record's Id. Working on a clone leaves the server's
				// reply token as it was received.
				moduleJToken["TGSDId"] = parentId;
				moduleJToken["MAUType"] = null;
				moduleJToken["TransmissionRate"] = "Automatic";
				moduleJToken["Monitor"] = false;
				moduleJToken["EnableAutonegotiation"] = true;
				moduleJToken["IsVirtual"] = false;
				// IsFixed false matches the used-port defaults rather than the fixed-port ones.
				moduleJToken["IsFixed"] = false;
			} while (false);

			// 返回结果
			log.Debug("获取完成");
			return moduleJToken;
		}
	}
}
