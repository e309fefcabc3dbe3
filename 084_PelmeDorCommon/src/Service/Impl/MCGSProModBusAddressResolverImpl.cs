/*
 * Converts between an MCGSPro ModBus address string and a JSON object with IOType, DataType,
 * AddrOffset and BitOffset fields. Resolve matches the string's leading IO type name against the
 * list from the injected IO type service. It then scans the rest of the string in four passes:
 * uppercase letters for the data type, digits for the address offset, underscores to skip, and
 * digits for the bit offset. Merge goes the other way: it maps the IO type value back to its name
 * and writes zero-padded offsets in the layout Resolve reads.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using Mimevan.Tools.CSS.Local;
using NLog;
using PelmeDor.Common.Service;
using TorvoLin.Common.TATK;
using static System.Net.Mime.MediaTypeNames;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Data.SqlTypes;
using Mimevan.Tools.Bus;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.App.Local;



namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "MCGSProModBusAddressResolver", Type = typeof(IMCGSProModBusAddressResolver))]
    public class MCGSProModBusAddressResolverImpl : IMCGSProModBusAddressResolver
    {
        private static Logger log = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Supplies the IO type entries. Resolve uses each entry's Name as the address prefix and
        /// its Value as the IOType it returns, and Merge looks entries up by that Value.
        /// </summary>
        [AppResource("MCGSProModBusIOTypeConfigService")]
        public IMCGSProModBusIOTypeConfigService IOTypeService;


        public JToken Resolve(string param)
        {
            log.Debug("分析MCGSProModBus地址...");
            JToken result = null;
            JToken ioTypeJToken = null;
            string ioType = null;

            // Entries are tried in list order and the first whose Name is a prefix of param wins,
            // so of two names where one prefixes the other, the longer is only ever chosen if it
            // comes first.
            JArray ioTypeJArray = this.IOTypeService.GetIOTypeList();
            if(ioTypeJArray != null && ioTypeJArray.Count > 0)
            {
                foreach(JToken ioTypeIterator in ioTypeJArray)
                {
                    string ioTypeName = ioTypeIterator.Value<string>("Name");
                    if (param.StartsWith(ioTypeName))
                    {
                        ioTypeJToken = ioTypeIterator.DeepClone();
                        ioType = ioTypeName; 
                        break;
                    }
                }
            }
            if(ioType != null && ioType.Length > 0 )
            {
                // Replace removes every occurrence of the IO type name, not only the leading one,
                // and the four passes below read what is left.
                String address = param.Replace(ioType, "");
                char[] addressCharArray = address.ToCharArray();
                if (addressCharArray != null && addressCharArray.Length > 0)
                {
                    int length = addressCharArray.Length;
                    List<char> dataTypeCharList = new List<char>();
                    List<char> addrOffsetCharList = new List<char>();
                    List<char> bitOffsetCharList = new List<char>();
                    int count = 0;
                    // Pass one takes the uppercase run as the data type. For example, the
                    // remainder "VXBT0012_03" gives "VXBT"; pass two then gives "0012", pass three
                    // skips "_" and pass four gives "03".
                    while (count < length)
                    {
                        char charIterator = addressCharArray[count];
                        if (System.Char.IsUpper(charIterator))
                        {
                            dataTypeCharList.Add(charIterator);
                        }
                        else
                        {
                            break;
                        }
                        count++;
                    }
                    while (count < length)
                    {
                        char charIterator = addressCharArray[count];
                        if (System.Char.IsDigit(charIterator))
                        {
                            addrOffsetCharList.Add(charIterator);
                        }
                        else
                        {
                            break;
                        }
                        count++;
                    }
                    // Any number of underscores, including none, may sit between the two digit
                    // runs. Scanning stops at the first character that fits no pass, and the rest
                    // of the string is ignored.
                    while (count < length)
                    {
                        char charIterator = addressCharArray[count];
                        if (charIterator == '_')
                        {
                            count++;
                        }
                        else
                        {
                            break;
                        }
                    }
                    while (count < length)
                    {
                        char charIterator = addressCharArray[count];
                        if (System.Char.IsDigit(charIterator))
                        {
                            bitOffsetCharList.Add(charIterator);
                        }
                        else
                        {
                            break;
                        }
                        count++;
                    }
                    string dataType = null;
                    string addrOffsetStr = null;
                    string bitOffsetStr = null;
                    // Without an uppercase data type or an address digit run the address is not
                    // recognised and null is returned, as when no IO type matched; otherwise
                    // IOType is replaced by the entry's Value, not the Name that prefixed the
                    // string.
                    if (ioTypeJToken != null && dataTypeCharList.Count > 0 && addrOffsetCharList.Count > 0)
                    {
                        ioType = ioTypeJToken.Value<string>("Value");
                        dataType = new string(dataTypeCharList.ToArray());
                        addrOffsetStr = new string(addrOffsetCharList.ToArray());
                        if (bitOffsetCharList.Count > 0)
                        {
                            bitOffsetStr = new string(bitOffsetCharList.ToArray());
                            // VGBK ignores any written bit offset and reports 0, which pairs with
                            // the fixed "_80" suffix Merge writes for it.
                            if (dataType == "VGBK")
                                bitOffsetStr = "0";
                        }
                        else
                            bitOffsetStr = "0";
                        // A digit run too large for an int makes Int32.Parse throw
                        // OverflowException. Continuing the example, "0012" becomes 12 and "03"
                        // becomes 3.
                        int addrOffset = Int32.Parse(addrOffsetStr);
                        int bitOffset = Int32.Parse(bitOffsetStr);
                        result = new JObject();
                        result["Address"] = param;
                        result["IOType"] = ioType;
                        result["DataType"] = dataType;
                        result["AddrOffset"] = addrOffset;
                        result["BitOffset"] = bitOffset;
                    }
                }
            }
            log.Debug("分析完成");
            return result;
        }

        public string Merge(JToken param)
        {
            log.Debug("合并MCGSProModBus地址...");
            string dataType = param.Value<string>("DataType");
            string ioType = param.Value<string>("IOType");
            int addrOffset = param.Value<int>("AddrOffset");
            int bitOffset = param.Value<int>("BitOffset");
            // If no IO type has this Value, the IOType string itself is written as the prefix.
            JToken ioTypeJToken = this.IOTypeService.GetIOTypeByValue(ioType);
            if(ioTypeJToken != null)
            {
                ioType = ioTypeJToken.Value<string>("Name");
            }
            // PadLeft only widens: 12 becomes "0012" and 3 becomes "03", while 12345 stays
            // "12345".
            string addrOffsetStr = addrOffset.ToString().PadLeft(4, '0');
            string bitOffsetStr = bitOffset.ToString().PadLeft(2, '0');
            StringBuilder sb =  new StringBuilder();
            sb.Append(ioType);
            sb.Append(dataType);
            sb.Append(addrOffsetStr);
            // Only VXBT gets a real bit suffix and VGBK a fixed "_80"; every other data type ends
            // at the address offset, so its BitOffset is dropped. Example: VXBT with offsets 12
            // and 3 gives the name plus "VXBT0012_03".
            if(dataType == "VXBT")
            {
                sb.Append("_");
                sb.Append(bitOffsetStr);
            }
            else if (dataType == "VGBK")
            {
                sb.Append("_80");
            }
            log.Debug("合并完成");
            return sb.ToString();
        }
    }
}
