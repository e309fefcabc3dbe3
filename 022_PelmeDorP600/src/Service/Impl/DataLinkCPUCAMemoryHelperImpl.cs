/*
 * Builds a controller device's memory group list by passing the caller's parameter unchanged to
 * the AB helper's AddGroup. That helper creates an input group and an output group for the given
 * DataId. The AA service calls this with DataId set to the device id.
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
	[AppService(Name = "DataLinkCPUCAMemoryHelper", Type = typeof(IDataLinkCPUCAMemoryHelper))]
	public class DataLinkCPUCAMemoryHelperImpl : IDataLinkCPUCAMemoryHelper
	{
		private static Logger log = LogManager.GetCurrentClassLogger();
		
		/// <summary>
		/// 控制器设备的内存数据库模块
		/// </summary>
		[AppResource("DataLinkCPUABMemoryHelper")]
		public IDataLinkCPUABMemoryHelper CPUABMemoryHelper;
		
		/// <summary>
		/// 添加控制器设备的内存列表
		/// </summary>
		/// <param name="param">参数</param>
		public void AddGroupList(JToken param)
		{
			log.Debug("添加控制器设备的内存分组列表...");
			
			// 添加内存分组
			CPUABMemoryHelper.AddGroup(param);
			
			log.Debug("添加完成");
		}
	}
}
