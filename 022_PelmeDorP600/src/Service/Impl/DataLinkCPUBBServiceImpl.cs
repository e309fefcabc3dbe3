/*
 * Deletes a controller device by id. DeleteDevice fetches the stored device record for that id
 * and, when one comes back, passes it to the BA service's DeleteDevice, which reads the id back
 * from the record's Id field. A failed or empty lookup only logs, and nothing is deleted.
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
	/// 控制器设备的数据库元件实现
	/// </summary>
	[AppService(Name = "DataLinkCPUBBService", Type = typeof(IDataLinkCPUBBService))]
	public class DataLinkCPUBBServiceImpl : IDataLinkCPUBBService
	{
		private static Logger log = LogManager.GetCurrentClassLogger();
		
		/// <summary>
		/// 客户端容器
		/// </summary>
		[AppResource]
		public IEventServerClient ServerClient;
		
		/// <summary>
		/// 控制器设备的数据库元件
		/// </summary>
		[AppResource("DataLinkCPUBAService")]
		public IDataLinkCPUBAService CPUServcie;
		
		/// <summary>
		/// 删除控制器设备
		/// </summary>
		/// <param name="param">设备编号</param>
		public void DeleteDevice(string param)
		{
			log.Debug("删除控制器设备...");
			
			#region 获取需要删除的控制器设备
			{
				// 控制器设备
				log.Debug("调用数据库模块获取需要删除的控制器设备");
				JToken deviceJToken = null;
				
				// 发起请求
				ServerClient.CreateRequest("/CPU/GetDevice", param)
					.Success(deviceObject => {
						log.Debug("数据库模块成功获取需要删除的控制器设备");
						
						// A result that is not a JToken leaves deviceJToken null, and the deletion
						// is skipped.
						deviceJToken = deviceObject as JToken;
					})
					.Error(ex => {
						log.Error(ex, "数据库模块未能成功获取需要删除的控制器设备");
					})
					.Request();
				
				// deviceJToken is set only if the Success callback ran before Request() returned.
				if (deviceJToken == null) {
					log.Error("无法获取需要删除的控制器设备");
				} else {
					// 删除
					CPUServcie.DeleteDevice(deviceJToken);
				}
			}
			#endregion
			
			log.Debug("删除完成");
		}
	}
}
