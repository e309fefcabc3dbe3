/*
 * Sends a request to create a global-variable group for a channel group. It copies the caller's
 * parameters, adds Category "ChannelGroup" and posts the copy to /CALVOMEX/AddGroup through the
 * injected event server client. Success and failure are only logged, and nothing is returned to
 * the caller.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using NLog;
using Newtonsoft.Json.Linq;

namespace PelmeDor.P600.Service.Impl
{
	[AppService(Name = "DataLinkChannelGroupATGVMHelper", Type = typeof(IDataLinkChannelGroupATGVMHelper))]
	public class DataLinkChannelGroupATGVMHelperImpl : IDataLinkChannelGroupATGVMHelper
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
		/// 添加通道分组
		/// </summary>
		/// <param name="param">创建全局变量分组的参数</param>
		public void AddGroup(JToken param)
		{
			log.Debug("添加通道分组的全局变量分组...");

			log.Debug("调用全局变量管理模块添加通道分组的全局变量分组");

			//创建添加全局变量分组的请求参数
			JToken addGVGroupParam = param.DeepClone();
			// Category is set on a deep copy, so the caller's token stays unchanged.
			addGVGroupParam["Category"] = "ChannelGroup";

			//向服务器发送请求
			ServerClient.CreateRequest("/CALVOMEX/AddGroup", addGVGroupParam)
			.Success((_) => {
				log.Debug("全局变量管理模块成功添加通道分组的全局变量分组");
			})
			.Error((ex) => { log.Error(ex, "全局变量管理模块未能成功添加通道分组的全局变量分组"); })
			.Request();

			log.Debug("添加完成");
		}
	}
}
