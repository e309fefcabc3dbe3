/*
 * Parses and rebuilds MCGS Pro MBS address strings. Each string is made of a read/write type name,
 * an uppercase data type mnemonic, a decimal offset and an optional bit offset after '_'. Resolve
 * matches the leading text against the IO type names, then walks the rest with one cursor. It
 * returns the original text with the IO type's Value, the mnemonic and the numeric offsets, or
 * null. Merge reverses this.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using PelmeDor.Common.Service;

namespace PelmeDor.Common.Service.Impl
{
	[AppServiceAttribute(Name = "MCGSProMBSAddressResolver",
        Type = typeof(IMCGSProMBSAddressResolver))]
	public class MCGSProMBSAddressResolverImpl : IMCGSProMBSAddressResolver
	{
		[AppResourceAttribute("MCGSProMBSIOTypeConfigService")]
		public IMCGSProMBSIOTypeConfigService IOTypeService;
		private static Logger log = LogManager.GetCurrentClassLogger();

		public JToken Resolve(string param)
		{
			log.Debug("分析MCGSProMBS地址...");
			//此地址是以字符串的形式来表示复杂的MBS地址。详见C4-1 Modbus寄存器与MCGS数据对应关系，C4-2 Modbus寄存器与MCGS数据对应关系。
			//此方法要得到以下几样东西：
			//Address:就是输入的这个地址本身，用来显示到界面上。
			//IOType：从输入的地址中得到的读写类型。
			//DataType:从输入的地址中得到的数据类型。
			//AddrOffset:偏移地址。
			//BitOffset:通道里的位偏移

			JToken mbsAddrJToken = null;
			JToken io = null;
			string ioValue = null;
			// The first IO type whose Name begins the input wins, and a clone is kept so its Value
			// can be read later.
			JArray ios = IOTypeService.GetIOTypeList();
			if (ios != null && ios.Count > 0)
			{
				foreach (var ioj in ios)
				{
					var val = ioj.Value<string>("Name");
					if (param.StartsWith(val) == true)
					{
						io = ioj.DeepClone();
						ioValue = val;
						break;
					}
				}
			}

			if (ioValue != null && ioValue.Length > 0)
			{
				// Replace removes every occurrence of the name, not only the leading one.
				var addStr = param.Replace(ioValue, "");
				var chars = addStr.ToCharArray();
				if (chars != null && chars.Length > 0)
				{
					var len = chars.Length;
					var dataTypeBuilder = new List<char>();
					var addrOffsetBuilder = new List<char>();
					var bitOffsetBuilder = new List<char>();
					// i carries over from loop to loop. For example, "只读VXBT0012_05" leaves
					// "VXBT0012_05", which gives type "VXBT", offset 12 and, after the skipped
					// underscores, bit 5.
					int i = 0;

					for (; i < len; i++)
					{
						var c = chars[i];
						if (char.IsUpper(c))
						{
							dataTypeBuilder.Add(c);
						}
						else
						{
							break;
						}
					}

					for (; i < len; i++)
					{
						var ch = chars[i];
						if (char.IsDigit(ch))
						{
							addrOffsetBuilder.Add(ch);
						}
						else
						{
							break;
						}
					}

					for (; i < len; i++)
					{
						var chr = chars[i];
						if (chr == '_')
						{
							continue;
						}
						else
						{
							break;
						}
					}

					for (; i < len; i++)
					{
						var chr = chars[i];
						if (char.IsDigit(chr))
						{
							bitOffsetBuilder.Add(chr);
						}
						else
						{
							break;
						}
					}

					string dataTypeStr = null;
					string addrOffsetStr = null;
					string bitOffsetStr = null;
					// A result exists only when both a mnemonic and at least one offset digit were
					// found. The mnemonic is not checked against any data type list.
					if (io != null && dataTypeBuilder.Count > 0 && addrOffsetBuilder.Count > 0)
					{
						ioValue = io.Value<string>("Value");
						dataTypeStr = new string(dataTypeBuilder.ToArray());
						addrOffsetStr = new string(addrOffsetBuilder.ToArray());

						if (bitOffsetBuilder.Count > 0)
						{
							bitOffsetStr = new string(bitOffsetBuilder.ToArray());
							if (dataTypeStr == "VGBK")
							{//VGBK是没有BitOffset的
								bitOffsetStr = "0";//正常的情况下字符串是不可能使用到位偏移的
							}
						}
						else
						{
							bitOffsetStr = "0";
						}

						// int.Parse throws for an offset beyond the int range, and nothing here
						// catches that.
						var addrOffset = int.Parse(addrOffsetStr);
						var bitOffset = int.Parse(bitOffsetStr);

						mbsAddrJToken = new JObject();
						mbsAddrJToken["Address"] = param;
						// ioValue now holds the IO type's Value, such as "0" for the read-only
						// entry, not the name matched in the text.
						mbsAddrJToken["IOType"] = ioValue;
						mbsAddrJToken["DataType"] = dataTypeStr;
						mbsAddrJToken["AddrOffset"] = addrOffset;
						mbsAddrJToken["BitOffset"] = bitOffset;
					}
				}
			}

			log.Debug("分析完成");
			return mbsAddrJToken;
		}

		public string Merge(JToken param)
		{
			log.Debug("合并MCGSProMBS地址...");
			var dataType = param.Value<string>("DataType");
			var ioType = param.Value<string>("IOType");
			var addrOffset = param.Value<int>("AddrOffset");
			var bitOffset = param.Value<int>("BitOffset");
			var ioTypeJToken = IOTypeService.GetIOTypeByValue(ioType);
			if (ioTypeJToken != null)
			{
				ioType = ioTypeJToken.Value<string>("Name");
			}

			// PadLeft never truncates. An offset of 12 gives "0012", but 12345 stays "12345".
			var addrOffsetText = addrOffset.ToString().PadLeft(4, '0');
			var bitOffsetText = bitOffset.ToString().PadLeft(2, '0');

			StringBuilder builder = new StringBuilder();
			builder.Append(ioType);
			builder.Append(dataType);
			builder.Append(addrOffsetText);
			// Only VXBT carries its real bit offset. VGBK always gets "_80", which Resolve reads
			// back as bit 0, and other types get no suffix.
			if (dataType == "VXBT")
			{
				builder.Append("_");
				builder.Append(bitOffsetText);
			}else if(dataType == "VGBK")
            {
				builder.Append("_80");
            }
			log.Debug("合并完成");
			return builder.ToString();
		}
	}
}
