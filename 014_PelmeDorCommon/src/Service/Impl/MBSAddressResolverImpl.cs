/*
 * Converts between a short MBS address string and its parts. Resolve splits text such as "m5.3"
 * into a letter prefix, a decimal offset and an optional single bit digit. It uppercases the
 * prefix and makes it start with V, then looks up the data type for that prefix in the injected
 * service. It returns Address, DataType, AddrOffset and BitOffset, or null on any error, which is
 * logged. Merge rebuilds the text from a data type name.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Linq;
using System.Text;

namespace PelmeDor.Common.Service.Impl
{
	[AppServiceAttribute(Name = "MBSAddressResolver",
		Type = typeof(IMBSAddressResolver))]
	public class MBSAddressResolverImpl: IMBSAddressResolver
	{
		[AppResourceAttribute("MBSDataTypeConfigService")]
		public IMBSDataTypeConfigService DataTypeService;
		private static Logger log = NLog.LogManager.GetCurrentClassLogger();

		public JToken Resolve(string param)
		{
			// Stays null for null or empty input and whenever the catch below runs.
			JToken ajj = null;
			if (param != null && param.Length > 0)
			{
				try
				{
					//MBS地址被组合为三部分：
					//1.地址前缀，是一个或者多个大写的字母。
					//2.地址偏移，
					//3.位偏移，0-7

					//先获得三者的上述顺序表示的字符集。
					char[] chArr = param.ToCharArray();
					var prefixSb = new StringBuilder();
					var offetSb = new StringBuilder();
					var bigTypeSb = new StringBuilder();

					// start is one cursor shared by the three loops below, and each loop resumes
					// where the previous one stopped.
					int start = 0;
					int end = chArr.Length;

					//获得地址前缀
					for (; start < end;)
					{
						char c = chArr[start];
						start++;
						if (char.IsDigit(c))
						{//如果碰到数字字符就跳出循环
							start--;
							break;
						}
						prefixSb.Append(c);
					}

					//获取字符偏移字符集
					for (; start < end;)
					{
						char c = chArr[start];
						start++;
						if (c == '.')
						{//如果碰到字符点就说明字符偏移已经结束，可以开始获取位偏移了。
							// The dot is consumed and belongs to neither part. Everything after
							// it, of any kind, goes into the bit buffer.
							break;
						}
						offetSb.Append(c);
					}

					//获得位偏移
					while (start < end)
					{
						var c = chArr[start];
						start++;
						bigTypeSb.Append(c);
					}

					#region 验证字符集
					// After ToUpper, lowercase letters pass the IsUpper check below, while symbols
					// such as '_' still fail it.
					var prefix = prefixSb.ToString().ToUpper();
					var prefixChars = prefix.ToCharArray();
					if (prefixChars == null || prefixChars.Length < 1)
					{
						throw new NullReferenceException("无法获取MBS地址前缀1");
					}

					var prefixCharsLen = prefixChars.Length;
					// The length limit of 1 to 3 applies before the V is added, so "ABC" becomes
					// the four-letter prefix "VABC".
					if (prefixCharsLen < 1 || prefixCharsLen > 3)
					{
						throw new AppServiceException(7, "MBS地址前缀的长度不正确：" + prefixCharsLen);
					}

					foreach (var c in prefixChars)
					{
						if (!char.IsUpper(c))
						{
							throw new AppServiceException(7, "MBS地址前缀中出现不合法的字符：" + c);
						}
					}

					string prefix1 = null;
					// For example, "M" becomes "VM", while "VW" is kept as it is.
					if (prefix.StartsWith("V"))
					{
						prefix1 = prefix;
					}
					else
					{
						prefix1 = "V" + prefix;
					}

					var offset = offetSb.ToString();
					if (offset == null || offset.Length < 1)
					{
						throw new NullReferenceException("MBS地址偏移不允许为空");
					}
					var offsetChars = offset.ToCharArray();
					foreach (var c in offsetChars)
					{
						if (!char.IsDigit(c))
						{
							throw new AppServiceException(7, "MBS地址偏移中出现不合法的字符：" + c);
						}
					}

					var dataTypeSb = bigTypeSb.ToString();
					if (dataTypeSb != null && dataTypeSb.Length > 0)
					{
						var len2 = dataTypeSb.Length;
						if (len2 > 1)
						{
							throw new AppServiceException(7, "MBS位偏移的长度不合法：" + len2);
						}

						var bitOffsetChars = dataTypeSb.ToCharArray();
						var isSupportedBitOffsets = new char[] { '0', '1', '2', '3', '4', '5', '6', '7' };
						foreach (var c in bitOffsetChars)
						{
							if (!isSupportedBitOffsets.Contains(c))
							{
								throw new AppServiceException(7, "MBS位偏移的字符不合法：" + c);
							}
						}
					}
					#endregion

					#region 解析地址
					var pre1 = prefix1;
					// An offset too large for int makes int.Parse throw, and the catch turns that
					// into a null result.
					var offNum = int.Parse(offset);
					var dataTypeNum = 0;
					if (dataTypeSb != null && dataTypeSb.Length > 0)
					{
						dataTypeNum = int.Parse(dataTypeSb);
					}

					JToken dataTypeJToken = DataTypeService.GetDataTypeByPrefix(pre1);
					if (dataTypeJToken == null)
					{
						throw new NullReferenceException("无法识别的MBS地址前缀：" + pre1);
					}
					var dataTypeValue = dataTypeJToken.Value<string>("Name");
					var addr = pre1 + offNum;
					// Only a BOOL type keeps the bit part. If "m5.3" resolves to BOOL, the address
					// is "VM5.3". For any other type it is "VM5", and the 3 survives only in
					// BitOffset.
					if(dataTypeValue == "BOOL")
                    {
						addr = pre1 + offNum + "." + dataTypeNum;
					}
					#endregion

					ajj = new JObject();
					ajj["Address"] = addr;
					ajj["DataType"] = dataTypeValue;
					ajj["AddrOffset"] = offNum;
					ajj["BitOffset"] = dataTypeNum;
				}
				catch (Exception ex)
				{
					log.Error(ex,"MBS地址解析错误");
				}
			}

			return ajj;
		}

		/// <summary>
		/// Reverses Resolve. For BOOL with offset 5, bit 3 and a configured prefix "VM", it returns
		/// "VM5.3". An unknown type is logged and then thrown.
		/// </summary>
		public string Merge(JToken param)
		{
			var dataType = param.Value<string>("DataType");
			var addrOffset = param.Value<int>("AddrOffset");
			var bitOffset = param.Value<int>("BitOffset");
			var dataTypeJToken = DataTypeService.GetDataTypeByName(dataType);
			if (dataTypeJToken == null)
			{
				log.Error("无法识别的数据类型：" + dataType);
				throw new NullReferenceException("无法是被的数据类型：" + dataType);
			}

			var prefix = dataTypeJToken.Value<string>("Prefix");
			var addr = prefix + addrOffset;
			if (dataType == "BOOL")
			{
				addr = prefix + addrOffset + "." + bitOffset;
			}
			return addr;
		}
	}
}
