/*
 * Builds a fixed port submodule record from a parent JSON object by deep-copying it and writing
 * fixed defaults onto the copy, so the caller's token is left unchanged.
 */
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;

namespace PelmeDor.Common.Service.Impl
{
	/// <summary>
	/// DLPNFPSMA硬件服务。
	/// </summary>
	[AppService(Name = "DataLinkProfiNetFixedPortSubModuleAHardwareService", Type = typeof(IDataLinkProfiNetFixedPortSubModuleAHardwareService))]
	public class DataLinkProfiNetFixedPortSubModuleAHardwareServiceImpl : IDataLinkProfiNetFixedPortSubModuleAHardwareService
	{
		/// <summary>
		/// 日志对象。
		/// </summary>
		private static Logger log = LogManager.GetCurrentClassLogger();

		/// <summary>
		/// 获取模块。
		/// </summary>
		/// <param name="param"></param>
		/// <returns></returns>
		public JToken GetModule(JToken param)
		{
			log.Debug("获取PROFINET固定端口子模块...");
			// 获取父模块标识
			string parentId = param.Value<string>("Id");

			// 组装模块
			JToken moduleJToken = param.DeepClone();
			// TGSDId takes the input's Id, so the copy stays linked to the record it was built
			// from.
			moduleJToken["TGSDId"] = parentId;
			moduleJToken["MAUType"] = null;
			moduleJToken["TransmissionRate"] = "Automatic";
			moduleJToken["Monitor"] = false;
			moduleJToken["EnableAutonegotiation"] = true;
			moduleJToken["IsVirtual"] = false;
			// IsFixed true is the only value that differs from the used-port A service, which
			// writes the same fields with false.
			moduleJToken["IsFixed"] = true;

			// 返回结果
			log.Debug("获取完成");
			return moduleJToken;
		}
	}
}
