/*
 * Collects fixed port submodules for every submodule reference the server lists for a given key.
 * The string parameter is sent unchanged as the reference-list request body. Each returned
 * reference is handed to the submodule C service, which expands it into one record per sub-slot.
 * All records are cloned into one flat array in reference order. A reference that yields nothing
 * is skipped rather than ending the loop.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;

namespace PelmeDor.Common.Service.Impl
{
	/// <summary>
	/// DLPNFPSMD硬件服务实现。
	/// </summary>
	[AppService(Name = "DataLinkProfiNetFixedPortSubModuleDHardwareService", Type = typeof(IDataLinkProfiNetFixedPortSubModuleDHardwareService))]
	public class DataLinkProfiNetFixedPortSubModuleDHardwareServiceImpl : IDataLinkProfiNetFixedPortSubModuleDHardwareService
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
		/// DLPNFPSMC硬件服务。
		/// </summary>
		[AppResource("DataLinkProfiNetFixedPortSubModuleCHardwareService")]
		public IDataLinkProfiNetFixedPortSubModuleCHardwareService ModuleService;

		/// <summary>
		/// 获取模块列表。
		/// </summary>
		/// <param name="param"></param>
		/// <returns></returns>
		public JArray GetModuleList(string param)
		{
			log.Debug("获取PROFINET固定端口子模块列表...");
			JArray moduleJArray = null;
			do
			{
				// 调用数据库模块获取项目的GSD子模块引用列表
				log.Debug("调用数据库模块获取项目的GSD子模块引用列表");
				JArray referenceJArray = null;
				// Error only logs, so a failed request leaves referenceJArray null and the method
				// returns null.
				ServerClient.CreateRequest("/Project/GSD/Sub/Module/GetReferenceList", param)
					.Success(delegate (object referenceListObject)
					{
						log.Debug("数据库模块成功获取项目的GSD子模块引用列表");
						referenceJArray = referenceListObject as JArray;
					})
					.Error(delegate (System.Exception ex)
					{
						log.Error(ex, "数据库模块未能成功获取项目的GSD子模块引用列表");
					})
					.Request();
				if (referenceJArray == null)
				{
					break;
				}
				if (referenceJArray.Count < 1)
				{
					break;
				}

				// 委托模块服务获取模块列表
				moduleJArray = new JArray();
				foreach (JToken referenceJToken in referenceJArray)
				{
					JArray childrenJArray = ModuleService.GetModuleListByReference(referenceJToken);
					// A null or empty child list skips only that reference, and the remaining
					// references are still processed.
					if (childrenJArray == null)
					{
						continue;
					}
					if (childrenJArray.Count < 1)
					{
						continue;
					}
					foreach (JToken moduleJToken in childrenJArray)
					{
						// Each record is cloned before it is added, so the returned array holds
						// its own copies.
						JToken clonedModuleJToken = moduleJToken.DeepClone();
						moduleJArray.Add(clonedModuleJToken);
					}
				}
			} while (false);

			// 返回结果
			log.Debug("获取完成");
			// If every reference yields nothing, the empty array becomes null.
			if ((moduleJArray != null) && (moduleJArray.Count > 0))
			{
				return moduleJArray;
			}
			else
			{
				return null;
			}
		}
	}
}
