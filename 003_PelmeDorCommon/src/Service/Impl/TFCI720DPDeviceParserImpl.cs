/*
 * Turns a TF_CI720 device description held in a JToken into module packs with channel addresses.
 * GetParamList decodes a length-prefixed parameter block from a byte array into a device header
 * and a ModuleParamList of 7-byte records. CheckConfig pairs the device's IdentifierList with
 * those records, enforcing that module type 147 appears only in the first identifier and that
 * module positions are unique, and writes the Position and ModuleType back into each identifier.
 * GetModulePackList depends on that: it calls CheckConfig first, then builds one pack per
 * identifier, taking input and output addresses in sequence. Through GetModuleList and
 * GetChannelList, each pack gets per-signal modules and per-channel bit addresses.
 */
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using PelmeDor.Common.Service;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(
        Names = new string[] { "TFCI720DPDeviceParser" },
        Types = new Type[] { typeof(ITFCI720DPDeviceParser) })]
    public class TFCI720DPDeviceParserImpl : ITFCI720DPDeviceParser
    {
        // Writes its results into deviceJToken. paramStartIndex must lie inside fileByteArray;
        // otherwise the null sub-array reaches LittleEndianToInt, whose Length access throws.
        public void GetParamList(in JToken deviceJToken, in byte[] fileByteArray, in int paramStartIndex)
        {
            // The block length is the two little-endian bytes at paramStartIndex; for bytes 0x16
            // 0x00 it is 22.
            int paramLen = LittleEndianToInt(GetSubByteArray(fileByteArray, paramStartIndex, 2));
            deviceJToken["ParamDataLength"] = paramLen;
            // The data starts 8 bytes after the length field, and those 8 bytes count toward the
            // length. A length of 22 therefore leaves 14 data bytes: one 7-byte header and one
            // 7-byte module record. A length of 8 or less yields no data, and nothing beyond
            // ParamDataLength is written.
            int dataLen = paramLen - 8;
            int actualStartIndex = paramStartIndex + 8;
            byte[] paramByteArray = GetSubByteArray(fileByteArray, actualStartIndex, dataLen);
            if (paramByteArray != null && paramByteArray.Length > 0)
            {
                int index = 0;
                if (index < dataLen)
                {
                    // GetSubByteArray zero-fills past the end of the source, so any non-null
                    // result has exactly 7 bytes, and a truncated header still passes this check.
                    byte[] byte0To6 = GetSubByteArray(paramByteArray, index, 7);
                    if (byte0To6 != null && byte0To6.Length == 7)
                    {
                        byte byte0 = byte0To6[0];
                        int numberMark = byte0;
                        //Label
                        deviceJToken["NumberMark"] = numberMark;
                        int byte1 = byte0To6[1];
                        int byte2 = byte0To6[2];
                        int byte3 = byte0To6[3];
                        int byte4 = byte0To6[4];
                        int byte5 = byte0To6[5];
                        int byte6 = byte0To6[6];
                        //Property
                        deviceJToken["ParamByte0"] = byte1;
                        deviceJToken["ParamByte1"] = byte2;
                        deviceJToken["ParamByte2"] = byte3;
                        deviceJToken["ParamByte3"] = byte4;
                        deviceJToken["ParamByte4"] = byte5;
                        deviceJToken["ParamByte5"] = byte6;
                    }
                    index += 7;
                }
                JArray moduleParamJArray = new JArray();
                // Each further 7-byte record becomes one module entry. Byte 0 is NumberMark, byte
                // 1 is Position, and bytes 2 to 5 hold channel values; byte 6 is not read. A
                // trailing partial record is zero-padded rather than skipped.
                while (index < dataLen)
                {
                    byte[] byteModuleParam = GetSubByteArray(paramByteArray, index, 7);
                    if (byteModuleParam != null && byteModuleParam.Length == 7)
                    {
                        JToken moduleParamJToken = new JObject();
                        //Label
                        int numberMark = byteModuleParam[0];
                        moduleParamJToken["NumberMark"] = numberMark;
                        int position = byteModuleParam[1];
                        moduleParamJToken["Position"] = position;
                        //Property
                        byte byte2 = byteModuleParam[2];
                        byte byte3 = byteModuleParam[3];
                        byte byte4 = byteModuleParam[4];
                        byte byte5 = byteModuleParam[5];
                        // Each of bytes 2 to 5 gives two values, the high nibble first: 0x3A gives
                        // 3 then 10, so the list always has 8 entries, each from 0 to 15.
                        int channelNum1_1 = (byte2 & 0xf0) >> 4;
                        int channelNum1_2 = (byte2 & 0x0f);
                        int channelNum2_1 = (byte3 & 0xf0) >> 4;
                        int channelNum2_2 = (byte3 & 0x0f);
                        int channelNum3_1 = (byte4 & 0xf0) >> 4;
                        int channelNum3_2 = (byte4 & 0x0f);
                        int channelNum4_1 = (byte5 & 0xf0) >> 4;
                        int channelNum4_2 = (byte5 & 0x0f);
                        List<int> channelParamList = new List<int>();
                        channelParamList.Add(channelNum1_1);
                        channelParamList.Add(channelNum1_2);
                        channelParamList.Add(channelNum2_1);
                        channelParamList.Add(channelNum2_2);
                        channelParamList.Add(channelNum3_1);
                        channelParamList.Add(channelNum3_2);
                        channelParamList.Add(channelNum4_1);
                        channelParamList.Add(channelNum4_2);
                        JArray channelJArray = JArray.FromObject(channelParamList);
                        moduleParamJToken["ChannelParamList"] = channelJArray;
                        moduleParamJArray.Add(moduleParamJToken);
                    }
                    index += 7;
                }
                deviceJToken["ModuleParamList"] = moduleParamJArray;
            }
        }
        // GetParamList must have run first, because ModuleParamList is indexed here. Every
        // identifier needs a ModuleTypeList array. Errors are raised as AppServiceException with
        // codes 11 to 13.
        public void CheckConfig(in JToken deviceJToken)
        {
            JArray identifierJArray = deviceJToken["IdentifierList"] as JArray;
            int devicePosition = deviceJToken.Value<int>("Position");
            if (identifierJArray != null && identifierJArray.Count > 0)
            {
                List<JToken> identifierJTokenList = new List<JToken>();
                foreach (JToken identifierJToken in identifierJArray)
                {
                    identifierJTokenList.Add(identifierJToken);
                }
                int flag = 0;
                JArray moduleParamJArray = deviceJToken["ModuleParamList"] as JArray;
                // Keys are module-record positions. Values are the Position the identifier carried
                // before it was overwritten, which is used to name both sides of a duplicate.
                Dictionary<int, int> positionDict = new Dictionary<int, int>();
                for (int i = 0; i < identifierJTokenList.Count; i++)
                {
                    JToken identifierJToken = identifierJTokenList[i];
                    List<int> numberMarkList = (identifierJToken["ModuleTypeList"] as JArray).ToObject<List<int>>();
                    // The first identifier must allow module type 147; it gets Position 0 and
                    // ModuleType 0, which later excludes it from the pack list.
                    if (i == 0)
                    {
                        if (numberMarkList.Contains(147))
                        {
                            identifierJToken["Position"] = 0;
                            identifierJToken["ModuleType"] = 0;
                        }
                        else
                        {
                            throw new AppServiceException(11, "TF_CI720设备的第一个IO必须是TIFS CI720");
                        }
                    }
                    else
                    {
                        // Type 147 is rejected for every later identifier.
                        if (numberMarkList.Contains(147))
                        {
                            throw new AppServiceException(12, "TIFS CI720只能是TF_CI720设备的第一个IO");
                        }
                        // Identifiers after the first are paired with module records by order:
                        // identifier 1 takes record 0, identifier 2 takes record 1, and so on. The
                        // record list therefore needs at least one entry fewer than the identifier
                        // list.
                        JToken moduleJToken = moduleParamJArray[flag];
                        flag++;
                        int mpPosition = identifierJToken.Value<int>("Position");
                        int modulePosition = moduleJToken.Value<int>("Position");
                        // Code 13 carries a JSON text rather than plain text, with Message,
                        // DevicePosition, FirstPosition and SecondPosition, so callers can read
                        // the two clashing identifier positions.
                        if (positionDict.ContainsKey(modulePosition)) 
                        {
                            int firstPosition = positionDict[modulePosition];
                            StringBuilder msg = new StringBuilder();
                            msg.Append("位于");
                            msg.Append(devicePosition);
                            msg.Append("的TIFS CI720设备的第");
                            msg.Append(firstPosition);
                            msg.Append("和第");
                            msg.Append(mpPosition);
                            msg.Append("个IO配置的Module Position参数重复");
                            JToken ex = new JObject();
                            ex["Message"] = msg.ToString();
                            ex["DevicePosition"] = devicePosition;
                            ex["FirstPosition"] = firstPosition;
                            ex["SecondPosition"] = mpPosition;
                            throw new AppServiceException(13, ex.ToString());
                        }
                        else
                        {
                            positionDict.Add(modulePosition, mpPosition);
                        }
                        // The identifier's own Position is replaced by the record's Position, and
                        // ModuleType takes the record's NumberMark.
                        identifierJToken["Position"] = modulePosition;
                        int moduleType = moduleJToken.Value<int>("NumberMark");
                        identifierJToken["ModuleType"] = moduleType;
                    }
                }
            }
        }
        // Returns null when IdentifierList is missing or empty, and otherwise a possibly empty
        // array. Any CheckConfig error propagates before anything is built.
        public JArray GetModulePackList(in JToken deviceJToken)
        {
            CheckConfig(in deviceJToken);

            JArray modulePackJArray = null;

            JArray identifierJArray = deviceJToken["IdentifierList"] as JArray;
            if (identifierJArray != null && identifierJArray.Count > 0)
            {
                //取第几个输入地址的标识。用法：inputAddressList[inputFlag]。
                int inputFlag = 0;
                //取第几个输出地址的标识
                int outputFlag = 0;
                int inputAddressCount = deviceJToken.Value<int>("InputAddressCount");
                int outputAddressCount = deviceJToken.Value<int>("OutputAddressCount");
                int[] inputAddressList = null;
                int[] outputAddressList = null;
                // Address arrays are read only when their count is positive and their list is
                // non-empty; otherwise they stay null. An identifier that then needs an address
                // throws on the null array.
                if (inputAddressCount > 0)
                {
                    JArray inputJArray = deviceJToken["InputAddressList"] as JArray;
                    if (inputJArray != null && inputJArray.Count > 0)
                    {
                        inputAddressList = inputJArray.ToObject<int[]>();
                    }
                }
                if (outputAddressCount > 0)
                {
                    JArray outputJArray = deviceJToken["OutputAddressList"] as JArray;
                    if (outputJArray != null && outputJArray.Count > 0)
                    {
                        outputAddressList = outputJArray.ToObject<int[]>();
                    }
                }
                modulePackJArray = new JArray();
                //IO模块的编号，一般编号在创建过程中使用，从0开始
                int order = 0;
                foreach (JToken identifierJToken in identifierJArray)
                {
                    int moduleType = identifierJToken.Value<int>("ModuleType");
                    JToken modulePackJToken = new JObject();
                    string ioType = identifierJToken.Value<string>("IOType");
                    int position = identifierJToken.Value<int>("Position");
                    modulePackJToken["ModuleType"] = moduleType.ToString();
                    JArray outputIdentifierJArray = null;
                    JArray inputIdentifierJArray = null;
                    int outputAddress = 0;
                    int inputAddress = 0;
                    string moduleTypeName = null;
                    // ModuleType values 1 to 9 map to names; anything else, including 0, becomes
                    // "UNKNOWN".
                    if (moduleType == 1)
                    {
                        moduleTypeName = "DI710";
                    }
                    else if (moduleType == 2)
                    {
                        moduleTypeName = "DI720";
                    }
                    else if (moduleType == 3)
                    {
                        moduleTypeName = "DO710";
                    }
                    else if (moduleType == 4)
                    {
                        moduleTypeName = "DO720";
                    }
                    else if (moduleType == 5)
                    {
                        moduleTypeName = "AI710";
                    }
                    else if (moduleType == 6)
                    {
                        moduleTypeName = "AI730";
                    }
                    else if (moduleType == 7)
                    {
                        moduleTypeName = "AI740";
                    }
                    else if (moduleType == 8)
                    {
                        moduleTypeName = "AO710";
                    }
                    else if (moduleType == 9)
                    {
                        moduleTypeName = "DX710";
                    }
                    else
                    {
                        moduleTypeName = "UNKNOWN";
                    }
                    // Addresses are taken from the lists in identifier order. An input identifier
                    // takes the next input address, an output identifier takes the next output
                    // address, and an in-and-out identifier takes one of each. The lists must hold
                    // enough entries for all identifiers, or indexing throws. Other IO types leave
                    // both addresses 0.
                    if (ioType == DPChannelIOTypeEnum.OutputTypeStr)
                    {
                        outputAddress = outputAddressList[outputFlag];
                        outputFlag++;
                        outputIdentifierJArray = identifierJToken["OutputIdentifierList"] as JArray;
                    }
                    else if (ioType == DPChannelIOTypeEnum.InputTypeStr)
                    {
                        inputAddress = inputAddressList[inputFlag];
                        inputFlag++;
                        inputIdentifierJArray = identifierJToken["InputIdentifierList"] as JArray;
                    }
                    else if (ioType == DPChannelIOTypeEnum.InputAndOutputTypeStr)
                    {
                        outputAddress = outputAddressList[outputFlag];
                        outputFlag++;
                        outputIdentifierJArray = identifierJToken["OutputIdentifierList"] as JArray;
                        inputAddress = inputAddressList[inputFlag];
                        inputFlag++;
                        inputIdentifierJArray = identifierJToken["InputIdentifierList"] as JArray;
                    }
                    else
                    {

                    }
                    modulePackJToken["ModuleTypeName"] = moduleTypeName;
                    modulePackJToken["Position"] = position;
                    modulePackJToken["IOType"] = ioType;
                    modulePackJToken["OutputAddress"] = outputAddress;
                    modulePackJToken["InputAddress"] = inputAddress;
                    modulePackJToken["OrderNumber"] = order;
                    order++;
                    // Output and input sub-identifiers both go through GetModuleList with the same
                    // pack. Each list is stored only if it yields at least one module.
                    if (outputIdentifierJArray != null && outputIdentifierJArray.Count > 0)
                    {
                        JArray moduleJArray = GetModuleList(in deviceJToken, in modulePackJToken, in outputIdentifierJArray);
                        if (moduleJArray != null && moduleJArray.Count > 0)
                        {
                            modulePackJToken["OutputModuleList"] = moduleJArray;
                        }
                    }
                    if (inputIdentifierJArray != null && inputIdentifierJArray.Count > 0)
                    {
                        JArray moduleJArray = GetModuleList(in deviceJToken, in modulePackJToken, in inputIdentifierJArray);
                        if (moduleJArray != null && moduleJArray.Count > 0)
                        {
                            modulePackJToken["InputModuleList"] = moduleJArray;
                        }
                    }
                    //不添加IO模块信息是TIFS CI720自身
                    if (moduleType != 0)
                    {
                        modulePackJArray.Add(modulePackJToken);
                    }
                }
            }
            return modulePackJArray;
        }
        // Builds one module per sub-identifier. Each module copies its type, name, position and
        // addresses from the pack, and its signal type, IO type, data type and channel count from
        // the sub-identifier.
        public JArray GetModuleList(in JToken deviceJToken, in JToken modulePackJToken, in JArray identifierJArray)
        {
            int position = modulePackJToken.Value<int>("Position");
            int outputAddress = modulePackJToken.Value<int>("OutputAddress");
            int inputAddress = modulePackJToken.Value<int>("InputAddress");
            JArray moduleJArray = new JArray();
            foreach (JToken identifierJToken in identifierJArray)
            {
                string moduleType = modulePackJToken.Value<string>("ModuleType");
                string moduleTypeName = modulePackJToken.Value<string>("ModuleTypeName");
                string signalType = identifierJToken.Value<string>("SignalType");
                string ioType = identifierJToken.Value<string>("IOType");
                string dataType = identifierJToken.Value<string>("DataType");
                int channelCount = identifierJToken.Value<int>("ChannelCount");
                //信号分量0:未定义,1:模拟量,2:数字量,3:协议量.
                //IO类型0:未定义,1:INPUT,2:OUTPUT,3:INOUT
                string category = null;
                int doCount = 0;
                int diCount = 0;
                int aoCount = 0;
                int aiCount = 0;
                // Only the four analog or digital, input or output combinations set a Category and
                // one matching count. Each of them also zeroes the address for the direction it
                // does not use. Other combinations leave Category null, all counts 0, and both
                // addresses as read.
                if (signalType == DPChannelSignalTypeEnum.AnalogSignalStr && ioType == DPChannelIOTypeEnum.InputTypeStr)
                {
                    category = "AI";
                    aiCount = channelCount;
                    outputAddress = 0;
                }
                else if (signalType == DPChannelSignalTypeEnum.AnalogSignalStr && ioType == DPChannelIOTypeEnum.OutputTypeStr)
                {
                    category = "AO";
                    aoCount = channelCount;
                    inputAddress = 0;
                }
                else if (signalType == DPChannelSignalTypeEnum.DigitalSignalStr && ioType == DPChannelIOTypeEnum.InputTypeStr)
                {
                    category = "DI";
                    diCount = channelCount;
                    outputAddress = 0;
                }
                else if (signalType == DPChannelSignalTypeEnum.DigitalSignalStr && ioType == DPChannelIOTypeEnum.OutputTypeStr)
                {
                    category = "DO";
                    doCount = channelCount;
                    inputAddress = 0;
                }
                else
                {

                }
                JToken moduleJToken = new JObject();
                moduleJToken["Category"] = category;
                moduleJToken["ModuleType"] = moduleType;
                moduleJToken["ModuleTypeName"] = moduleTypeName;
                moduleJToken["Position"] = position;
                moduleJToken["SignalType"] = signalType;
                moduleJToken["IOType"] = ioType;
                moduleJToken["DataType"] = dataType;
                moduleJToken["ChannelCount"] = channelCount;
                moduleJToken["DOCount"] = doCount;
                moduleJToken["DICount"] = diCount;
                moduleJToken["AOCount"] = aoCount;
                moduleJToken["AICount"] = aiCount;
                moduleJToken["OutputAddress"] = outputAddress;
                moduleJToken["InputAddress"] = inputAddress;
                // ChannelList is omitted when GetChannelList returns null, that is, when the
                // channel count is zero or less.
                JArray channelJArray = GetChannelList(in moduleJToken);
                if (channelJArray != null)
                {
                    moduleJToken["ChannelList"] = channelJArray;
                }
                moduleJArray.Add(moduleJToken);
            }
            return moduleJArray;
        }
        // Returns null when startIndex is outside source or length is not positive. Otherwise it
        // always returns length bytes: a request for 7 bytes starting 3 before the end gives those
        // 3 followed by 4 zeros.
        private byte[] GetSubByteArray(byte[] source, int startIndex, int length)
        {
            if (startIndex >= 0 && startIndex < source.Length && length > 0)
            {
                byte[] targetArray = new byte[length];
                int index1 = 0;
                int index2 = startIndex;
                int maxIndex = startIndex + length;
                while (index2 < source.Length && index2 < maxIndex && index1 < length)
                {
                    targetArray[index1] = source[index2];
                    index1++;
                    index2++;
                }
                return targetArray;
            }
            return null;
        }
        // Combines up to the first four bytes as little-endian, and shorter input is padded with
        // zeros. If a fourth byte is 0x80 or higher, the result is negative.
        private int LittleEndianToInt(byte[] param)
        {
            byte[] array = new byte[4];
            for (int i = 0; i < param.Length && i < 4; i++)
            {
                array[i] = param[i];
            }
            return array[0] | (array[1] << 8) | (array[2] << 16) | (array[3] << 24);
        }
        // Maps each byte to the char with the same code and stops at the first zero byte. It
        // returns null for null or empty input, or when the first byte is zero.
        private string GetStringFromByteArray(byte[] param)
        {
            if (param != null && param.Length > 0)
            {
                List<char> charList = new List<char>();
                for (int i = 0; i < param.Length; i++)
                {
                    byte number = param[i];
                    char c = Convert.ToChar(number);
                    if (c != 0)
                    {
                        charList.Add(c);
                    }
                    else
                    {
                        break;
                    }
                }
                if (charList != null && charList.Count > 0)
                {
                    return new string(charList.ToArray());
                }
            }
            return null;
        }
        // Formats an integer array as text, so [1, 5, 9] gives "[1, 5, 9]". Returns null when the
        // array is null or empty.
        private string GetModuleTypeListStr(JArray param)
        {
            string moduleTypeListStr = null;
            if (param != null && param.Count > 0)
            {
                List<int> moduleTypeList = param.ToObject<List<int>>();
                if (moduleTypeList != null && moduleTypeList.Count > 0)
                {
                    StringBuilder sb = new StringBuilder("[");
                    StringBuilder temp = new StringBuilder();
                    foreach (int number in moduleTypeList)
                    {
                        if (temp.Length > 0)
                        {
                            temp.Append(", ");
                        }
                        temp.Append(number);
                    }
                    if (temp.Length > 0)
                    {
                        sb.Append(temp.ToString());
                    }
                    sb.Append("]");
                    moduleTypeListStr = sb.ToString();
                }
            }
            return moduleTypeListStr;
        }
        // Returns null when ChannelCount is zero or less, and otherwise one entry per channel with
        // an ascending OrderNumber starting at 0.
        private JArray GetChannelList(in JToken moduleJToken)
        {
            string ioType = moduleJToken.Value<string>("IOType");
            string dataType = moduleJToken.Value<string>("DataType");
            int channelCount = moduleJToken.Value<int>("ChannelCount");
            int outputAddress = moduleJToken.Value<int>("OutputAddress");
            int inputAddress = moduleJToken.Value<int>("InputAddress");
            JArray channelJArray = null;
            if (channelCount > 0)
            {
                channelJArray = new JArray();
                int address = 0;
                // Output modules use OutputAddress and input modules use InputAddress; any other
                // IO type starts at address 0.
                if (ioType == DPChannelIOTypeEnum.OutputTypeStr)
                {
                    address = outputAddress;
                }
                else if (ioType == DPChannelIOTypeEnum.InputTypeStr)
                {
                    address = inputAddress;
                }
                else
                {
                    address = 0;
                }
                // The step between channels, in bits, is 1 for BOOL, 16 for INT and 8 for any
                // other data type.
                int channelOffset = 8;
                if (dataType == "BOOL")
                {
                    channelOffset = 1;
                }
                else if (dataType == "INT")
                {
                    channelOffset = 16;
                }
                else
                {

                }
                //要获取1个字节，每个位就代表一个通道，乘以8换算
                int temp = address * 8;
                // The start is the byte address times 8. With input address 4, data type INT and 3
                // channels, the channel addresses are 32, 48 and 64.
                for (int i = 0; i < channelCount; i++)
                {
                    JToken channelJToken = new JObject();
                    channelJToken["DataType"] = dataType;
                    channelJToken["OPC"] = false;
                    channelJToken["OrderNumber"] = i;
                    channelJToken["Address"] = temp;
                    channelJArray.Add(channelJToken);
                    temp += channelOffset;
                }
            }
            if (channelJArray != null && channelJArray.Count > 0)
            {
                return channelJArray;
            }
            return null;
        }
    }
}
