/*
 * Expands one module reference into one used module record per slot. It reads UsedInSlots, FileId
 * and ModuleItemTarget, and fetches the matching GSD module from the server by file and target. It
 * then fetches the slot list described by UsedInSlots. The module is passed to ModuleService once,
 * and the result is cloned for each slot, with PositionName set to the slot's Name. A blank
 * UsedInSlots, a failed or empty reply, or a null from ModuleService ends the single pass and
 * returns null.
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
	/// DLPNUMC硬件服务实现。
	/// </summary>
	[AppService(Name = "DataLinkProfiNetUsedModuleCHardwareService", Type = typeof(IDataLinkProfiNetUsedModuleCHardwareService))]
	public class DataLinkProfiNetUsedModuleCHardwareServiceImpl : IDataLinkProfiNetUsedModuleCHardwareService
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
		/// DLPNUMB硬件服务。
		/// </summary>
		[AppResource("DataLinkProfiNetUsedModuleBHardwareService")]
		public IDataLinkProfiNetUsedModuleBHardwareService ModuleService;

		/// <summary>
		/// 获取模块列表。
		/// </summary>
		/// <param name="param"></param>
		/// <returns></returns>
		public JArray GetModuleListByReference(JToken param)
		{
			log.Debug("获取项目的GSD模块列表...");
			JArray moduleJArray = null;
			do
			{
				// 获取槽号
				string usedInSlots = param.Value<string>("UsedInSlots");
				// A null or empty UsedInSlots stops the method before any request is made.
				if (string.IsNullOrEmpty(usedInSlots))
				{
					break;
				}

				// 获取文件标识
				string fileId = param.Value<string>("FileId");

				// 获取项目GSD模块标识
				string moduleItemTarget = param.Value<string>("ModuleItemTarget");

				// 调用数据库模块获取项目的GSD模块
				log.Debug("调用数据库模块获取项目的GSD模块");
				JToken moduleJToken = null;
				JToken param2 = new JObject();
				param2["ParentId"] = fileId;
				param2["GSDId"] = moduleItemTarget;
				// The lookup uses ParentId for the file and GSDId for the target. Error only logs,
				// so a failed call leaves moduleJToken null and the check below ends the pass.
				ServerClient.CreateRequest("/Project/GSD/GetModuleByGSDId", param2)
					.Success(delegate (object moduleObject)
					{
						log.Debug("数据库模块成功获取项目的GSD模块");
						moduleJToken = moduleObject as JToken;
					})
					.Error(delegate (Exception ex)
					{
						log.Error(ex, "数据库模块未能成功获取项目的GSD模块");
					})
					.Request();
				if (moduleJToken == null)
				{
					break;
				}

				// 调用配置模块获取GSD槽号列表
				log.Debug("调用配置模块获取GSD槽号列表");
				JArray slotJArray = null;
				// The UsedInSlots string is sent unchanged as the request body. Each item of the
				// reply is read for its Name field below.
				ServerClient.CreateRequest("/Config/Project/GSD/GetSlotList", usedInSlots)
					.Success(delegate (object slotListObject)
					{
						log.Debug("配置模块成功获取GSD槽号列表");
						slotJArray = slotListObject as JArray;
					})
					.Error(delegate (Exception ex)
					{
						log.Error(ex, "配置模块未能成功获取GSD槽号列表");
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
				// ModuleService runs once per reference, not once per slot, so its result is
				// shared as a template.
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
					// For example, three slots named A, B and C give three clones that differ only
					// in PositionName.
					clonedModuleJToken["PositionName"] = slotName;
					moduleJArray.Add(clonedModuleJToken);
				}
			} while (false);

			// 返回结果
			log.Debug("获取完成");
			// An empty or never-built array is returned as null.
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
