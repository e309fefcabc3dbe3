/*
 * Allocates a DX channel group's memory as two groups through the injected
 * DataLinkChannelGroupDMemoryHelper: first storage area I (input), then Q (output). It returns one
 * object holding both block ids as IMBlockId and QMBlockId, or null if either allocation returns
 * null.
 */
using System;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using NLog;
using Newtonsoft.Json.Linq;

namespace PelmeDor.P600.Service.Impl
{
	[AppService(Name = "DataLinkDXChannelGroupAMemoryHelper", Type = typeof(IDataLinkDXChannelGroupAMemoryHelper))]
	public class DataLinkDXChannelGroupAMemoryHelperImpl : IDataLinkDXChannelGroupAMemoryHelper
	{
		/// <summary>
		/// 日志记录工具
		/// </summary>
		private static Logger log = LogManager.GetCurrentClassLogger();

		/// <summary>
		/// 通道分组内存管理分组的帮助器
		/// </summary>
		[AppResource("DataLinkChannelGroupDMemoryHelper")]
		public IDataLinkChannelGroupDMemoryHelper MemoryHelper = null;

		/// <summary>
		/// 分配 DX 通道分组的内存
		/// </summary>
		/// <param name="param">分配通道分组的内存的参数</param>
		/// <returns>DX 通道分组的数据块对象</returns>
		public JToken AllocGroup(JToken param)
		{
			log.Debug("分配DX通道分组的内存分组...");

			// Stays null unless both allocations return a group, so null is the caller's failure
			// signal.
			JToken memoryBlocks = null;

			//分配所属通道分组的输入内存分组
			log.Debug("分配DX通道分组的输入内存分组");
			// Each area gets its own deep copy, so setting StorageArea alters neither param nor
			// the other request.
			JToken inputGroupParam = param.DeepClone();
			inputGroupParam["StorageArea"] = "I";

			//分配通道分组的输入内存分组
			JToken inputGroupJToken = MemoryHelper.AllocGroup(inputGroupParam);

			if (inputGroupJToken == null)
			{
				// If the input allocation fails, the output group is never requested.
				goto Done;
			}

			String imBlockId = inputGroupJToken.Value<String>("Id");

			//分配所属通道分组的输出内存分组
			log.Debug("分配DX通道分组的输出内存分组");
			JToken outputGroupParam = param.DeepClone();
			outputGroupParam["StorageArea"] = "Q";

			JToken outputGroupJToken = MemoryHelper.AllocGroup(outputGroupParam);

			if (outputGroupJToken == null)
			{
				goto Done;
			}

			String qmBlockId = outputGroupJToken.Value<String>("Id");

			//创建通道分组的内存对象
			memoryBlocks = new JObject();
			memoryBlocks["IMBlockId"] = imBlockId;
			memoryBlocks["QMBlockId"] = qmBlockId;

			//结束方法的执行
			Done: ;

			log.Debug("分配完成");

			return memoryBlocks;
		}
	}
}
