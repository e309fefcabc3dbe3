/*
 * Holds the fixed table of MCGS Pro MBS data types. Each entry is a JObject with a mnemonic Name,
 * a generic Value type name, a variable type, a register area label, a description and an
 * OrderNumber. The constructor builds the table and nothing in this class changes it afterwards.
 * The two lookups scan it in order and return a deep clone of the first entry whose Name or Value
 * equals the argument, or null when none does.
 */
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Collections.Generic;

namespace PelmeDor.Common.Service.Impl
{
	[AppServiceAttribute(Name = "MCGSProMBSDataTypeConfigService",
		Type = typeof(IMCGSProMBSDataTypeConfigService))]
	public class MCGSProMBSDataTypeConfigServiceImpl: IMCGSProMBSDataTypeConfigService
	{
		private static Logger log = LogManager.GetCurrentClassLogger();
		/// <summary>
		/// This list is only ever handed out as clones, so callers cannot change the stored
		/// entries.
		/// </summary>
		List<JToken> DataTypeList;

		/// <summary>
		/// Matches on the mnemonic, so "VDF" returns the REAL entry. The comparison is exact and
		/// case-sensitive, so "vdf" returns null.
		/// </summary>
		public JToken GetDataTypeByName(string param)
		{
			log.Debug("根据名称获取MCGSProMBS数据类型...");
			JToken dataType = null;
			foreach(var ioj in DataTypeList)
			{
				var val = ioj.Value<string>("Name");

				if (val == param)
				{
					dataType = ioj.DeepClone();
					break;
				}
			}
			log.Debug("获取完成");
			return dataType;
		}

		/// <summary>
		/// Matches on the generic type name, so "STRING" returns the VGBK entry. Every Value in the
		/// table is distinct, so at most one entry can match.
		/// </summary>
		public JToken GetDataTypeByValue(string param)
		{
			log.Debug("根据值获取MCGSProMBS数据类型...");
			JToken dataType = null;
			foreach (var ioj in DataTypeList)
			{
				var val = ioj.Value<string>("Value");

				if (val == param)
				{
					dataType = ioj.DeepClone();
					break;
				}
			}
			log.Debug("获取完成");
			return dataType;
		}

		public MCGSProMBSDataTypeConfigServiceImpl()
		{
			InitDataTypeList();
		}

		/// <summary>
		/// Entries are added in OrderNumber order, 0 to 8, so list order and OrderNumber agree and
		/// every lookup checks VXBT first.
		/// </summary>
		private void InitDataTypeList()
		{
			//Name：VXBT，Value:BOOL，VariableType:INTEGER,RegisterType:VX中间存储区,DataType:通道第{0}位
			//Name：VWUB，Value:UINT，VariableType:INTEGER,RegisterType:V中间存储区,DataType:16位 无符号二进制
			//Name：VWB，Value:INT，VariableType:INTEGER,RegisterType:V中间存储区,DataType:16位 有符号二进制
			//Name：VDUB，Value:UDINT，VariableType:INTEGER,RegisterType:V中间存储区,DataType:32位 无符号二进制
			//Name：VDB，Value:DINT，VariableType:INTEGER,RegisterType:V中间存储区,DataType:32位 有符号二进制
			//Name：VWD，Value:WORD，VariableType:INTEGER,RegisterType:V中间存储区,DataType:16位 4位BCD
			//Name：VDD，Value:DWORD，VariableType:INTEGER,RegisterType:V中间存储区,DataType:32位 8位BCD
			//Name：VDF，Value:REAL，VariableType:SINGLE,RegisterType:V中间存储区,DataType:32位 浮点数
			//Name：VGBK，Value:STRING，VariableType:STRING,RegisterType:V中间存储区,DataType:GBK-字符串
			DataTypeList = new List<JToken>();
			var vxbt = new JObject();
			vxbt["Name"] = "VXBT";
			vxbt["Value"] = "BOOL";
			vxbt["VariableType"] = "INTEGER";
			// VXBT is the only entry in the VX area, and all the others use the V area label.
			vxbt["RegisterType"] = "VX中间存储区";
			// Keeps a {0} composite format placeholder, which this class never fills.
			vxbt["DataType"] = "通道第{0}位";
			vxbt["OrderNumber"] = 0;
			DataTypeList.Add(vxbt);

			var vwub= new JObject();
			vwub["Name"] = "VWUB";
			vwub["Value"] = "UINT";
			vwub["VariableType"] = "INTEGER";
			vwub["RegisterType"] = "V中间存储区";
			vwub["DataType"] = "16位 无符号二进制";
			vwub["OrderNumber"] = 1;
			DataTypeList.Add(vwub);

			var vwb = new JObject();
			vwb["Name"] = "VWB";
			vwb["Value"] = "INT";
			vwb["VariableType"] = "INTEGER";
			vwb["RegisterType"] = "V中间存储区";
			vwb["DataType"] = "16位 有符号二进制";
			vwb["OrderNumber"] = 2;
			DataTypeList.Add(vwb);

			var vdub = new JObject();
			vdub["Name"] = "VDUB";
			vdub["Value"] = "UDINT";
			vdub["VariableType"] = "INTEGER";
			vdub["RegisterType"] = "V中间存储区";
			vdub["DataType"] = "32位 无符号二进制";
			vdub["OrderNumber"] = 3;
			DataTypeList.Add(vdub);

			var vdb = new JObject();
			vdb["Name"] = "VDB";
			vdb["Value"] = "DINT";
			vdb["VariableType"] = "INTEGER";
			vdb["RegisterType"] = "V中间存储区";
			vdb["DataType"] = "32位 有符号二进制";
			vdb["OrderNumber"] = 4;
			DataTypeList.Add(vdb);

			var vwd = new JObject();
			vwd["Name"] = "VWD";
			vwd["Value"] = "WORD";
			vwd["VariableType"] = "INTEGER";
			vwd["RegisterType"] = "V中间存储区";
			vwd["DataType"] = "16位 4位BCD";
			vwd["OrderNumber"] = 5;
			DataTypeList.Add(vwd);

			var vdd= new JObject();
			vdd["Name"] = "VDD";
			vdd["Value"] = "DWORD";
			vdd["VariableType"] = "INTEGER";
			vdd["RegisterType"] = "V中间存储区";
			vdd["DataType"] = "32位 8位BCD";
			vdd["OrderNumber"] = 6;
			DataTypeList.Add(vdd);

			var vdf = new JObject();
			vdf["Name"] = "VDF";
			vdf["Value"] = "REAL";
			// VDF is the only entry whose VariableType is SINGLE and VGBK the only STRING one. All
			// the rest are INTEGER.
			vdf["VariableType"] = "SINGLE";
			vdf["RegisterType"] = "V中间存储区";
			vdf["DataType"] = "32位 浮点数";
			vdf["OrderNumber"] = 7;
			DataTypeList.Add(vdf);

			var vgbk = new JObject();
			vgbk["Name"] = "VGBK";
			vgbk["Value"] = "STRING";
			vgbk["VariableType"] = "STRING";
			vgbk["RegisterType"] = "V中间存储区";
			vgbk["DataType"] = "GBK-字符串";
			vgbk["OrderNumber"] = 8;
			DataTypeList.Add(vgbk);
		}
	}
}
