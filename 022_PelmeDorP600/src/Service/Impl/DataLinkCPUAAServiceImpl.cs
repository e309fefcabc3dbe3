/*
 * Adds a controller device in two stages. First it creates the device record over the bus. Only if
 * a non-empty id comes back does it call the helper services that build the device's memory
 * groups, positions, system variable groups, ports, MBS, ProfiNet and local remote data, each
 * keyed by that id. Last, it asks the resource manager to update the IP address when one is given.
 * AddDevice does not look at the results of the sub-steps; it returns the device id, or null if
 * the record was not created.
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
	[AppService(Name = "DataLinkCPUAAService", Type = typeof(IDataLinkCPUAAService))]
	public class DataLinkCPUAAServiceImpl : IDataLinkCPUAAService
	{
		private static Logger log = LogManager.GetCurrentClassLogger();
		
		/// <summary>
		/// 客户端容器
		/// </summary>
		[AppResource]
		public IEventServerClient ServerClient;
		
		/// <summary>
		/// 控制器设备的内存服务
		/// </summary>
		[AppResource("DataLinkCPUCAMemoryHelper")]
		public IDataLinkCPUCAMemoryHelper MemoryHelper;
		
		/// <summary>
		/// 控制器设备的位置服务
		/// </summary>
		[AppResource("DataLinkCPUAPositionHelper")]
		public IDataLinkCPUAPositionHelper PositionHelper;
		
		/// <summary>
		/// 系统变量组数据库模块
		/// </summary>
		[AppResource("DataLinkSystemVariableGroupAService")]
		public IDataLinkSystemVariableGroupAService SystemVariableGroupService;
		
		/// <summary>
		/// 以太网端口数据库模块
		/// </summary>
		[AppResource("DataLinkETHPortAService")]
		public IDataLinkETHPortAService ETHService;
		
		/// <summary>
		/// 串口数据库模块
		/// </summary>
		[AppResource("DataLinkCOMPortAService")]
		public IDataLinkCOMPortAService COMService;
		
		/// <summary>
		/// MBS数据库模块
		/// </summary>
		[AppResource("DataLinkMBSDService")]
		public IDataLinkMBSDService MBSService;
		
		/// <summary>
		/// 控制器设备的ProfiNet数据库元件
		/// </summary>
		[AppResource("DataLinkProfiNetCPUAService")]
		public IDataLinkProfiNetCPUAService ProfiNetCPUService;
		
		/// <summary>
		/// 本地远程控制器数据库模块
		/// </summary>
		[AppResource("DataLinkLOCAService")]
		public IDataLinkLOCAService LOCService;
		
		/// <summary>
		/// 添加控制器设备
		/// </summary>
		/// <param name="param">参数</param>
		public string AddDevice(JToken param)
		{
			log.Debug("添加控制器设备...");
			
			// 准备返回值
			string deviceId = null;
			
			#region 为撰写方便，保存参数
			// 保存参数
			string name = param.Value<string>("Name");
			string pnName = param.Value<string>("PNName");
			string ipAddress = param.Value<string>("IPAddress");
			string subNetMask = param.Value<string>("SubNetMask");
			string gateway = param.Value<string>("Gateway");
			string deviceType = param.Value<string>("DeviceType");
			string description = param.Value<string>("Description");
			// When OPCUAEnable is missing, Value<bool> gives false rather than throwing.
			bool opcUAEnable = param.Value<bool>("OPCUAEnable");
			string opcUAPort = param.Value<string>("OPCUAPort");
			// The as cast yields null when a key is missing or is not an array, and the port steps
			// below then skip that list.
			JArray ethList = param["ETHList"] as JArray;
			JArray comList = param["COMList"] as JArray;
			// The MBS, ProfiNet and LOC sub-trees are handed on unchanged to their services
			// further down.
			JToken mbsJToken = param["MBS"];
			JToken profiNetCPUJToken = param["ProfiNet"];
			JToken locJToken = param["LOC"];
			#endregion
			
			#region 添加控制器设备基本信息
			log.Debug("调用数据库模块添加控制器设备");
			
			// 构建参数
			JToken jToken = new JObject();
			jToken["Name"] = name;
			// Category is always set to P600, whatever the input holds.
			jToken["Category"] = "P600";
			jToken["DeviceType"] = deviceType;
			jToken["OPCUAEnable"] = opcUAEnable;
			jToken["OPCUAPort"] = opcUAPort;
			jToken["IPAddress"] = ipAddress;
			jToken["Description"] = description;
			
			// 发起请求
			ServerClient.CreateRequest("/CPU/AddDevice", jToken)
				.Success(deviceIdObject => {
					log.Debug("数据库模块成功添加控制器设备");
					
					// 获取返回值
					deviceId = deviceIdObject as string;
				})
				.Error(ex => {
					log.Error(ex, "数据库模块未能成功添加控制器设备");
				})
				.Request();
			#endregion
			
			// 判断返回值
			if (string.IsNullOrEmpty(deviceId)) {
				log.Error("无法添加控制器设备");
			} else {
				#region 让内存管理器申请内存分组列表
				// 构建参数
				JToken memoryParam = new JObject();
				memoryParam["DataId"] = deviceId;
				MemoryHelper.AddGroupList(memoryParam);
				#endregion
				
				#region 让内存管理器申请位置列表
				// 构建参数
				JToken positionParam = new JObject();
				positionParam["ParentId"] = deviceId;
				// Positions use ParentId rather than DataId as the device key.
				PositionHelper.AddPositionList(positionParam);
				#endregion
				
				#region 添加系统变量组列表
				JToken systemGroupParam = new JObject();
				systemGroupParam["ParentId"] = deviceId;
				// The system variable groups are always added, with null as the second argument.
				SystemVariableGroupService.AddGroup(systemGroupParam, null);
				#endregion
				
				#region 添加以太网端口列表
				// Empty and missing Ethernet lists are both skipped.
				if (ethList != null && ethList.Count > 0) {
					JToken ethParam = new JObject();
					ethParam["ParentId"] = deviceId;
					ETHService.AddPortList(ethParam, ethList);
				}
				#endregion
				
				#region 添加串口列表
				if (comList != null && comList.Count > 0) {
					JToken comParam = new JObject();
					comParam["ParentId"] = deviceId;
					COMService.AddPortList(comParam, comList);
				}
				#endregion
				
				#region 添加MBS设置
				JToken mbsParam = new JObject();
				mbsParam["ParentId"] = deviceId;
				// MBS is called even when the MBS section is absent, in which case mbsJToken is
				// null.
				MBSService.AddMBS(mbsParam, mbsJToken);
				#endregion
				
				#region 添加ProfiNet网络信息
				// 构建参数
				JToken profiNetParam = new JObject();
				// The ProfiNet parameter carries no ParentId. It is built from the device type and
				// the network fields read above, together with the ProfiNet sub-tree.
				profiNetParam["DeviceType"] = deviceType;
				profiNetParam["PNName"] = pnName;
				profiNetParam["IPAddress"] = ipAddress;
				profiNetParam["SubNetMask"] = subNetMask;
				profiNetParam["Gateway"] = gateway;
				ProfiNetCPUService.AddCPU(profiNetParam, profiNetCPUJToken);
				#endregion
				
				#region 添加本地远程控制器
				// The local remote controller is added only when the input has a LOC section.
				if (locJToken != null) {
					// 构建参数
					JToken locParam = new JObject();
					locParam = new JObject();
					locParam["ParentId"] = deviceId;
					LOCService.AddLOC(locParam, locJToken);
				}
				#endregion
				
				#region 让资源管理器修改IP地址
				// The IP update is skipped when no address was given. The request body is the bare
				// address string, not a JSON object.
				if (!string.IsNullOrEmpty(ipAddress)) {
					log.Debug("调用资源管理模块修改IP地址");
					
					// 发起请求
					ServerClient.CreateRequest("/TRSM/UpdateIPAddress", ipAddress)
						.Success(e => {
							log.Debug("资源管理模块成功修改IP地址");
						})
						.Error(ex => {
							log.Error(ex, "资源管理模块未能成功修改IP地址");
						})
						.Request();
				}
				#endregion
			}
			
			log.Debug("添加完成");
			
			return deviceId;
		}
	}
}
