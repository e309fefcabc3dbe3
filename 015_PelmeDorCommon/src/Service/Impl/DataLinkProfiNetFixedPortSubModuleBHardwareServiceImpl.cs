/*
 * Produces a fixed port submodule by chaining two services. FixedModuleService first stamps the
 * fixed-port defaults onto a copy of the input. ModuleService then attaches the variable and
 * argument group lists to a further copy. Both fields are filled by AppResource injection by
 * service name and must be set before GetModule is called.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;

namespace PelmeDor.Common.Service.Impl
{
	/// <summary>
	/// DLPNFPSMB硬件服务。
	/// </summary>
	[AppService(Name = "DataLinkProfiNetFixedPortSubModuleBHardwareService", Type = typeof(IDataLinkProfiNetFixedPortSubModuleBHardwareService))]
	public class DataLinkProfiNetFixedPortSubModuleBHardwareServiceImpl : IDataLinkProfiNetFixedPortSubModuleBHardwareService
	{
		/// <summary>
		/// 日志对象。
		/// </summary>
		private static Logger log = LogManager.GetCurrentClassLogger();

		/// <summary>
		/// PNPSMA硬件服务。
		/// </summary>
		[AppResource("DataLinkProfiNetPortSubModuleAHardwareService")]
		public IDataLinkProfiNetPortSubModuleAHardwareService ModuleService;

		/// <summary>
		/// DLPNFPSMA硬件服务。
		/// </summary>
		[AppResource("DataLinkProfiNetFixedPortSubModuleAHardwareService")]
		public IDataLinkProfiNetFixedPortSubModuleAHardwareService FixedModuleService;

		/// <summary>
		/// 获取模块。
		/// </summary>
		/// <param name="param"></param>
		/// <returns></returns>
		public JToken GetModule(JToken param)
		{
			log.Debug("获取PROFINET固定端口子模块...");
			JToken moduleJToken = null;
			// The single-pass loop lets break jump straight to the shared log and return.
			do
			{
				// 委托模块服务获取DLPNFPSMA模块
				JToken fixedPortSubModuleAJToken = FixedModuleService.GetModule(param);
				// A null here ends the chain with a null result, because the second step takes the
				// first step's copy as its input.
				if (fixedPortSubModuleAJToken == null)
				{
					break;
				}

				// 委托模块服务获取PNPSMB模块
				moduleJToken = ModuleService.GetModule(fixedPortSubModuleAJToken);
			} while (false);

			// 返回结果
			log.Debug("获取完成");
			// The group lookups in the second step use the input's Id, which the first step
			// carries over unchanged.
			return moduleJToken;
		}
	}
}
