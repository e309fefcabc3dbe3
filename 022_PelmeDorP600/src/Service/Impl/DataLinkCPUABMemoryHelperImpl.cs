/*
 * Splits one device's memory setup into two groups. AddGroup takes DataId and asks the AA memory
 * helper for an input group with storage area I, then an output group with storage area Q. The AA
 * helper creates each group and mirrors it to the hub.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using PelmeDor.Common.Service;
using Newtonsoft.Json.Linq;
using NLog;

namespace PelmeDor.P600.Service.Impl
{
	/// <summary>
	/// 控制器设备的内存助手实现
	/// </summary>
	[AppService(Name = "DataLinkCPUABMemoryHelper", Type = typeof(IDataLinkCPUABMemoryHelper))]
	public class DataLinkCPUABMemoryHelperImpl : IDataLinkCPUABMemoryHelper
	{
		private static Logger log = LogManager.GetCurrentClassLogger();
		
		/// <summary>
		/// 控制器设备的内存数据库模块
		/// </summary>
		[AppResource("DataLinkCPUAAMemoryHelper")]
		public IDataLinkCPUAAMemoryHelper MemoryHelper;
		
		/// <summary>
		/// 添加控制器设备的内存分组
		/// </summary>
		/// <param name="param">参数</param>
		public void AddGroup(JToken param)
		{
			log.Debug("添加控制器设备内存分组...");
			
			// 保存参数
			string dataId = param.Value<string>("DataId");
			
			#region 添加输入内存
			// 构建参数
			JToken inputParam = new JObject();
			inputParam["DataId"] = dataId;
			inputParam["StorageArea"] = "I";
			
			// 添加内存分组
			MemoryHelper.AddGroup(inputParam);
			#endregion
			
			#region 添加输出内存
			// 构建参数
			JToken outputParam = new JObject();
			outputParam["DataId"] = dataId;
			outputParam["StorageArea"] = "Q";
			
			// 添加内存分组
			MemoryHelper.AddGroup(outputParam);
			#endregion
			
			log.Debug("添加完成");
		}
	}
}
