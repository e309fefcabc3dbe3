using System;
using Newtonsoft.Json.Linq;
using NLog;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;

namespace PelmeDor.P500.Service.Impl
{
	[AppService(Name = "PresentationLOCAService", Type = typeof(IPresentationLOCAService))]
	public class PresentationLOCAServiceImpl : IPresentationLOCAService
	{
		private static Logger log = LogManager.GetCurrentClassLogger();

		[AppResource("PresentationLOCMemoryHelper")]
		public IPresentationLOCMemoryHelper MemoryHelper;

		public JToken GetLOC(JToken param)
		{
			log.Debug("获取通道控制器...");
			// The deep clone leaves the caller's token unchanged; the address fields are added
			// only to the copy.
			JToken locJTokenResult = param.DeepClone();
			var hubId = param.Value<string>("ParentId");
			var locId = param.Value<string>("Id");
			var addrInput = 0;
			var addrOutput = 0;
			log.Debug("获取通道控制器的输入地址");
			JToken getInputAddrParam = new JObject();
			getInputAddrParam["HubId"] = hubId;
			getInputAddrParam["LOCId"] = locId;
			getInputAddrParam["StorageArea"] = "I";
			// The helper returns 0 when no pointer, group or address is found, so a 0 here does
			// not distinguish a failed lookup from an address of 0.
			addrInput = MemoryHelper.GetAddress(getInputAddrParam);
			log.Debug("获取通道控制器的输出地址");
			JToken getOutputAddrParam = new JObject();
			getOutputAddrParam["HubId"] = hubId;
			getOutputAddrParam["LOCId"] = locId;
			getOutputAddrParam["StorageArea"] = "Q";
			addrOutput = MemoryHelper.GetAddress(getOutputAddrParam);
			locJTokenResult["AddrIn"] = addrInput;
			locJTokenResult["AddrOut"] = addrOutput;
			log.Debug("获取完成");
			return locJTokenResult;
		}
	}
}
