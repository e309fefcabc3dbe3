/*
 * Adds a controller device's position list by passing the caller's parameter unchanged to the
 * local remote hub's A position helper. The AA service calls it with ParentId set to the new
 * device id.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using PelmeDor.Common.Service;
using Newtonsoft.Json.Linq;
using NLog;

namespace PelmeDor.P600.Service.Impl
{
	/// <summary>
	/// 控制器设备的位置助手实现
	/// </summary>
	[AppService(Name = "DataLinkCPUAPositionHelper", Type = typeof(IDataLinkCPUAPositionHelper))]
	public class DataLinkCPUAPositionHelperImpl : IDataLinkCPUAPositionHelper
	{
		private static Logger log = LogManager.GetCurrentClassLogger();
		
		/// <summary>
		/// 本地远程Hub的A位置数据库模块
		/// </summary>
		[AppResource("DataLinkLOCHubAPositionHelper")]
		public IDataLinkLOCHubAPositionHelper LOCHubAPositionHelper;
		
		/// <summary>
		/// 添加控制器设备的位置列表
		/// </summary>
		/// <param name="param">参数</param>
		public void AddPositionList(JToken param)
		{
			log.Debug("添加控制器设备的位置列表...");
			
			// 调用本地远程Hub添加位置
			LOCHubAPositionHelper.AddPosition(param);
			
			log.Debug("添加完成");
		}
	}
}
