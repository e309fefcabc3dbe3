/*
 * Deletes a controller device and the data that AddDevice built for it. DeleteDevice reads the
 * device id from the Id field. It removes the local remote, MBS, ProfiNet, serial port, Ethernet
 * port, system variable group, position and memory data through their services, then deletes the
 * device record itself over the bus. The record goes last, after all the data keyed by its id. No
 * step's result is checked before the next one runs.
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
	[AppService(Name = "DataLinkCPUBAService", Type = typeof(IDataLinkCPUBAService))]
	public class DataLinkCPUBAServiceImpl : IDataLinkCPUBAService
	{
		private static Logger log = LogManager.GetCurrentClassLogger();
		
		/// <summary>
		/// 客户端容器
		/// </summary>
		[AppResource]
		public IEventServerClient ServerClient;
		
		/// <summary>
		/// 控制器设备的内存释放器
		/// </summary>
		[AppResource("DataLinkCPUCDMemoryReleaser")]
		public IDataLinkCPUCDMemoryReleaser MemoryReleaser;
		
		/// <summary>
		/// 控制器设备的位置释放器
		/// </summary>
		[AppResource("DataLinkCPUAPositionReleaser")]
		public IDataLinkCPUAPositionReleaser PositionReleaser;
		
		/// <summary>
		/// 系统变量组数据库模块
		/// </summary>
		[AppResource("DataLinkSystemVariableGroupAService")]
		public IDataLinkSystemVariableGroupAService SystemVariableGroupService;
		
		/// <summary>
		/// 以太网端口数据库模块
		/// </summary>
		[AppResource("DataLinkETHPortBService")]
		public IDataLinkETHPortBService ETHService;
		
		/// <summary>
		/// 串口数据库模块
		/// </summary>
		[AppResource("DataLinkCOMPortBService")]
		public IDataLinkCOMPortBService COMService;
		
		/// <summary>
		/// MBS数据库模块
		/// </summary>
		[AppResource("DataLinkMBSAService")]
		public IDataLinkMBSAService MBSService;
		
		/// <summary>
		/// 控制器设备的ProfiNet数据库元件
		/// </summary>
		[AppResource("DataLinkProfiNetCPUBService")]
		public IDataLinkProfiNetCPUBService ProfiNetCPUService;
		
		/// <summary>
		/// 本地远程控制器数据库模块
		/// </summary>
		[AppResource("DataLinkLOCCService")]
		public IDataLinkLOCCService LOCService;
		
		/// <summary>
		/// 删除控制器设备
		/// </summary>
		/// <param name="param">参数</param>
		public void DeleteDevice(JToken param)
		{
			log.Debug("删除控制器设备...");
			
			// 提取编号
			string deviceId = param.Value<string>("Id");
			
			// 调用本地远程控制器删除LOC信息
			LOCService.DeleteLOCByParentId(deviceId);
			
			// 调用MBS的数据库模块删除MBS信息
			MBSService.DeleteMBSByParentId(deviceId);
			
			// 调用ProfiNet的数据库模块删除ProfiNet信息
			ProfiNetCPUService.DeleteCPU();
			
			// 调用串口的数据库模块删除端口
			COMService.DeletePortList(deviceId);
			
			// 调用以太网的数据库模块删除端口
			ETHService.DeletePortList(deviceId);
			
			// 调用系统变量组的数据库模块删除分组
			SystemVariableGroupService.DeleteGroupByParentId(deviceId);
			
			// 调用位置释放器的位置列表
			PositionReleaser.DeletePositionList(deviceId);
			#region 调用内存释放器的内存分组列表
			{
				// 构建参数
				JToken jToken = new JObject();
				// Memory groups are keyed by DataId, as they were when AddDevice created them, not
				// by ParentId.
				jToken["DataId"] = deviceId;
				
				// 调用内存释放器
				MemoryReleaser.DeleteGroupList(jToken);
			}
			#endregion
			
			#region 调用数据库模块删除控制器设备
			log.Debug("调用数据库模块删除控制器设备");
			
			// 发起请求
			ServerClient.CreateRequest("/CPU/DeleteDevice", deviceId)
				.Success(e => {
					log.Debug("数据库模块成功删除控制器设备");
				})
				.Error(ex => {
					log.Error(ex, "数据库模块未能成功删除控制器设备");
				})
				.Request();
			#endregion
			
			log.Debug("删除完成");
		}
	}
}
