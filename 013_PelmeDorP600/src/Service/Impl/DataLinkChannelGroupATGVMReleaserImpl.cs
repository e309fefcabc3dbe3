/*
 * Asks /CALVOMEX/DeleteGroupByDataId to delete the global-variable group tied to a channel group's
 * data ID, sending the ID string unchanged as the request body. Success and failure are only
 * logged, so a caller gets no signal when the delete fails.
 */
using System;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using NLog;
using Newtonsoft.Json.Linq;

namespace PelmeDor.P600.Service.Impl
{
	[AppService(Name = "DataLinkChannelGroupATGVMReleaser", Type = typeof(IDataLinkChannelGroupATGVMReleaser))]
	public class DataLinkChannelGroupATGVMReleaserImpl : IDataLinkChannelGroupATGVMReleaser
	{
		/// <summary>
		/// 日志记录工具
		/// </summary>
		private static Logger log = LogManager.GetCurrentClassLogger();

		/// <summary>
		/// 事件服务
		/// </summary>
		[AppResource]
		public IEventServerClient ServerClient = null;

		/// <summary>
		/// 删除指定数据 ID 的通道分组
		/// </summary>
		/// <param name="param">通道分组的数据 ID</param>
		public void DeleteGroup(String param)
		{
			log.Debug("删除通道分组的全局变量分组");

			log.Debug("调用全局变量管理模块删除通道分组的全局变量分组");

			//向服务器发送请求
			ServerClient.CreateRequest("/CALVOMEX/DeleteGroupByDataId", param)
			.Success((_) => {
				log.Debug("全局变量管理模块成功删除通道分组的全局变量分组");
			})
			.Error((ex) => { log.Error(ex, "全局变量管理模块未能成功删除通道分组的全局变量分组"); })
			.Request();

			log.Debug("删除完成");
		}
	}
}
