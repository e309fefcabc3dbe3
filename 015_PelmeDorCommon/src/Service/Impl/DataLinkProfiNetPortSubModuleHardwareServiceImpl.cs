/*
 * Assembles the full port submodule list for one key from two sources. Virtual port submodules
 * come from VirtualModuleService. Physical ones come from PhysicalModuleService, which itself
 * merges fixed and used port submodules. Both sources get the same string parameter, their entries
 * are deep-cloned into a new array, and an empty total is returned as null.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;

namespace PelmeDor.Common.Service.Impl
{
	/// <summary>
	/// DLPNPSMHardwareService实现。
	/// </summary>
	[AppService(Name = "DataLinkProfiNetPortSubModuleHardwareService", Type = typeof(IDataLinkProfiNetPortSubModuleHardwareService))]
	public class DataLinkProfiNetPortSubModuleHardwareServiceImpl : IDataLinkProfiNetPortSubModuleHardwareService
	{
		/// <summary>
		/// 日志对象。
		/// </summary>
		private static Logger log = LogManager.GetCurrentClassLogger();

		/// <summary>
		/// DLPNVPSMD硬件服务。
		/// </summary>
		[AppResource("DataLinkProfiNetVirtualPortSubModuleDHardwareService")]
		public IDataLinkProfiNetVirtualPortSubModuleDHardwareService VirtualModuleService;

		/// <summary>
		/// DLPNPPSM硬件服务。
		/// </summary>
		[AppResource("DataLinkProfiNetPhysicalPortSubModuleHardwareService")]
		public IDataLinkProfiNetPhysicalPortSubModuleHardwareService PhysicalModuleService;

		/// <summary>
		/// 获取模块列表。
		/// </summary>
		/// <param name="param"></param>
		/// <returns></returns>
		public JArray GetModuleList(string param)
		{
			log.Debug("获取PROFINET端口子模块列表...");
			// This array collects the virtual entries as well as the physical ones. It starts
			// empty, so the null test at the end never fails.
			JArray physicalPortSubModuleJArray = new JArray();

			// 委托DLPNVPSMD模块服务获取虚拟端口子模块
			JArray vitualPortSubModuleJArray = VirtualModuleService.GetModuleList(param);
			// A null or empty virtual list is skipped, so the physical list is still fetched.
			if ((vitualPortSubModuleJArray != null) && (vitualPortSubModuleJArray.Count > 0))
			{
				foreach (JToken virtualPortSubModuleJToken in vitualPortSubModuleJArray)
				{
					JToken physicalPortSubModuleJToken = virtualPortSubModuleJToken.DeepClone();
					physicalPortSubModuleJArray.Add(physicalPortSubModuleJToken);
				}
			}

			// 委托DLPNPPSM模块服务获取物理端口子模块
			JArray phsicalPortSubModuleDJArray = PhysicalModuleService.GetModuleList(param);
			// Physical entries are appended after all virtual ones, giving the order virtual, then
			// fixed, then used.
			if ((phsicalPortSubModuleDJArray != null) && (phsicalPortSubModuleDJArray.Count > 0))
			{
				foreach (JToken physicalPortSubModuleDJToken in phsicalPortSubModuleDJArray)
				{
					JToken physicalPortSubModuleJToken = physicalPortSubModuleDJToken.DeepClone();
					physicalPortSubModuleJArray.Add(physicalPortSubModuleJToken);
				}
			}

			// 返回结果
			log.Debug("获取完成");
			// For example, one virtual and four physical submodules give five entries, while none
			// of either gives null.
			if ((physicalPortSubModuleJArray != null) && (physicalPortSubModuleJArray.Count > 0))
			{
				return physicalPortSubModuleJArray;
			}
			else
			{
				return null;
			}
		}
	}
}
