/*
 * Deletes the channel groups matched by a query. It fetches the list from /Channel/GetGroupList
 * using the caller's string parameter. It then hands each returned element, in order, to the
 * injected DataLinkChannelGroupCProxy service for deletion. A failed request, a non-array reply or
 * an empty list ends the method without deleting anything.
 */
using System;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using NLog;
using Newtonsoft.Json.Linq;

namespace PelmeDor.P600.Service.Impl
{
	[AppService(Name = "DataLinkChannelGroupDProxy", Type = typeof(IDataLinkChannelGroupDProxy))]
	public class DataLinkChannelGroupDProxyImpl : IDataLinkChannelGroupDProxy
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
		/// 通道分组服务模块
		/// </summary>
		[AppResource("DataLinkChannelGroupCProxy")]
		public IDataLinkChannelGroupCProxy GroupService = null;

		/// <summary>
		/// 删除通道分组列表
		/// </summary>
		/// <param name="param">删除通道分组列表的参数</param>
		public void DeleteGroupList(String param)
		{
			log.Debug("删除通道分组列表...");

			//从数据库模块获取需要删除的通道分组
			log.Debug("调用数据库模块获取需要删除的通道分组列表");

			JArray moduleJArray = null;

			ServerClient.CreateRequest("/Channel/GetGroupList", param)
			.Success((moduleListObject) => {
				log.Debug("数据库模块成功获取需要删除的通道分组列表");

				//获取需要删除的模块列表
				moduleJArray = moduleListObject as JArray;
			})
			.Error((ex) => { log.Error(ex, "数据库模块未能成功获取需要删除的通道分组列表"); })
			.Request();

			// moduleJArray stays null when the request fails or the reply is not a JArray, because
			// the as cast then gives null; both cases skip deletion.
			if (moduleJArray == null)
			{
				goto Done;
			}

			//判断是否存在需要删除的通道分组
			if (moduleJArray.Count <= 0)
			{
				//结束方法的执行
				goto Done;
			}

			//迭代拥有该分组的模块数组
			foreach (JToken module in moduleJArray)
			{
				//删除模块中包含的通道组列表
				GroupService.DeleteGroup(module);
			}

			Done: ;

			log.Debug("删除完成");
		}
	}
}
