/*
 * Opens and closes a project by delegating to the project data service. Startup loads project data
 * through the service's Startup, and Shutdown unloads it through the service's Shutdown. The class
 * keeps no state of its own, so any ordering rule between the two calls belongs to the project
 * service.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using NLog;

namespace PelmeDor.P600.Service.Impl
{
	/// <summary>
	/// 项目业务服务
	/// </summary>
	[AppService(Name = "ProjectBusinessService", Type = typeof(IProjectBusinessService))]
	public class ProjectBusinessServiceImpl : IProjectBusinessService
	{
		private static Logger log = LogManager.GetCurrentClassLogger();
		
		/// <summary>
		/// 项目数据库元件
		/// </summary>
		[AppResource("DataLinkProjectService")]
		public IDataLinkProjectService ProjectService;
		
		/// <summary>
		/// 打开项目
		/// </summary>
		public void Startup()
		{
			log.Debug("打开项目...");
			
			// 加载项目数据
			ProjectService.Startup();
			
			log.Debug("打开完成");
		}
		
		/// <summary>
		/// 关闭项目
		/// </summary>
		public void Shutdown()
		{
			log.Debug("关闭项目...");
			
			// 卸载项目数据
			ProjectService.Shutdown();
			
			log.Debug("关闭完成");
		}
	}
}
