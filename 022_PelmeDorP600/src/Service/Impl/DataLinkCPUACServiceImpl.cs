/*
 * Adds a remote controller device. AddRemoteDevice looks up a device description by the caller's
 * DeviceType, not by Name. It then overwrites the name and network fields with the caller's values
 * and hands the result to the AA service's AddDevice. It returns the device id, or null when the
 * lookup or the add failed.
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
	[AppService(Name = "DataLinkCPUACService", Type = typeof(IDataLinkCPUACService))]
	public class DataLinkCPUACServiceImpl : IDataLinkCPUACService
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
		public string AddRemoteDevice(JToken param)
		{
			log.Debug("添加控制器设备...");
			
			// 准备返回值
			string deviceId = null;
			
			#region 保存参数
			string deviceType = param.Value<string>("DeviceType");
			string name = param.Value<string>("Name");
			string pnName = param.Value<string>("PNName");
			string ipAddress = param.Value<string>("IPAddress");
			string subNetMask = param.Value<string>("SubNetMask");
			string gateway = param.Value<string>("Gateway");
			#endregion
			
			#region 获取需要添加的控制器设备
			{
				// 控制器设备
				log.Debug("调用硬件配置模块获取控制器设备");
				JToken deviceJToken = null;
				
				// 发起请求
				ServerClient.CreateRequest("/Hardware/CPU/GetDeviceByName", deviceType)
					.Success(deviceObject => {
						log.Debug("硬件配置模块成功获取控制器设备");
						
						deviceJToken = deviceObject as JToken;
					})
					.Error(ex => {
						log.Error(ex, "硬件配置模块未能成功获取控制器设备");
					})
					.Request();
				
				// deviceJToken stays null unless the Success callback ran before Request()
				// returned and gave back a JToken.
				if (deviceJToken == null) {
					log.Error("无法获取需要添加的控制器设备");
				} else {
					// A field missing from param reads as null and is written as a JSON null,
					// replacing the description's value. AddDevice then reads PNName, SubNetMask
					// and Gateway for its ProfiNet step, so these overrides reach it.
					deviceJToken["Name"] = name;
					deviceJToken["PNName"] = pnName;
					deviceJToken["IPAddress"] = ipAddress;
					deviceJToken["SubNetMask"] = subNetMask;
					deviceJToken["Gateway"] = gateway;
					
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
