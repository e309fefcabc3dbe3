/*
 * Merges fixed port submodules and used port submodules for the same key into one array. The fixed
 * list from FixedModuleService comes first, then the list from UsedModuleService, with each item
 * deep-cloned. Both services receive the same string parameter. Either may return null without
 * stopping the other. The result is null when neither contributes anything.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;

namespace PelmeDor.Common.Service.Impl
{
	/// <summary>
	/// DLPNPPSMHardwareService实现。
	/// </summary>
	[AppService(Name = "DataLinkProfiNetPhysicalPortSubModuleHardwareService", Type = typeof(IDataLinkProfiNetPhysicalPortSubModuleHardwareService))]
	public class DataLinkProfiNetPhysicalPortSubModuleHardwareServiceImpl : IDataLinkProfiNetPhysicalPortSubModuleHardwareService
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
		/// DLPNFPSMD硬件服务。
		/// </summary>
		[AppResource("DataLinkProfiNetFixedPortSubModuleDHardwareService")]
		public IDataLinkProfiNetFixedPortSubModuleDHardwareService FixedModuleService;

		/// <summary>
		/// DLPNUPSMD硬件服务。
		/// </summary>
		[AppResource("DataLinkProfiNetUsedPortSubModuleDHardwareService")]
		public IDataLinkProfiNetUsedPortSubModuleDHardwareService UsedModuleService;

		/// <summary>
		/// 获取模块列表。
		/// </summary>
		/// <param name="param"></param>
		/// <returns></returns>
		public JArray GetModuleList(string param)
		{
			log.Debug("获取PROFINET物理端口子模块列表...");
			// The array starts empty, not null, so the null test at the end always passes and only
			// the count decides the result.
			JArray physicalPortSubModuleCJArray = new JArray();

			// 委托DLPNFPSMD模块服务获取端口子模块
			JArray fixedPortSubModuleCJArray = FixedModuleService.GetModuleList(param);
			// Null and empty lists are skipped alike, so a missing fixed list still lets the used
			// list through.
			if ((fixedPortSubModuleCJArray != null) && (fixedPortSubModuleCJArray.Count > 0))
			{
				foreach (JToken fixedPortSubModuleCJToken in fixedPortSubModuleCJArray)
				{
					JToken physicalPortSubModuleCJToken = fixedPortSubModuleCJToken.DeepClone();
					physicalPortSubModuleCJArray.Add(physicalPortSubModuleCJToken);
				}
			}

			// 委托DLPNUPSMD模块服务获取端口子模块
			JArray usedPortSubModuleCJArray = UsedModuleService.GetModuleList(param);
			// Used entries are appended after all fixed ones, so the fixed submodules always come
			// first in the result.
			if ((usedPortSubModuleCJArray != null) && (usedPortSubModuleCJArray.Count > 0))
			{
				foreach (JToken usedPortSubModuleCJToken in usedPortSubModuleCJArray)
				{
					JToken physicalPortSubModuleCJToken = usedPortSubModuleCJToken.DeepClone();
					physicalPortSubModuleCJArray.Add(physicalPortSubModuleCJToken);
				}
			}

			// 返回结果
			log.Debug("获取完成");
			// For example, two fixed and three used submodules give five entries, while none of
			// either gives null.
			if ((physicalPortSubModuleCJArray != null) && (physicalPortSubModuleCJArray.Count > 0))
			{
				return physicalPortSubModuleCJArray;
			}
			else
			{
				return null;
			}
		}
	}
}
