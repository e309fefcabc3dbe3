/*
 * Deletes one memory group by sending its id, as a bare string, to the memory manager's
 * DeleteGroup request. The outcome is only logged and nothing is returned, so the caller cannot
 * tell whether the group was removed.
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
	[AppService(Name="DataLinkCPUCBMemoryReleaser",Type=typeof(IDataLinkCPUCBMemoryReleaser))]
	public class DataLinkCPUCBMemoryReleaserImpl : IDataLinkCPUCBMemoryReleaser
	{
		private static Logger log = LogManager.GetCurrentClassLogger();
		
		/// <summary>
		/// 客户端容器
		/// </summary>
		[AppResource]
		public IEventServerClient ServerClient;

		/// <summary>
		/// 删除内存分组
		/// </summary>
		/// <param name="param">分组内存编号</param>
		public void DeleteGroup(string param)
		{
			log.Debug("删除控制器设备的内存分组...");
			
			#region 调用内存管理删除内存分组
			log.Debug("调用内存管理模块删除控制器设备的内存分组");
			
			// 发起请求
			ServerClient.CreateRequest("/TMMM/DeleteGroup", param)
				.Success(e => {
					log.Debug("内存管理模块成功删除控制器设备的内存分组");
				})
				.Error(ex => {
					log.Error(ex, "内存管理模块未能成功删除控制器设备的内存分组");
				})
				.Request();
			#endregion
			
			log.Debug("删除完成");
		}
	}
}
