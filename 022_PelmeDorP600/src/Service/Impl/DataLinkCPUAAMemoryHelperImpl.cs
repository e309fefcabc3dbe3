/*
 * Creates one memory group for a controller device in the memory manager over the event bus, then
 * mirrors it into the local remote hub. AddGroup reads DataId and StorageArea and sends a
 * CreateGroup request with a fixed size. Only when a group id comes back does it pass that id, as
 * ParentId, to the hub helper's AddGroup. It returns the group id, or null when creation failed or
 * returned nothing.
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
	/// 控制器设备的内存助手实现
	/// </summary>
	[AppService(Name = "DataLinkCPUAAMemoryHelper", Type = typeof(IDataLinkCPUAAMemoryHelper))]
	public class DataLinkCPUAAMemoryHelperImpl : IDataLinkCPUAAMemoryHelper
	{
		private static Logger log = LogManager.GetCurrentClassLogger();

		/// <summary>
		/// 客户端容器
		/// </summary>
		[AppResource]
		public IEventServerClient ServerClient;
		
		/// <summary>
		/// 本地远程Hub的D内存数据库模块
		/// </summary>
		[AppResource("DataLinkLOCHubDMemoryHelper")]
		public IDataLinkLOCHubDMemoryHelper LOCHubMemoryHelper;
		
		/// <summary>
		/// 添加控制器设备的内存分组
		/// </summary>
		/// <param name="param">参数</param>
		/// <returns>内存块编号</returns>
		public string AddGroup(JToken param)
		{
			log.Debug("添加控制器设备的内存分组...");
			
			#region 准备参数
			// 准备返回值
			string blockId = null;
			
			// 提取数据绑定编号
			string dataId = param.Value<string>("DataId");
			
			// 提取存储区域
			string storageArea = param.Value<string>("StorageArea");
			#endregion
			
			#region 调用内存管理添加内存分组
			log.Debug("调用内存管理模块添加控制器设备的内存分组");
			
			// 构建内存管理器的参数
			JToken groupParam = new JObject();
			groupParam["DataId"] = dataId;
			groupParam["StorageArea"] = storageArea;
			// Category repeats the storage area; the key that GetGroup builds in the CA memory
			// releaser also sets Category from StorageArea.
			groupParam["Category"] = storageArea;
			// Size and MinSize are both fixed at 90112, so every group requested here has the same
			// size whatever its storage area.
			groupParam["Size"] = 90112;
			groupParam["MinSize"] = 90112;
			groupParam["Description"] = "控制器设备内存分组";
			
			// 发起请求
			ServerClient.CreateRequest("/TMMM/CreateGroup", groupParam)
				.Success(groupIdObject => {
					log.Debug("内存管理模块成功添加控制器设备的内存分组");
					
					// 获取返回值
					blockId = groupIdObject as string;
				})
				.Error(ex => {
					log.Error(ex, "内存管理模块未能成功添加控制器设备的内存分组");
				})
				.Request();
			#endregion
			
			// 检测返回值
			if (string.IsNullOrEmpty(blockId)) {
				log.Error("无法添加控制器设备的内存分组");
			} else {
				#region 将请求转发到本地远程Hub
				JToken hubParam = new JObject();
				// The hub entry is tied to the new group through its id, sent as ParentId.
				hubParam["ParentId"] = blockId;
				hubParam["DataId"] = dataId;
				hubParam["StorageArea"] = storageArea;
				LOCHubMemoryHelper.AddGroup(hubParam);
				#endregion
			}

			log.Debug("添加完成");
			
			return blockId;
		}
	}
}
