/*
 * Frees both memory groups of a DX channel group by calling the injected
 * DataLinkChannelGroupEMemoryReleaser twice. The first call uses StorageArea I (input) and the
 * second uses Q (output), mirroring the two areas that DataLinkDXChannelGroupAMemoryHelperImpl
 * allocates.
 */
using System;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using NLog;
using Newtonsoft.Json.Linq;

namespace PelmeDor.P600.Service.Impl
{
	[AppService(Name = "DataLinkDXChannelGroupAMemoryReleaser", Type = typeof(IDataLinkDXChannelGroupAMemoryReleaser))]
	public class DataLinkDXChannelGroupAMemoryReleaserImpl : IDataLinkDXChannelGroupAMemoryReleaser
	{
		/// <summary>
		/// 日志记录工具
		/// </summary>
		private static Logger log = LogManager.GetCurrentClassLogger();

		/// <summary>
		/// 通道分组内存管理分组的释放器
		/// </summary>
		[AppResource("DataLinkChannelGroupEMemoryReleaser")]
		public IDataLinkChannelGroupEMemoryReleaser MemoryReleaser = null;

		/// <summary>
		/// 释放 DX 通道分组的内存
		/// </summary>
		/// <param name="param">释放 DX 通道分组的内存的参数</param>
		public void FreeGroup(JToken param)
		{
			log.Debug("释放DX通道分组的内存...");

			//释放所属通道分组的输入内存分组
			log.Debug("释放DX通道分组的输入内存分组");
			// Deep copies keep param unchanged. FreeGroup returns nothing, so the output area is
			// freed whether or not the input area had memory.
			JToken inputGroupParam = param.DeepClone();
			inputGroupParam["StorageArea"] = "I";

			//释放通道分组的输入内存分组
			MemoryReleaser.FreeGroup(inputGroupParam);

			//释放所属通道分组的输出内存分组
			log.Debug("释放DX通道分组的输出内存分组");
			JToken outputGroupParam = param.DeepClone();
			outputGroupParam["StorageArea"] = "Q";

			//释放通道分组的输出内存分组
			MemoryReleaser.FreeGroup(outputGroupParam);

			log.Debug("释放完成");
		}
	}
}
