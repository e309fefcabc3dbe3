/*
 * Enriches a submodule record with its variable groups and argument groups. GetModule deep-copies
 * the input and uses the input's Id as the parent key for both group lookups. Each list is
 * attached only when it is non-empty. The fixed-port and used-port B services in this set pass
 * their defaulted copies through here.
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
	/// DLPNPSMA硬件服务。
	/// </summary>
	[AppService(Name = "DataLinkProfiNetPortSubModuleAHardwareService", Type = typeof(IDataLinkProfiNetPortSubModuleAHardwareService))]
	public class DataLinkProfiNetPortSubModuleAHardwareServiceImpl : IDataLinkProfiNetPortSubModuleAHardwareService
	{
		/// <summary>
		/// 日志对象。
		/// </summary>
		private static Logger log = LogManager.GetCurrentClassLogger();

		/// <summary>
		/// PNVGHardwareService。
		/// </summary>
		[AppResource("ProfiNetVariableGroupHardwareService")]
		public IProfiNetVariableGroupHardwareService VariableGroupService;

		/// <summary>
		/// PNAGHardwareService。
		/// </summary>
		[AppResource("ProfiNetArgumentGroupHardwareService")]
		public IProfiNetArgumentGroupHardwareService ArgumentGroupService;

		/// <summary>
		/// 获取模块。
		/// </summary>
		/// <param name="param"></param>
		/// <returns></returns>
		public JToken GetModule(JToken param)
		{
			log.Debug("获取PROFINET子模块...");
			JToken moduleJToken = param.DeepClone();
			// Both lookups use the same Id, read from the input rather than from the copy.
			string parentId = param.Value<string>("Id");

			// 获取变量组列表
			JArray variableGroupJArray = VariableGroupService.GetGroupList(parentId);
			// A null or empty list leaves the key unset instead of writing null or an empty array,
			// so consumers must treat a missing VariableGroupList as no groups.
			if ((variableGroupJArray != null) && (variableGroupJArray.Count > 0))
			{
				moduleJToken["VariableGroupList"] = variableGroupJArray;
			}

			// 获取参数组列表
			JArray argumentGroupJArray = ArgumentGroupService.GetGroupList(parentId);
			// ArgumentGroupList follows the same rule: it is absent when there are no groups.
			if ((argumentGroupJArray != null) && (argumentGroupJArray.Count > 0))
			{
				moduleJToken["ArgumentGroupList"] = argumentGroupJArray;
			}

			// 返回结果
			log.Debug("获取完成");
			return moduleJToken;
		}
	}
}
