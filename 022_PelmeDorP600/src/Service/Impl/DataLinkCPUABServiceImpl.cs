/*
 * Adds a controller device from a name. AddDeviceByName asks the hardware configuration for the
 * device description matching that name. If one comes back, it passes the description unchanged to
 * the AA service's AddDevice. It returns the new device id, or null when no description was found
 * or the add failed.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using PelmeDor.Common.Service;
using Newtonsoft.Json.Linq;
using NLog;
using System;

namespace PelmeDor.P600.Service.Impl
{
	/// <summary>
	/// 控制器设备的数据库元件实现
	/// </summary>
	[AppService(Name = "DataLinkCPUABService", Type = typeof(IDataLinkCPUABService))]
	public class DataLinkCPUABServiceImpl : IDataLinkCPUABService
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
		[AppResource("DataLinkCPUAAService")]
		public IDataLinkCPUAAService CPUService;
		
		/// <summary>
		/// 添加控制器设备
		/// </summary>
		/// <param name="param">参数</param>
		/// <returns>设备编号</returns>
		public string AddDeviceByName(string param)
		{
			log.Debug("添加控制器设备...");
			
			// 准备返回值
			string deviceId = null;
			
			#region 获取需要添加的控制器设备
			{
				// 控制器设备
				log.Debug("调用硬件配置模块获取控制器设备");
				JToken deviceJToken = null;
				
				// 发起请求
				ServerClient.CreateRequest("/Hardware/CPU/GetDeviceByName", param)
					.Success(deviceObject => {
						log.Debug("硬件配置模块成功获取控制器设备");
						
						// A result that is not a JToken is treated like no result.
						deviceJToken = deviceObject as JToken;
					})
					.Error(ex => {
						log.Error(ex, "硬件配置模块未能成功获取控制器设备");
					})
					.Request();
				
				// deviceJToken is still null here unless the Success callback ran before Request()
				// returned.
				if (deviceJToken == null) {
					log.Error("无法获取需要添加的控制器设备");
				} else {
					// 添加
					deviceId = CPUService.AddDevice(deviceJToken);
				}
			}
			#endregion
			
			log.Debug("添加完成");
			
			return deviceId;
		}
	}
}
