/*
 * Expands one submodule reference into one fixed port submodule per sub-slot. It reads
 * FixedInSubSlots, FileId and SubModuleItemTarget from the reference and asks the server for the
 * GSD port submodule matching that file and target. It then asks for the slot list described by
 * FixedInSubSlots. The submodule is built once through ModuleService and cloned for each slot,
 * with that slot's Name as PositionName. A missing input, a failed request or an empty reply ends
 * the single pass and yields null.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Security.Cryptography;

namespace PelmeDor.Common.Service.Impl
{
	/// <summary>
	/// DLPNFPSMC硬件服务实现。
	/// </summary>
	[AppService(Name = "DataLinkProfiNetFixedPortSubModuleCHardwareService", Type = typeof(IDataLinkProfiNetFixedPortSubModuleCHardwareService))]
	public class DataLinkProfiNetFixedPortSubModuleCHardwareServiceImpl : IDataLinkProfiNetFixedPortSubModuleCHardwareService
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
		/// DLPNFPSMA硬件服务。
		/// </summary>
		[AppResource("DataLinkProfiNetFixedPortSubModuleAHardwareService")]
		public IDataLinkProfiNetFixedPortSubModuleAHardwareService ModuleService;

		/// <summary>
		/// 获取模块列表。
		/// </summary>
		/// <param name="param"></param>
		/// <returns></returns>
		public JArray GetModuleListByReference(JToken param)
		{
			log.Debug("获取项目的GSD固定端口子模块列表...");
			JArray moduleJArray = null;
			do
			{
				// 获取槽号
				string usedInSlots = param.Value<string>("FixedInSubSlots");
				// With no FixedInSubSlots value, no request is made and the method returns null.
				if (string.IsNullOrEmpty(usedInSlots))
				{
					break;
				}

				// 获取文件标识
				string fileId = param.Value<string>("FileId");

				// 获取项目GSD端口子模块标识
				string moduleItemTarget = param.Value<string>("SubModuleItemTarget");

				// 调用数据库模块获取项目的GSD端口子模块
				log.Debug("调用数据库模块获取项目的GSD端口子模块");
				JToken moduleJToken = null;
				JToken param2 = new JObject();
				param2["ParentId"] = fileId;
				param2["GSDId"] = moduleItemTarget;
				// The lookup is keyed by ParentId (the file) and GSDId (the target). The Error
				// callback only logs, so on failure moduleJToken stays null and the check below
				// ends the pass.
				ServerClient.CreateRequest("/Project/GSD/Port/Sub/GetModuleByGSDId", param2)
					.Success(delegate (object moduleObject)
					{
						log.Debug("数据库模块成功获取项目的GSD端口子模块");
						moduleJToken = moduleObject as JToken;
					})
					.Error(delegate (Exception ex)
					{
						log.Error(ex, "数据库模块未能成功获取项目的GSD端口子模块");
					})
					.Request();
				if (moduleJToken == null)
				{
					break;
				}

				// 调用配置模块获取GSD子槽号列表
				log.Debug("调用配置模块获取GSD子槽号列表");
				JArray slotJArray = null;
				// The raw FixedInSubSlots string is sent as the request body. Each reply item is
				// read for its Name field below.
				ServerClient.CreateRequest("/Config/Project/GSD/GetSlotList", usedInSlots)
					.Success(delegate (object slotListObject)
					{
						log.Debug("配置模块成功获取GSD子槽号列表");
						slotJArray = slotListObject as JArray;
					})
					.Error(delegate (Exception ex)
					{
						log.Error(ex, "配置模块未能成功获取GSD子槽号列表");
					})
					.Request();
				if (slotJArray == null)
				{
					break;
				}
				if (slotJArray.Count < 1)
				{
					break;
				}

				// 创建模块
				JToken moduleJToken2 = ModuleService.GetModule(moduleJToken);
				// The submodule is built once and then cloned per slot, so every slot gets its own
				// independent copy instead of one shared token.
				if (moduleJToken2 == null)
				{
					break;
				}

				// 复制模块
				moduleJArray = new JArray();
				foreach (JToken slotJToken in slotJArray)
				{
					string slotName = slotJToken.Value<string>("Name");
					JToken clonedModuleJToken = moduleJToken2.DeepClone();
					// For example, slots named A and B yield two otherwise identical records whose
					// PositionName is A and B.
					clonedModuleJToken["PositionName"] = slotName;
					moduleJArray.Add(clonedModuleJToken);
				}
			} while (false);

			// 返回结果
			log.Debug("获取完成");
			// An empty result is turned into null, so callers see null both for no data and for
			// failure.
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
