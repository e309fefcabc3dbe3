/*
 * Looks up one memory group by key. GetGroup copies the caller's parameter, adds a Category equal
 * to its StorageArea, and sends it to the memory manager's GetGroupByKey request. It returns the
 * group as a JToken, or null when the request failed or returned something else.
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
	[AppService(Name="DataLinkCPUCAMemoryReleaser",Type=typeof(IDataLinkCPUCAMemoryReleaser))]
	public class DataLinkCPUCAMemoryReleaserImpl : IDataLinkCPUCAMemoryReleaser
	{
		private static Logger log = LogManager.GetCurrentClassLogger();
		
		/// <summary>
		/// 客户端容器
		/// </summary>
		[AppResource]
		public IEventServerClient ServerClient;
		
		/// <summary>
		/// 获取内存分组
		/// </summary>
		/// <param name="param">参数</param>
		/// <returns>内存分组</returns>
		public JToken GetGroup(JToken param)
		{
			log.Debug("获取控制器设备的内存分组...");
			
			// 编写返回值
			JToken blockJToken = null;
			
			// 提取存储区域
			string storageArea = param.Value<string>("StorageArea");
			
			#region 调用内存管理获取内存分组
			log.Debug("调用内存管理模块获取控制器设备的内存分组");
			
			// 构建参数
			JToken groupKeyParam = param.DeepClone();
			// This matches the AA helper's CreateGroup call, which also stores the storage area as
			// Category. A key with DataId X and StorageArea Q therefore carries Category Q, as the
			// output group for X was created with.
			groupKeyParam["Category"] = storageArea;
			
			// 发起请求
			ServerClient.CreateRequest("/TMMM/GetGroupByKey", groupKeyParam)
				.Success(blockObject => {
					log.Debug("内存管理模块成功获取控制器设备的内存分组");
					
					// 获取返回值
					blockJToken = blockObject as JToken;
				})
				.Error(ex => {
					log.Error(ex, "内存管理模块未能成功获取控制器设备的内存分组");
				})
				.Request();
			#endregion
			
			// 检测返回值
			if (blockJToken == null) {
				log.Error("无法获取控制器设备的内存分组");
			}

			log.Debug("获取完成");
			
			return blockJToken;
		}
	}
}
