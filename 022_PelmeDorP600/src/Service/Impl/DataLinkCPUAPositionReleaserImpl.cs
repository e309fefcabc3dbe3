/*
 * Deletes all positions of one controller device. It sends the device id, as a bare string, to the
 * position resource manager's DeleteResourceList request. Success and failure are only logged and
 * nothing is returned, so the BA service's DeleteDevice goes on to its next step either way.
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
	/// 控制器设备的位置释放实现
	/// </summary>
	[AppService(Name = "DataLinkCPUAPositionReleaser", Type = typeof(IDataLinkCPUAPositionReleaser))]
	public class DataLinkCPUAPositionReleaserImpl : IDataLinkCPUAPositionReleaser
	{
		private static Logger log = LogManager.GetCurrentClassLogger();
		
		/// <summary>
		/// 客户端容器
		/// </summary>
		[AppResource]
		public IEventServerClient ServerClient;
		
		/// <summary>
		/// 删除位置列表
		/// </summary>
		/// <param name="param">设备编号</param>
		public void DeletePositionList(string param)
		{
			log.Debug("删除控制器设备的位置列表...");
			
			#region 调用位置资源管理删除位置列表
			log.Debug("调用位置资源管理模块删除控制器设备的位置列表");
			
			// 发起请求
			ServerClient.CreateRequest("/Position/DeleteResourceList", param)
				.Success(e => {
					log.Debug("位置资源管理模块成功删除控制器设备的位置列表");
				})
				.Error(ex => {
					log.Error(ex, "位置资源管理模块未能成功删除控制器设备的位置列表");
				})
				.Request();
			#endregion
			
			log.Debug("删除完成");
		}
	}
}
