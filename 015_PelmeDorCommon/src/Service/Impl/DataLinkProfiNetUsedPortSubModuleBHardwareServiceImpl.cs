/*
 * Produces a used port submodule in two steps. UsedModuleService stamps the used-port defaults
 * onto a copy of the input. ModuleService then attaches the variable and argument group lists to a
 * further copy. Both fields are filled by AppResource injection by service name.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;

namespace PelmeDor.Common.Service.Impl
{
	/// <summary>
	/// DLPNUPSMB硬件服务。
	/// </summary>
	[AppService(Name = "DataLinkProfiNetUsedPortSubModuleBHardwareService", Type = typeof(IDataLinkProfiNetUsedPortSubModuleBHardwareService))]
	public class DataLinkProfiNetUsedPortSubModuleBHardwareServiceImpl : IDataLinkProfiNetUsedPortSubModuleBHardwareService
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
		/// DLPNUPSMA硬件服务。
		/// </summary>
		[AppResource("DataLinkProfiNetUsedPortSubModuleAHardwareService")]
		public IDataLinkProfiNetUsedPortSubModuleAHardwareService UsedModuleService;

		/// <summary>
		/// 获取模块。
		/// </summary>
		/// <param name="param"></param>
		/// <returns></returns>
		public JToken GetModule(JToken param)
		{
			log.Debug("获取PROFINET已用端口子模块...");
			JToken moduleJToken = null;
			// The single-pass loop lets break skip the second call and go straight to the shared
			// log and return.
			do
			{
				// 委托模块服务获取DLPNUPSMA模块
				JToken usedPortSubModuleAJToken = UsedModuleService.GetModule(param);
				// A null from the first step means no second call is made, and the method returns
				// null.
				if (usedPortSubModuleAJToken == null)
				{
					break;
				}

				// 委托模块服务获取PNPSMB模块
				moduleJToken = ModuleService.GetModule(usedPortSubModuleAJToken);
			} while (false);

			// 返回结果
			log.Debug("获取完成");
			// The group lookups in the second step use the input's Id, which the first step
			// carries over unchanged.
			return moduleJToken;
		}
	}
}
