/*
 * Deletes a memory group's pointer list by sending the bound id, as a bare string, to the memory
 * manager's DeletePointerList request. Success and failure are only logged; an error reported
 * through the Error callback is not rethrown, so callers get no sign of the result.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;

namespace PelmeDor.P600.Service.Impl
{
	/// <summary>
	/// 控制器设备的内存释放器实现
	/// </summary>
	[AppService(Name="DataLinkCPUCCMemoryReleaser",Type=typeof(IDataLinkCPUCCMemoryReleaser))]
	public class DataLinkCPUCCMemoryReleaserImpl : IDataLinkCPUCCMemoryReleaser
	{
		private static Logger log = LogManager.GetCurrentClassLogger();
		
		/// <summary>
		/// 客户端容器
		/// </summary>
		[AppResource]
		public IEventServerClient ServerClient;
		
		/// <summary>
		/// 删除内存分组指针列表
		/// </summary>
		/// <param name="param">绑定编号</param>
		public void DeletePointerList(string param)
		{
			log.Debug("删除控制器设备的内存分组指针列表...");
			
			#region 调用内存管理删除内存分组指针列表
			log.Debug("调用内存管理模块删除控制器设备的内存分组指针列表");
			
			// 发起请求
			ServerClient.CreateRequest("/TMMM/DeletePointerList", param)
				.Success(e => {
					log.Debug("内存管理模块成功删除控制器设备的内存分组指针列表");
				})
				.Error(ex => {
					log.Error(ex, "内存管理模块未能成功删除控制器设备的内存分组指针列表");
				})
				.Request();
			#endregion
			
			log.Debug("删除完成");
		}
	}
}
