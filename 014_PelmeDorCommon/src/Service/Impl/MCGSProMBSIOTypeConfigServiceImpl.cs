/*
 * Keeps the fixed table of MCGS Pro read/write types as JObjects with a Name, a string Value and
 * an OrderNumber, built once in the constructor. Every accessor returns deep clones, so callers
 * cannot modify the table. The lookups by name and by value scan in list order and return the
 * first match or null.
 */
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Collections.Generic;

namespace PelmeDor.Common.Service.Impl
{
	[AppServiceAttribute(Name = "MCGSProMBSIOTypeConfigService",
		Type = typeof(IMCGSProMBSIOTypeConfigService))]
	public class MCGSProMBSIOTypeConfigServiceImpl: IMCGSProMBSIOTypeConfigService
	{
		private static Logger log = LogManager.GetCurrentClassLogger();
		List<JToken> IOTypeList;

		public JArray GetIOTypeList()
		{
			log.Debug("获取MCGSProMBS读写类型列表...");
			var ret = new JArray();
			foreach (var io in IOTypeList)
			{
				var newIO = io.DeepClone();
				ret.Add(newIO);
			}
			log.Debug("获取完成");
			// An empty table gives null instead of an empty array, so callers must test for null
			// as well as Count.
			if (ret.Count > 0)
			{
				return ret;
			}
			else
			{
				return null;
			}
		}

		public JToken GetIOTypeByName(string param)
		{
			log.Debug("根据名称获取MCGSProMBS读写类型...");
			JToken ioType = null;
			foreach (var ioj in IOTypeList)
			{
				var val = ioj.Value<string>("Name");

				if (val == param)
				{
					ioType = ioj.DeepClone();
					break;
				}
			}
			log.Debug("获取完成");
			return ioType;
		}

		public JToken GetIOTypeByValue(string param)
		{
			log.Debug("根据值获取MCGSProMBS读写类型...");
			JToken ioType = null;
			foreach (var ioj in IOTypeList)
			{
				var val = ioj.Value<string>("Value");

				if (val == param)
				{
					ioType = ioj.DeepClone();
					break;
				}
			}
			log.Debug("获取完成");
			return ioType;
		}

		public MCGSProMBSIOTypeConfigServiceImpl()
		{
			InitIOTypeList();
		}
		
		/// <summary>
		/// List order matters, because the address resolver's Resolve tries the names in this order
		/// and stops at the first prefix match.
		/// </summary>
		private void InitIOTypeList()
		{
			IOTypeList = new List<JToken>();
			var io1 = new JObject();
			io1["Name"] = "只读";
			io1["Value"] = "0";
			io1["OrderNumber"] = 0;
			IOTypeList.Add(io1);

			var io2 = new JObject();
			io2["Name"] = "读写";
			io2["Value"] = "1";
			io2["OrderNumber"] = 1;
			IOTypeList.Add(io2);

			var io3 = new JObject();
			io3["Name"] = "只写";
			io3["Value"] = "1";
			io3["OrderNumber"] = 2;
			IOTypeList.Add(io3);
		}
	}
}
