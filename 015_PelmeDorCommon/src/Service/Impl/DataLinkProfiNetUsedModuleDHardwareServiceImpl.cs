/*
 * Gathers used module records for all module references the server lists for a key. The string
 * parameter is sent unchanged to the reference-list request. Each reference is expanded by the
 * used module C service into per-slot records. Those records are cloned into one flat array in
 * reference order. A reference that yields nothing is skipped, and an empty total is returned as
 * null.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;

namespace PelmeDor.Common.Service.Impl
{
	/// <summary>
	/// DLPNUMD硬件服务实现。
	/// </summary>
	[AppService(Name = "DataLinkProfiNetUsedModuleDHardwareService", Type = typeof(IDataLinkProfiNetUsedModuleDHardwareService))]
	public class DataLinkProfiNetUsedModuleDHardwareServiceImpl : IDataLinkProfiNetUsedModuleDHardwareService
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
		/// DLPNUMC硬件服务。
		/// </summary>
		[AppResource("DataLinkProfiNetUsedModuleCHardwareService")]
		public IDataLinkProfiNetUsedModuleCHardwareService ModuleService;

		/// <summary>
		/// 获取模块列表。
		/// </summary>
		/// <param name="param"></param>
		/// <returns></returns>
		public JArray GetModuleList(string param)
		{
			log.Debug("获取PROFINET已用模块列表...");
			JArray moduleJArray = null;
			do
			{
				// 调用数据库模块获取项目的GSD模块引用列表
				log.Debug("调用数据库模块获取项目的GSD模块引用列表");
				JArray referenceJArray = null;
				// Error only logs, so a failed request leaves referenceJArray null and the check
				// below ends the pass.
				ServerClient.CreateRequest("/Project/GSD/Module/GetReferenceList", param)
					.Success(delegate (object referenceListObject)
					{
						log.Debug("数据库模块成功获取项目的GSD模块引用列表");
						referenceJArray = referenceListObject as JArray;
					})
					.Error(delegate (System.Exception ex)
					{
						log.Error(ex, "数据库模块未能成功获取项目的GSD模块引用列表");
					})
					.Request();
				if (referenceJArray == null)
				{
					break;
				}
				// An empty reference list also returns null without creating the result array.
				if (referenceJArray.Count < 1)
				{
					break;
				}

				// 委托模块服务获取模块列表
				moduleJArray = new JArray();
				foreach (JToken referenceJToken in referenceJArray)
				{
					JArray moduleJArray0 = ModuleService.GetModuleListByReference(referenceJToken);
					// A null or empty list for one reference is skipped, and the loop moves on to
					// the next reference.
					if (moduleJArray0 == null)
					{
						continue;
					}
					if (moduleJArray0.Count < 1)
					{
						continue;
					}
					foreach (JToken moduleJToken in moduleJArray0)
					{
						// Cloning gives the result array its own copies of the per-slot records.
						JToken clonedModuleJToken = moduleJToken.DeepClone();
						moduleJArray.Add(clonedModuleJToken);
					}
				}
			} while (false);

			// 返回结果
			log.Debug("获取完成");
			// If no reference produced a record, the empty array becomes null.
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
