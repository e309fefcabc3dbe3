/*
 * Turns a binary device-configuration file, held in memory, into a JSON array of device objects,
 * and also reads, writes and deletes that file on disk. GetDeviceList makes a fixed series of
 * passes over one shared array of JObjects. Pointer tables lead to each device's info block and
 * config block, then an identifier block and an address block are decoded, and finally module
 * packs, modules and channels are built from those values. Later passes read keys that earlier
 * passes stored, so the order of the passes must be kept. Devices marked TFCI720 hand parameter
 * and module-pack building to the injected CI720DeviceParser. The file helpers catch I/O
 * exceptions, log them through Debug, and then return null or do nothing.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text;

namespace PelmeDor.Common.Service.Impl
{
    /// <summary>
    /// Registered through the AppService attribute under the name DPNXDFileParser and the
    /// IDPNXDFileParser interface. Apart from the injected parser, the class keeps no state between
    /// calls, so every result depends only on the arguments passed in.
    /// </summary>
    [AppService(Names = new String[] { "DPNXDFileParser" }, Types = new Type[] { typeof(IDPNXDFileParser) })]
    public class DPNXDFileParserImpl : IDPNXDFileParser
    {
        // Equal to StartIndex137b0 (79792). GetDeviceList rejects shorter arrays, and this length
        // also keeps the count byte at StartIndex13790 within bounds.
        private const int MinFileSize = 0x137b0;

        // Offset of a 4-byte little-endian value. GetDeviceList adds 44 to that value to find the
        // table of per-device info offsets.
        private const int StartIndex180 = 0x180;

        // Offset of the single byte the device count is taken from. A non-zero value is reduced by
        // one before use.
        private const int StartIndex13790 = 0x13790;

        // Start of the table of 4-byte little-endian config-block offsets, one per device, with
        // entry i at this offset plus 4 * i.
        private const int StartIndex137b0 = 0x137b0;

        // Parser used for devices whose Category is TFCI720, both to decode parameters and to
        // build module packs. Nothing in this class assigns it, so it has to be filled through the
        // AppResource attribute before such a device is parsed.
        [AppResource("TFCI720DPDeviceParser")]
        public ITFCI720DPDeviceParser CI720DeviceParser;

        // Reads the whole file into memory. Returns null for a null or empty path, a missing file,
        // a read exception or a zero-length file, so callers need only one null check.
        public byte[] GetByteArrayFromFile(String param)
        {
            if (param != null && param.Length > 0)
            {
                if (File.Exists(param))
                {
                    // Stays null if ReadAllBytes throws. The exception is only logged, and the
                    // method falls through to the final return null.
                    byte[] result = null;
                    try
                    {
                        result = File.ReadAllBytes(param);
                    }
                    catch (Exception ex)
                    {
                        Debug.WriteLine("错误：读取NXD文件时发生错误");
                        Debug.WriteLine(ex.Message);
                        Debug.WriteLine(ex.StackTrace);
                    }
                    // A zero-length file is reported as null, the same as a missing one.
                    if (result != null && result.Length > 0)
                    {
                        return result;
                    }
                }
            }
            return null;
        }

        // Decodes the bytes into one JObject per device and returns them in table order. Returns
        // null when the input is null, shorter than MinFileSize, or yields zero devices. Each loop
        // below is a separate pass over jTokens, and each pass reads keys stored by earlier ones,
        // so reordering the passes breaks the later lookups.
        public JArray GetDeviceList(byte[] param)
        {
            // 最小长度 79792 字节
            if (param != null && param.Length >= MinFileSize)
            {
                int deviceCount = 0;

                // MinFileSize is larger than 0x13790, so this read is always in bounds.
                byte aByte = param[StartIndex13790];

                deviceCount = Convert.ToInt32(aByte);

                // A non-zero count byte is reduced by one. For example, a byte of 5 gives 4
                // devices, while 0 and 1 both give no devices and lead to the null return at the
                // end.
                if (deviceCount > 0)
                {
                    deviceCount = deviceCount - 1;
                }

                // The info table starts at the 4-byte little-endian value stored at 0x180, plus
                // 44. For example, a stored 0x200 puts the table at 0x22C.
                int infoStartIndex188 = LittleEndianToInt(GetSubByteArray(param, StartIndex180, 4));
                infoStartIndex188 = infoStartIndex188 + 44;

                // Every pass below indexes this array. The same JObject instances are filled in
                // step by step and are what the method finally returns.
                JToken[] jTokens = new JToken[deviceCount];

                for (int i = 0; i < deviceCount; i++)
                {
                    JToken deviceJToken = new JObject();

                    // Each table entry is 4 bytes. With the table at 0x22C, device 2 reads its
                    // info offset from 0x234.
                    int addOffset = 0 + 4 * i;

                    int infoAddOffset = infoStartIndex188 + addOffset;

                    // 设备信息起始地址
                    int infoStartIndex = LittleEndianToInt(GetSubByteArray(param, infoAddOffset, 4));

                    // Kept on the device object so the next pass can locate the text fields. The
                    // key also stays in the returned JSON.
                    deviceJToken["InfoStartIndex"] = infoStartIndex;

                    jTokens[i] = deviceJToken;
                }

                for (int i = 0; i < deviceCount; i++)
                {
                    JToken deviceJToken = jTokens[i];

                    int infoStartIndex = deviceJToken.Value<int>("InfoStartIndex");

                    // The 32-byte description starts 22 bytes into the info block. The 32-byte
                    // name follows directly after it, 54 bytes in.
                    int typeOffset = infoStartIndex + 22;

                    // 设备描述
                    String description = GetStringFromByteArray(GetSubByteArray(param, typeOffset, 32));

                    // GetStringFromByteArray returns null when the field's first byte is zero. In
                    // that case no Description or Category is stored, and the device takes the
                    // default module path.
                    if (description != null && description.Length > 0)
                    {
                        deviceJToken["Description"] = description;

                        // This is the only place Category is set, and only to TFCI720. Later
                        // passes compare against exactly this string to choose the specialised
                        // parser.
                        if (description.Contains("SytaVik"))
                        {
                            deviceJToken["Category"] = "TFCI720";
                        }
                    }

                    int nameOffset = typeOffset + 32;

                    // 设备名称
                    String name = GetStringFromByteArray(GetSubByteArray(param, nameOffset, 32));
                    // An empty name leaves Name and DeviceType unset. Default module names then
                    // come out as only the suffix, such as _OUT.
                    if (name != null && name.Length > 0)
                    {
                        // The name is stored twice because DeviceType is the key the default
                        // module builders read when forming names such as Name_OUT.
                        deviceJToken["Name"] = name;

                        deviceJToken["DeviceType"] = name;
                    }
                }

                for (int i = 0; i < deviceCount; i++)
                {
                    JToken deviceJToken = jTokens[i];

                    int addOffset = 0 + 4 * i;

                    // Config offsets come from a second table at 0x137b0, 4 bytes per device,
                    // which is separate from the info table.
                    int configInfoStartIndex188 = StartIndex137b0 + addOffset;

                    int configStartIndex = LittleEndianToInt(GetSubByteArray(param, configInfoStartIndex188, 4));

                    deviceJToken["ConfigStartIndex"] = configStartIndex;
                }

                for (int i = 0; i < deviceCount; i++)
                {
                    JToken deviceJToken = jTokens[i];

                    int configStartIndex = deviceJToken.Value<int>("ConfigStartIndex");

                    // Position is one byte, 16 bytes into the config block, so it ranges from 0 to
                    // 255.
                    int positionStartIndex = configStartIndex + 16;

                    int position = LittleEndianToInt(GetSubByteArray(param, positionStartIndex, 1));

                    deviceJToken["Position"] = position;
                }

                // Runs after Category and ConfigStartIndex are known. TFCI720 devices get extra
                // parameters from the injected parser, starting at the same config + 33 offset
                // that the next pass reads.
                for (int i = 0; i < deviceCount; i++)
                {
                    JToken deviceJToken = jTokens[i];

                    String category = deviceJToken.Value<String>("Category");

                    if (category != null && category.Length > 0)
                    {
                        if (category == "TFCI720")
                        {
                            int configStartIndex = deviceJToken.Value<int>("ConfigStartIndex");

                            int configAddOffsetStartIndex = configStartIndex + 33;

                            // The parser receives the shared device object and fills it in place,
                            // so whatever it adds becomes part of the returned JSON.
                            CI720DeviceParser.GetParamList(deviceJToken, param, configAddOffsetStartIndex);
                        }
                    }
                }

                // ConfigAddrOffset and IdentifierDataStartIndex are computed for every device,
                // TFCI720 included.
                for (int i = 0; i < deviceCount; i++)
                {
                    JToken deviceJToken = jTokens[i];

                    int configStartIndex = deviceJToken.Value<int>("ConfigStartIndex");

                    int configAddOffsetStartIndex = configStartIndex + 33;

                    // At config + 33 sits a 2-byte offset measured from that same position. For
                    // example, config 0x1000 and a stored 0x0040 give identifier data at 0x1021 +
                    // 0x40 = 0x1061.
                    int addOffset = LittleEndianToInt(GetSubByteArray(param, configAddOffsetStartIndex, 2));

                    deviceJToken["ConfigAddrOffset"] = addOffset;

                    int identifierDataStartIndex = configAddOffsetStartIndex + addOffset;

                    deviceJToken["IdentifierDataStartIndex"] = identifierDataStartIndex;
                }

                for (int i = 0; i < deviceCount; i++)
                {
                    JToken deviceJToken = jTokens[i];

                    int identifierStartIndex = deviceJToken.Value<int>("IdentifierDataStartIndex");

                    // Runs for every device and stores IdentifierDataLength, which the address
                    // pass below needs in order to skip past the identifier block.
                    GetDefaultIdentifierList(deviceJToken, param, identifierStartIndex);
                }

                for (int i = 0; i < deviceCount; i++)
                {
                    JToken deviceJToken = jTokens[i];

                    int identifierStartIndex = deviceJToken.Value<int>("IdentifierDataStartIndex");

                    // IdentifierDataLength counts its own 2 length bytes, so start plus length
                    // lands on the first byte after the identifier block, where the address block
                    // begins.
                    int identifierLength = deviceJToken.Value<int>("IdentifierDataLength");

                    int odosLengthStartIndex = identifierStartIndex + identifierLength;

                    // The address block opens with a 2-byte length that covers itself and the two
                    // count bytes. That is why 4 is subtracted below to get the byte size of the
                    // address entries alone.
                    int odosLength = LittleEndianToInt(GetSubByteArray(param, odosLengthStartIndex, 2));

                    deviceJToken["AddressDataLength"] = odosLength;

                    int fixLength = odosLength;

                    int inputNumStartIndex = odosLengthStartIndex + 2;

                    // Input and output counts are one byte each, so each ranges from 0 to 255.
                    int inputNum = LittleEndianToInt(GetSubByteArray(param, inputNumStartIndex, 1));

                    int outputNumStartIndex = inputNumStartIndex + 1;

                    int outputNum = LittleEndianToInt(GetSubByteArray(param, outputNumStartIndex, 1));

                    deviceJToken["InputAddressCount"] = inputNum;
                    deviceJToken["OutputAddressCount"] = outputNum;

                    int addressListStartIndex = outputNumStartIndex + 1;

                    int fixLength2 = fixLength - 4;

                    // When the stored length is 4 or less, the size is not positive and
                    // GetSubByteArray returns null. No AddressCount, AddressList or per-direction
                    // lists are then stored for this device.
                    byte[] addressArray = GetSubByteArray(param, addressListStartIndex, fixLength2);
                    if (addressArray != null && addressArray.Length > 0)
                    {
                        // 地址总数
                        int totalAddressNum = inputNum + outputNum;
                        deviceJToken["AddressCount"] = totalAddressNum;

                        // This ModuleCount is provisional; the final pass overwrites it with the
                        // number of modules actually built.
                        deviceJToken["ModuleCount"] = totalAddressNum;

                        int[] allAddressArray = new int[totalAddressNum];
                        for (int x = 0; x < totalAddressNum; x++)
                        {
                            int aOffset = 2 * x;

                            // Each address entry is 2 bytes, little-endian, read from the start of
                            // the address slice.
                            int aValue = LittleEndianToInt(GetSubByteArray(addressArray, aOffset, 2));

                            // Stored addresses carry a 0x8000 bias. For example, bytes 05 80 read
                            // as 32773 and become 5; a stored value below 32768 comes out
                            // negative.
                            aValue = aValue - 32768;

                            allAddressArray[x] = aValue;
                        }
                        // AddressList keeps every decoded address, inputs first and then outputs.
                        JArray allAddressJArray = JArray.FromObject(allAddressArray);
                        deviceJToken["AddressList"] = allAddressJArray;

                        // Inputs occupy the first inputNum slots. k ends at inputNum, or stays 0
                        // when there are no inputs, and becomes the first output index.
                        int k = 0;
                        // 第一个
                        if (inputNum > 0)
                        {
                            int[] inputAddressArray = new int[inputNum];

                            while (k < inputNum)
                            {
                                inputAddressArray[k] = allAddressArray[k];
                                k++;
                            }

                            JArray inputAddressJArray = JArray.FromObject(inputAddressArray);

                            deviceJToken["InputAddressList"] = inputAddressJArray;
                        }

                        if (outputNum > 0)
                        {
                            int[] outputAddressArray = new int[outputNum];

                            int aIndex = 0;
                            int bIndex = k;

                            // Example: inputNum 2 and outputNum 3 give inputs from indexes 0 and 1
                            // and outputs from 2, 3 and 4. The bIndex bound keeps the copy inside
                            // allAddressArray, and any unfilled tail of outputAddressArray stays
                            // 0.
                            while (aIndex < outputNum && bIndex < totalAddressNum)
                            {
                                outputAddressArray[aIndex] = allAddressArray[bIndex];
                                aIndex++;
                                bIndex++;
                            }

                            JArray outputAddressJArray = JArray.FromObject(outputAddressArray);

                            deviceJToken["OutputAddressList"] = outputAddressJArray;
                        }
                    }


                }

                // 获取模块包列表
                for (int i = 0; i < deviceCount; i++)
                {
                    // Module packs need IdentifierList and the address lists from the earlier
                    // passes. TFCI720 devices use the injected parser instead, and a null or empty
                    // result leaves ModulePackList absent.
                    JToken deviceJToken = jTokens[i];

                    JArray modulePackJArray = null;

                    String category = deviceJToken.Value<String>("Category");

                    // Category is compared directly, so a device with no Category goes to the
                    // default builder.
                    if (category == "TFCI720")
                    {
                        modulePackJArray = CI720DeviceParser.GetModulePackList(deviceJToken);
                    }
                    else
                    {
                        modulePackJArray = GetDefaultModulePackList(deviceJToken);
                    }

                    if (modulePackJArray != null && modulePackJArray.Count > 0)
                    {
                        deviceJToken["ModulePackList"] = modulePackJArray;
                    }
                }

                // jTokens is never null here; this check only turns a zero device count into the
                // null return.
                if (jTokens != null && jTokens.Length > 0)
                {
                    JArray jArray = new JArray();
                    for (int i = 0; i < jTokens.Length; i++)
                    {
                        JToken deviceJToken = jTokens[i];

                        // OrderNumber is the zero-based index of the device in the tables.
                        deviceJToken["OrderNumber"] = i;

                        // ModuleCount is recounted as the total size of OutputModuleList and
                        // InputModuleList across all packs, and a device without packs gets 0. For
                        // example, packs holding 1+0, 0+1 and 1+1 modules give 4.
                        int moduleCount = 0;

                        JArray modulePackJArray = deviceJToken["ModulePackList"] as JArray;

                        if (modulePackJArray != null && modulePackJArray.Count > 0)
                        {
                            foreach (JToken modulePackJToken in modulePackJArray)
                            {
                                JArray outputJArray = modulePackJToken["OutputModuleList"] as JArray;
                                if (outputJArray != null && outputJArray.Count > 0)
                                {
                                    moduleCount = moduleCount + outputJArray.Count;
                                }

                                JArray inputJArray = modulePackJToken["InputModuleList"] as JArray;
                                if (inputJArray != null && inputJArray.Count > 0)
                                {
                                    moduleCount = moduleCount + inputJArray.Count;
                                }
                            }
                        }

                        deviceJToken["ModuleCount"] = moduleCount;

                        jArray.Add(deviceJToken);
                    }

                    return jArray;
                }
            }
            return null;
        }

        // Saves the bytes to filePath, creating the parent directory first. A null or empty array
        // instead deletes an existing file at that path, and a null or empty path does nothing.
        // Exceptions in either branch are logged through Debug and not rethrown.
        public void Write(byte[] param, String filePath)
        {
            if (filePath != null && filePath.Length > 0)
            {
                if (param != null && param.Length > 0)
                {
                    try
                    {
                        // GetParent gives the containing directory. CreateDirectory also creates
                        // any missing ancestors, and WriteAllBytes replaces an existing file.
                        String directoryPath = Directory.GetParent(filePath).FullName;
                        if (!Directory.Exists(directoryPath))
                        {
                            Directory.CreateDirectory(directoryPath);
                        }

                        File.WriteAllBytes(filePath, param);
                    }
                    catch (Exception ex)
                    {
                        Debug.WriteLine("错误：导入NXD文件时发生错误");
                        Debug.WriteLine(ex.Message);
                        Debug.WriteLine(ex.StackTrace);
                    }
                }
                else
                {
                    if (File.Exists(filePath))
                    {
                        // 删除
                        try
                        {
                            File.Delete(filePath);
                        }
                        catch (Exception ex)
                        {
                            Debug.WriteLine("错误：删除NXD文件时发生错误");
                            Debug.WriteLine(ex.Message);
                            Debug.WriteLine(ex.StackTrace);
                        }
                    }
                }
            }
        }

        // Deletes the file at the given path if it exists. Null, empty or nonexistent paths are
        // ignored, and a failed delete is only logged.
        public void Clear(String param)
        {
            if (param != null && param.Length > 0)
            {
                if (File.Exists(param))
                {
                    // 删除
                    try
                    {
                        File.Delete(param);
                    }
                    catch (Exception ex)
                    {
                        Debug.WriteLine("错误：删除NXD文件时发生错误");
                        Debug.WriteLine(ex.Message);
                        Debug.WriteLine(ex.StackTrace);
                    }
                }
            }
        }

        // Copies length bytes starting at startIndex into a new array of exactly that length.
        // Returns null when startIndex is negative or not below source.Length, or when length is
        // not positive. If the range runs past the end of source, the copy stops there and the
        // rest stays zero: source length 10, start 8, length 4 gives bytes 8 and 9 followed by two
        // zeros.
        private byte[] GetSubByteArray(byte[] source, int startIndex, int length)
        {
            if (startIndex >= 0 && startIndex < source.Length && length > 0)
            {
                byte[] result = new byte[length];

                int i = 0;
                int sourceIndex = startIndex;
                int endIndex = startIndex + length;
                while (sourceIndex < source.Length && sourceIndex < endIndex && i < length)
                {
                    result[i] = source[sourceIndex];
                    i++;
                    sourceIndex++;
                }

                return result;
            }
            return null;
        }

        /// <summary>
        /// 小端序的字节数组转Int
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        private int LittleEndianToInt(byte[] param)
        {
            // Bytes after the fourth are ignored and missing ones count as zero, so one- and
            // two-byte slices read as unsigned values: {0x34, 0x12} gives 0x1234 = 4660. A full
            // four-byte value with the top bit set becomes a negative int.
            int value;
            byte[] bb = new byte[4];
            for (int i = 0; i < param.Length && i < 4; i++)
            {
                bb[i] = param[i];
            }
            value = (bb[3] << 24) |
                     (bb[2] << 16) |
                     (bb[1] << 8) |
                     (bb[0]);
            return value;
        }

        // Builds a string from a fixed-size field, stopping at the first zero byte. Returns null
        // for null or empty input, or when the first byte is zero.
        private String GetStringFromByteArray(byte[] param)
        {
            if (param != null && param.Length > 0)
            {
                List<char> cvList = new List<char>();
                for (int i = 0; i < param.Length; i++)
                {
                    byte b = param[i];
                    // Convert.ToChar(byte) maps each byte to the char with the same numeric value,
                    // 0 to 255, without any multibyte decoding.
                    char c = Convert.ToChar(b);
                    if (c != 0x00)
                    {
                        cvList.Add(c);
                    }
                    else
                    {
                        break;
                    }
                }
                if (cvList != null && cvList.Count > 0)
                {
                    return new String(cvList.ToArray());
                }
            }
            return null;
        }

        // Formats an array of integers as a bracketed, comma-separated string, for example [128,
        // 71]; null or empty input gives []. Used for the ModuleType text of packs and modules.
        private String GetModuleTypeListStr(JArray jArray)
        {
            String result = null;
            StringBuilder sb = new StringBuilder("[");
            if (jArray != null && jArray.Count > 0)
            {
                List<int> toList = jArray.ToObject<List<int>>();

                if (toList != null && toList.Count > 0)
                {
                    StringBuilder sb2 = new StringBuilder();
                    foreach (int value in toList)
                    {
                        if (sb2.Length > 0)
                        {
                            sb2.Append(", ");
                        }
                        sb2.Append(value);
                    }
                    if (sb2.Length > 0)
                    {
                        sb.Append(sb2.ToString());
                    }
                }
            }
            sb.Append("]");

            result = sb.ToString();

            return result;
        }

        /// <summary>
        /// 获取标识符数据
        /// </summary>
        /// <param name="deviceJToken"></param>
        /// <param name="fileByteArray"></param>
        /// <param name="identifierStartIndex"></param>
        private void GetDefaultIdentifierList(in JToken deviceJToken, in byte[] fileByteArray, in int identifierStartIndex)
        {
            // Reads the identifier block: a 2-byte length that includes itself, followed by length
            // minus 2 identifier bytes. Stores IdentifierDataLength, and IdentifierList when at
            // least one byte follows. The in modifier only prevents reassigning the reference; the
            // device object is still changed.
            int identifierLength = LittleEndianToInt(GetSubByteArray(fileByteArray, identifierStartIndex, 2));
            deviceJToken["IdentifierDataLength"] = identifierLength;

            int fixLength = identifierLength - 2;

            int real = identifierStartIndex + 2;

            // A stored length of 2 or less gives a non-positive size, so GetSubByteArray returns
            // null and IdentifierList is not set. GetDefaultModulePackList later returns null for
            // such a device.
            byte[] identifierArray = GetSubByteArray(fileByteArray, real, fixLength);

            if (identifierArray != null && identifierArray.Length > 0)
            {

                JArray identifierJArray = new JArray();

                // bOrderNumber advances once per loop iteration, including for 0x00 bytes, so
                // Position counts slots in the identifier data: bytes 00 13 give one entry with
                // Position 1. A multi-byte group uses a single position.
                int bOrderNumber = 0;
                int i = 0;
                while (i < identifierArray.Length)
                {
                    byte aByte = identifierArray[i];

                    JToken identifierJToken = new JObject();

                    identifierJToken["Position"] = bOrderNumber;

                    // A leading 0x80 means the following byte describes an output. The pair
                    // becomes one entry, and the loop moves past both bytes.
                    if (aByte == 0x80)
                    {
                        // 128
                        // 标识下标对象已索引，切换到索引输出。
                        identifierJToken["IOType"] = DPChannelIOTypeEnum.OutputTypeStr;

                        List<int> identifierList = new List<int>();

                        identifierList.Add(aByte);

                        JToken inOutIdentifierJToken = new JObject();

                        inOutIdentifierJToken["IOType"] = DPChannelIOTypeEnum.OutputTypeStr;

                        // 下一个字节
                        i = i + 1;

                        byte nextByte = identifierArray[i];
                        identifierList.Add(nextByte);

                        bool isCON = false;
                        // Bit 7 of the descriptor sets IsCON. The key is written only when true,
                        // so readers find it absent rather than false.
                        if ((nextByte & 0b_1000_0000) == 0b_1000_0000)
                        {
                            isCON = true;

                            inOutIdentifierJToken["IsCON"] = isCON;
                        }

                        String dataType = null;

                        // Bit 6 selects analog with data type INT. Otherwise the signal is
                        // digital, with data type BYTE when IsCON is set and BOOL when it is not.
                        if ((nextByte & 0b_0100_0000) == 0b_0100_0000)
                        {
                            dataType = "INT";

                            inOutIdentifierJToken["SignalType"] = DPChannelSignalTypeEnum.AnalogSignalStr;
                        }
                        else
                        {
                            inOutIdentifierJToken["SignalType"] = DPChannelSignalTypeEnum.DigitalSignalStr;

                            if (isCON)
                            {
                                dataType = "BYTE";
                            }
                            else
                            {
                                dataType = "BOOL";
                            }
                        }

                        inOutIdentifierJToken["DataType"] = dataType;

                        // The low six bits hold the channel count minus one, and BOOL counts are
                        // multiplied by 8. For example, 0x47 gives an analog INT with 8 channels,
                        // and 0x03 gives a digital BOOL with 32 channels.
                        int channelCount = nextByte & 0b_0011_1111;
                        channelCount++;

                        if (dataType == "BOOL")
                        {
                            channelCount = channelCount * 8;
                        }
                        inOutIdentifierJToken["ChannelCount"] = channelCount;

                        // In the 0x80 and 0x40 branches, the sub-entry's ModuleTypeList holds both
                        // bytes, the lead byte and the descriptor, the same as the outer entry.
                        JArray identifierJArray2 = JArray.FromObject(identifierList);
                        inOutIdentifierJToken["ModuleTypeList"] = identifierJArray2;

                        var inOutIdentifierJArray = new JArray();
                        inOutIdentifierJArray.Add(inOutIdentifierJToken);
                        identifierJToken["OutputIdentifierList"] = inOutIdentifierJArray;

                        identifierJToken["ModuleTypeList"] = JArray.FromObject(identifierList);

                        identifierJArray.Add(identifierJToken);
                    }
                    else if (aByte == 0x40)
                    {
                        // 64
                        // 标识下标对象已索引，切换到索引输入。
                        identifierJToken["IOType"] = DPChannelIOTypeEnum.InputTypeStr;

                        // Decodes the same way as the 0x80 branch, but the entry is an input
                        // stored under InputIdentifierList. For example, 0x40 0x83 gives a digital
                        // BYTE input with IsCON and 4 channels.
                        List<int> identifierList = new List<int>();

                        identifierList.Add(aByte);

                        JToken inOutIdentifierJToken = new JObject();

                        inOutIdentifierJToken["IOType"] = DPChannelIOTypeEnum.InputTypeStr;

                        // 下一个字节
                        i = i + 1;

                        byte nextByte = identifierArray[i];
                        identifierList.Add(nextByte);

                        bool isCON = false;
                        if ((nextByte & 0b_1000_0000) == 0b_1000_0000)
                        {
                            isCON = true;

                            inOutIdentifierJToken["IsCON"] = isCON;
                        }

                        String dataType = null;

                        if ((nextByte & 0b_0100_0000) == 0b_0100_0000)
                        {
                            inOutIdentifierJToken["SignalType"] = DPChannelSignalTypeEnum.AnalogSignalStr;
                            dataType = "INT";
                        }
                        else
                        {
                            inOutIdentifierJToken["SignalType"] = DPChannelSignalTypeEnum.DigitalSignalStr;
                            if (isCON)
                            {
                                dataType = "BYTE";
                            }
                            else
                            {
                                dataType = "BOOL";
                            }
                        }
                        inOutIdentifierJToken["DataType"] = dataType;

                        int channelCount = nextByte & 0b_0011_1111;
                        channelCount++;
                        if (dataType == "BOOL")
                        {
                            channelCount = channelCount * 8;
                        }
                        inOutIdentifierJToken["ChannelCount"] = channelCount;

                        JArray identifierJArray2 = JArray.FromObject(identifierList);
                        inOutIdentifierJToken["ModuleTypeList"] = identifierJArray2;

                        var inOutIdentifierJArray = new JArray();
                        inOutIdentifierJArray.Add(inOutIdentifierJToken);
                        identifierJToken["InputIdentifierList"] = inOutIdentifierJArray;

                        identifierJToken["ModuleTypeList"] = JArray.FromObject(identifierList);

                        identifierJArray.Add(identifierJToken);
                    }
                    else if (aByte == 0xC0)
                    {
                        // 192
                        // 标识下标对象已索引，切换到索引输出和输入。 指示输入和输出输出值。
                        identifierJToken["IOType"] = DPChannelIOTypeEnum.InputAndOutputTypeStr;

                        // A leading 0xC0 is followed by two descriptors, output first and then
                        // input. The entry gets IOType InputAndOutput and one sub-entry under each
                        // list. Its ModuleTypeList holds all three bytes, while each sub-entry
                        // keeps only its own descriptor byte.
                        List<int> identifierList = new List<int>();
                        identifierList.Add(aByte);

                        // 输出

                        JToken inOutIdentifierJToken = new JObject();
                        inOutIdentifierJToken["IOType"] = DPChannelIOTypeEnum.OutputTypeStr;


                        // 下一个字节
                        i = i + 1;

                        // The loop index is moved onto the output descriptor here and onto the
                        // input descriptor below, then past both at the end of the iteration, so
                        // the whole 3-byte group takes one Position.
                        byte nextByte = identifierArray[i];
                        identifierList.Add(nextByte);

                        List<int> identifierList1 = new List<int>();
                        identifierList1.Add(nextByte);

                        bool isCON = false;
                        if ((nextByte & 0b_1000_0000) == 0b_1000_0000)
                        {
                            isCON = true;

                            inOutIdentifierJToken["IsCON"] = isCON;
                        }

                        String dataType = null;

                        if ((nextByte & 0b_0100_0000) == 0b_0100_0000)
                        {
                            inOutIdentifierJToken["SignalType"] = DPChannelSignalTypeEnum.AnalogSignalStr;
                            dataType = "INT";
                        }
                        else
                        {
                            inOutIdentifierJToken["SignalType"] = DPChannelSignalTypeEnum.DigitalSignalStr;
                            if (isCON)
                            {
                                dataType = "BYTE";
                            }
                            else
                            {
                                dataType = "BOOL";
                            }
                        }
                        inOutIdentifierJToken["DataType"] = dataType;

                        // Uses the same six-bit count as the single-direction branches: 0xC0 0x41
                        // 0x07 gives an INT output with 2 channels and a BOOL input with 64
                        // channels.
                        int channelCount = nextByte & 0b_0011_1111;
                        channelCount++;
                        if (dataType == "BOOL")
                        {
                            channelCount = channelCount * 8;
                        }
                        inOutIdentifierJToken["ChannelCount"] = channelCount;

                        JArray identifierJArray1 = JArray.FromObject(identifierList1);
                        inOutIdentifierJToken["ModuleTypeList"] = identifierJArray1;

                        var inOutIdentifierJArray = new JArray();
                        inOutIdentifierJArray.Add(inOutIdentifierJToken);
                        identifierJToken["OutputIdentifierList"] = inOutIdentifierJArray;

                        // 输入

                        JToken inOutIdentifierJToken2 = new JObject();
                        inOutIdentifierJToken2["IOType"] = DPChannelIOTypeEnum.InputTypeStr;

                        // 下一个字节
                        i = i + 1;

                        byte nextByte2 = identifierArray[i];
                        identifierList.Add(nextByte2);

                        List<int> identifierList2 = new List<int>();
                        identifierList2.Add(nextByte2);

                        bool isCON2 = false;
                        if ((nextByte2 & 0b_1000_0000) == 0b_1000_0000)
                        {
                            isCON2 = true;

                            inOutIdentifierJToken2["IsCON"] = isCON2;
                        }
                        String dataType2 = null;

                        if ((nextByte2 & 0b_0100_0000) == 0b_0100_0000)
                        {
                            inOutIdentifierJToken2["SignalType"] = DPChannelSignalTypeEnum.AnalogSignalStr;
                            dataType2 = "INT";
                        }
                        else
                        {
                            inOutIdentifierJToken2["SignalType"] = DPChannelSignalTypeEnum.DigitalSignalStr;
                            if (isCON2)
                            {
                                dataType2 = "BYTE";
                            }
                            else
                            {
                                dataType2 = "BOOL";
                            }
                        }
                        inOutIdentifierJToken2["DataType"] = dataType2;

                        int channelCount2 = nextByte2 & 0b_0011_1111;
                        channelCount2++;
                        if (dataType2 == "BOOL")
                        {
                            channelCount2 = channelCount2 * 8;
                        }
                        inOutIdentifierJToken2["ChannelCount"] = channelCount2;

                        JArray identifierJArray2 = JArray.FromObject(identifierList2);
                        inOutIdentifierJToken2["ModuleTypeList"] = identifierJArray2;

                        var inOutIdentifierJArray2 = new JArray();
                        inOutIdentifierJArray2.Add(inOutIdentifierJToken2);
                        identifierJToken["InputIdentifierList"] = inOutIdentifierJArray2;

                        identifierJToken["ModuleTypeList"] = JArray.FromObject(identifierList);

                        identifierJArray.Add(identifierJToken);
                    }
                    else if (aByte == 0x00)
                    {
                        // 0 不在这里检查连接
                    }
                    else
                    {
                        // Any other non-zero byte is a single-byte descriptor whose bits 4 and 5
                        // give the direction. With both bits set, the one byte describes an output
                        // and an input of the same shape.
                        if ((aByte & 0b_0011_0000) == 0b_0011_0000)
                        {
                            // 48
                            // 标识下标对象已索引，切换到索引输出和输入。 指示输入和输出输出值。
                            identifierJToken["IOType"] = DPChannelIOTypeEnum.InputAndOutputTypeStr;


                            List<int> inIdentifierList = new List<int>();
                            inIdentifierList.Add(aByte);

                            JToken inIdentifierJToken = new JObject();
                            // inIdentifierJToken holds the output sub-entry: its IOType is Output
                            // and it is stored under OutputIdentifierList. outIdentifierJToken
                            // below holds the input one.
                            inIdentifierJToken["IOType"] = DPChannelIOTypeEnum.OutputTypeStr;

                            // The output view clears bit 4 and the input view clears bit 5. For
                            // example, 0x31 gives 0x21 and 0x11, and the entry's ModuleTypeList
                            // becomes [49, 33, 17].
                            byte outByte = (byte)(aByte & 0b_1110_1111);
                            inIdentifierList.Add(outByte);

                            List<int> outIdentifierList = new List<int>();
                            outIdentifierList.Add(outByte);

                            bool isCON = false;
                            if ((outByte & 0b_1000_0000) == 0b_1000_0000)
                            {
                                isCON = true;

                                inIdentifierJToken["IsCON"] = isCON;
                            }

                            String dataType = null;

                            if ((outByte & 0b_0100_0000) == 0b_0100_0000)
                            {
                                inIdentifierJToken["SignalType"] = DPChannelSignalTypeEnum.AnalogSignalStr;
                                dataType = "INT";
                            }
                            else
                            {
                                inIdentifierJToken["SignalType"] = DPChannelSignalTypeEnum.DigitalSignalStr;
                                if (isCON)
                                {
                                    dataType = "BYTE";
                                }
                                else
                                {
                                    dataType = "BOOL";
                                }
                            }
                            inIdentifierJToken["DataType"] = dataType;

                            // Single-byte descriptors use only the low four bits for the count,
                            // because bits 4 and 5 carry the direction: 0x31 gives (1 + 1) × 8 =
                            // 16 BOOL channels on each side.
                            int channelCount = outByte & 0b_0000_1111;
                            channelCount++;
                            if (dataType == "BOOL")
                            {
                                channelCount = channelCount * 8;
                            }
                            inIdentifierJToken["ChannelCount"] = channelCount;

                            JArray identifierJArray1 = JArray.FromObject(outIdentifierList);
                            inIdentifierJToken["ModuleTypeList"] = identifierJArray1;

                            var inIdentifierJArray = new JArray();
                            inIdentifierJArray.Add(inIdentifierJToken);
                            identifierJToken["OutputIdentifierList"] = inIdentifierJArray;


                            JToken outIdentifierJToken = new JObject();
                            outIdentifierJToken["IOType"] = DPChannelIOTypeEnum.InputTypeStr;

                            byte inByte = (byte)(aByte & 0b_1101_1111);
                            inIdentifierList.Add(inByte);

                            List<int> inIdentifierList1 = new List<int>();
                            inIdentifierList1.Add(inByte);

                            bool isCON2 = false;
                            if ((inByte & 0b_1000_0000) == 0b_1000_0000)
                            {
                                isCON2 = true;
                                outIdentifierJToken["IsCON"] = isCON2;
                            }
                            String dataType2 = null;

                            if ((inByte & 0b_0100_0000) == 0b_0100_0000)
                            {
                                outIdentifierJToken["SignalType"] = DPChannelSignalTypeEnum.AnalogSignalStr;
                                dataType2 = "INT";
                            }
                            else
                            {
                                outIdentifierJToken["SignalType"] = DPChannelSignalTypeEnum.DigitalSignalStr;
                                if (isCON2)
                                {
                                    dataType2 = "BYTE";
                                }
                                else
                                {
                                    dataType2 = "BOOL";
                                }
                            }
                            outIdentifierJToken["DataType"] = dataType2;

                            int channelCount2 = inByte & 0b_0000_1111;
                            channelCount2++;
                            if (dataType2 == "BOOL")
                            {
                                channelCount2 = channelCount2 * 8;
                            }
                            outIdentifierJToken["ChannelCount"] = channelCount2;

                            JArray identifierJArray2 = JArray.FromObject(inIdentifierList1);
                            outIdentifierJToken["ModuleTypeList"] = identifierJArray2;

                            var outIdentifierJArray = new JArray();
                            outIdentifierJArray.Add(outIdentifierJToken);
                            identifierJToken["InputIdentifierList"] = outIdentifierJArray;

                            JArray identifierJArray3 = JArray.FromObject(inIdentifierList);
                            identifierJToken["ModuleTypeList"] = identifierJArray3;

                            identifierJArray.Add(identifierJToken);
                        }
                        else
                        {
                            // Here at most one of bits 4 and 5 is set. Bit 4 means input and is
                            // tested first.
                            List<int> identifierList = new List<int>();
                            identifierList.Add(aByte);

                            JToken subIdentifierJToken = new JObject();

                            String inOutType = null;

                            if ((aByte & 0b_0001_0000) == 0b_0001_0000)
                            {
                                inOutType = DPChannelIOTypeEnum.InputTypeStr;
                            }
                            else if ((aByte & 0b_0010_0000) == 0b_0010_0000)
                            {
                                inOutType = DPChannelIOTypeEnum.OutputTypeStr;
                            }
                            else
                            {
                                // With neither direction bit set, the sub-entry's IOType is null
                                // and the sub-entry is not attached. The outer entry is still
                                // added, carrying only Position and ModuleTypeList, and the pack
                                // builder later names it with _UNKNOWN.
                                Debug.WriteLine("错误：无法识别的输出类型：" + aByte.ToString("X"));
                            }

                            subIdentifierJToken["IOType"] = inOutType;


                            bool isCON = false;
                            if ((aByte & 0b_1000_0000) == 0b_1000_0000)
                            {
                                isCON = true;

                                subIdentifierJToken["IsCON"] = isCON;
                            }

                            String dataType = null;

                            if ((aByte & 0b_0100_0000) == 0b_0100_0000)
                            {
                                subIdentifierJToken["SignalType"] = DPChannelSignalTypeEnum.AnalogSignalStr;
                                dataType = "INT";
                            }
                            else
                            {
                                subIdentifierJToken["SignalType"] = DPChannelSignalTypeEnum.DigitalSignalStr;
                                if (isCON)
                                {
                                    dataType = "BYTE";
                                }
                                else
                                {
                                    dataType = "BOOL";
                                }
                            }
                            subIdentifierJToken["DataType"] = dataType;

                            // For example, 0x13 is a digital BOOL input with (3 + 1) × 8 = 32
                            // channels, and 0x53 is an analog INT input with 4 channels.
                            int channelCount = aByte & 0b_0000_1111;
                            channelCount++;
                            if (dataType == "BOOL")
                            {
                                channelCount = channelCount * 8;
                            }
                            subIdentifierJToken["ChannelCount"] = channelCount;

                            JArray identifierJArray2 = JArray.FromObject(identifierList);
                            subIdentifierJToken["ModuleTypeList"] = identifierJArray2;

                            var subIdentifierJArray = new JArray();
                            subIdentifierJArray.Add(subIdentifierJToken);

                            if (inOutType == DPChannelIOTypeEnum.OutputTypeStr)
                            {
                                identifierJToken["IOType"] = DPChannelIOTypeEnum.OutputTypeStr;
                                identifierJToken["OutputIdentifierList"] = subIdentifierJArray;
                            }
                            else if (inOutType == DPChannelIOTypeEnum.InputTypeStr)
                            {
                                identifierJToken["IOType"] = DPChannelIOTypeEnum.InputTypeStr;
                                identifierJToken["InputIdentifierList"] = subIdentifierJArray;
                            }
                            else
                            {

                            }

                            JArray identifierJArray1 = JArray.FromObject(identifierList);
                            identifierJToken["ModuleTypeList"] = identifierJArray1;


                            identifierJArray.Add(identifierJToken);
                        }
                    }

                    // Every branch reaches this point, so each iteration consumes one more byte on
                    // top of any descriptor bytes the branch has already stepped over.
                    i = i + 1;
                    bOrderNumber = bOrderNumber + 1;
                }

                // Stored only after the whole block has been walked. A block of only zero bytes
                // yields an empty array rather than no key.
                deviceJToken["IdentifierList"] = identifierJArray;
            }
        }

        // Builds one module pack per IdentifierList entry, in order, giving each pack the next
        // unused address of its direction from InputAddressList and OutputAddressList. Returns
        // null when the device has no IdentifierList or it is empty, and GetDeviceList then leaves
        // ModulePackList out.
        private JArray GetDefaultModulePackList(in JToken deviceJToken)
        {
            // DeviceType is the name string stored by GetDeviceList. If it is missing, the name
            // prefix in the concatenations below is empty.
            String deviceType = deviceJToken.Value<String>("DeviceType");

            JArray identifierJArray = deviceJToken["IdentifierList"] as JArray;
            JArray modulePackJArray = null;
            if (identifierJArray != null && identifierJArray.Count > 0)
            {
                modulePackJArray = new JArray();

                int inputAddressIndex = 0;
                int outputAddressIndex = 0;

                int inputAddressCount = deviceJToken.Value<int>("InputAddressCount");
                int outputAddressCount = deviceJToken.Value<int>("OutputAddressCount");

                int[] inAddressArray = null;
                int[] outAddressArray = null;

                // An address array is loaded only when the matching count is positive and the list
                // exists; otherwise it stays null.
                if (inputAddressCount > 0)
                {
                    JArray inputAddressJArray = deviceJToken["InputAddressList"] as JArray;
                    if (inputAddressJArray != null && inputAddressJArray.Count > 0)
                    {
                        inAddressArray = inputAddressJArray.ToObject<int[]>();
                    }
                }

                if (outputAddressCount > 0)
                {
                    JArray outputAddressJArray = deviceJToken["OutputAddressList"] as JArray;
                    if (outputAddressJArray != null && outputAddressJArray.Count > 0)
                    {
                        outAddressArray = outputAddressJArray.ToObject<int[]>();
                    }
                }

                // orderNumber counts packs without gaps, while Position keeps the identifier slot
                // number, so the two differ after any 0x00 byte.
                int orderNumber = 0;
                foreach (JToken identifierJToken in identifierJArray)
                {
                    JToken jToken = new JObject();

                    String inOutType = identifierJToken.Value<String>("IOType");

                    JArray identifierUIntJArray = identifierJToken["ModuleTypeList"] as JArray;

                    int position = identifierJToken.Value<int>("Position");

                    // The ModuleType text lists every byte of the identifier group, for example
                    // [192, 65, 7] for a 0xC0 group.
                    jToken["ModuleType"] = GetModuleTypeListStr(identifierUIntJArray);

                    JArray outputIdentifierJArray = null;
                    JArray inputIdentifierJArray = null;

                    int outputAddress = 0;
                    int inputAddress = 0;


                    String moduleTypeName = null;

                    // Outputs and inputs use separate cursors. Identifiers Out, In, InAndOut with
                    // outputs [10, 20] and inputs [3, 7] give output 10 and input 0, then input 3
                    // and output 0, then output 20 and input 7. The code expects at least as many
                    // addresses as identifiers of each direction.
                    if (inOutType == DPChannelIOTypeEnum.OutputTypeStr)
                    {
                        moduleTypeName = deviceType + "_OUT";

                        outputAddress = outAddressArray[outputAddressIndex];
                        outputAddressIndex++;

                        outputIdentifierJArray = identifierJToken["OutputIdentifierList"] as JArray;
                    }
                    else if (inOutType == DPChannelIOTypeEnum.InputTypeStr)
                    {
                        moduleTypeName = deviceType + "_IN";
                        inputAddress = inAddressArray[inputAddressIndex];
                        inputAddressIndex++;

                        inputIdentifierJArray = identifierJToken["InputIdentifierList"] as JArray;
                    }
                    else if (inOutType == DPChannelIOTypeEnum.InputAndOutputTypeStr)
                    {
                        moduleTypeName = deviceType + "_INAndOUT";

                        outputAddress = outAddressArray[outputAddressIndex];
                        outputAddressIndex++;

                        outputIdentifierJArray = identifierJToken["OutputIdentifierList"] as JArray;


                        inputAddress = inAddressArray[inputAddressIndex];
                        inputAddressIndex++;

                        inputIdentifierJArray = identifierJToken["InputIdentifierList"] as JArray;
                    }
                    else
                    {
                        // Unknown entries get no address and no module lists, so they add nothing
                        // to the device's ModuleCount.
                        moduleTypeName = deviceType + "_UNKNOWN";
                    }

                    jToken["ModuleTypeName"] = moduleTypeName;
                    jToken["Position"] = position;


                    jToken["IOType"] = inOutType;

                    jToken["OutputAddress"] = outputAddress;
                    jToken["InputAddress"] = inputAddress;

                    jToken["OrderNumber"] = orderNumber;
                    orderNumber++;


                    // Output modules are built before input ones. Each call reads Position and
                    // both addresses back from the pack object, so those keys must be set above
                    // first.
                    if (outputIdentifierJArray != null && outputIdentifierJArray.Count > 0)
                    {
                        JArray oIdentifierModuleJArray = GetDefaultModuleList(deviceJToken, jToken, outputIdentifierJArray);
                        if (oIdentifierModuleJArray != null && oIdentifierModuleJArray.Count > 0)
                        {
                            jToken["OutputModuleList"] = oIdentifierModuleJArray;
                        }
                    }

                    if (inputIdentifierJArray != null && inputIdentifierJArray.Count > 0)
                    {
                        JArray iIdentifierModuleJArray = GetDefaultModuleList(deviceJToken, jToken, inputIdentifierJArray);
                        if (iIdentifierModuleJArray != null && iIdentifierModuleJArray.Count > 0)
                        {
                            jToken["InputModuleList"] = iIdentifierModuleJArray;
                        }
                    }

                    modulePackJArray.Add(jToken);
                }
            }
            return modulePackJArray;
        }
        // Turns each sub-identifier of one direction into a module object carrying a category,
        // per-kind channel counts, addresses and channels. The pack's addresses are copied into
        // locals, and for each module the address of the opposite direction is set to zero.
        private JArray GetDefaultModuleList(in JToken deviceJToken, in JToken modulePackJToken, in JArray identifierJArray)
        {
            String deviceType = deviceJToken.Value<String>("DeviceType");

            int position = modulePackJToken.Value<int>("Position");
            int outputAddress = modulePackJToken.Value<int>("OutputAddress");
            int inputAddress = modulePackJToken.Value<int>("InputAddress");

            JArray moduleJArray = new JArray();

            foreach (JToken identifierJToken in identifierJArray)
            {
                JArray identifierModuleJArray = identifierJToken["ModuleTypeList"] as JArray;

                String signalType = identifierJToken.Value<String>("SignalType");

                String inOutType = identifierJToken.Value<String>("IOType");

                String dataType = identifierJToken.Value<String>("DataType");

                int channelCount = identifierJToken.Value<int>("ChannelCount");

                // The name follows the sub-identifier's own direction, so an InAndOut pack yields
                // one _OUT module and one _IN module. Any other direction leaves the name null.
                String moduleTypeName = null;
                if (inOutType == DPChannelIOTypeEnum.OutputTypeStr)
                {
                    moduleTypeName = deviceType + "_OUT";
                }
                else if (inOutType == DPChannelIOTypeEnum.InputTypeStr)
                {
                    moduleTypeName = deviceType + "_IN";
                }

                String category = null;

                int diCount = 0;
                int doCount = 0;

                int aiCount = 0;
                int aoCount = 0;

                // Category pairs signal type with direction: analog input gives AI, analog output
                // AO, digital input DI and digital output DO. Only the matching one of the four
                // counts is set to channelCount; the rest stay 0. A null IOType matches no case
                // and leaves Category null.
                if (signalType == DPChannelSignalTypeEnum.AnalogSignalStr && inOutType == DPChannelIOTypeEnum.InputTypeStr)
                {
                    // AI Analog input 模拟输入
                    category = "AI";

                    aiCount = channelCount;

                    // An input module reports OutputAddress 0 even when its pack carries an output
                    // address.
                    outputAddress = 0;
                }
                else if (signalType == DPChannelSignalTypeEnum.AnalogSignalStr && inOutType == DPChannelIOTypeEnum.OutputTypeStr)
                {
                    // AO Analog output 模拟输出
                    category = "AO";

                    aoCount = channelCount;

                    inputAddress = 0;
                }
                else if (signalType == DPChannelSignalTypeEnum.DigitalSignalStr && inOutType == DPChannelIOTypeEnum.InputTypeStr)
                {
                    // DI Discrete input 数字输入
                    category = "DI";

                    diCount = channelCount;

                    outputAddress = 0;
                }
                else if (signalType == DPChannelSignalTypeEnum.DigitalSignalStr && inOutType == DPChannelIOTypeEnum.OutputTypeStr)
                {
                    // DO Discrete output 数字输出
                    category = "DO";

                    doCount = channelCount;

                    inputAddress = 0;
                }
                else
                {

                }

                JToken moduleJToken = new JObject();

                // 对应CFC的类型
                moduleJToken["Category"] = category;


                // For a module this lists its descriptor byte, plus the 0x80 or 0x40 lead byte
                // when one was present.
                moduleJToken["ModuleType"] = GetModuleTypeListStr(identifierModuleJArray);

                moduleJToken["ModuleTypeName"] = moduleTypeName;

                moduleJToken["Position"] = position;

                moduleJToken["SignalType"] = signalType;
                moduleJToken["IOType"] = inOutType;

                moduleJToken["DataType"] = dataType;

                moduleJToken["ChannelCount"] = channelCount;

                moduleJToken["DOCount"] = doCount;
                moduleJToken["DICount"] = diCount;

                moduleJToken["AOCount"] = aoCount;
                moduleJToken["AICount"] = aiCount;

                moduleJToken["OutputAddress"] = outputAddress;
                moduleJToken["InputAddress"] = inputAddress;

                // Channels are built from the keys just stored on moduleJToken, so those
                // assignments must come first. No ChannelList key is written when there are no
                // channels.
                JArray channelJArray = GetDefaultChannelList(moduleJToken);
                if (channelJArray != null)
                {
                    moduleJToken["ChannelList"] = channelJArray;
                }
                moduleJArray.Add(moduleJToken);
            }

            return moduleJArray;
        }

        // Lays out channelCount channels with consecutive bit addresses, starting at the module's
        // byte address times 8 and stepping by the width of DataType. Returns null when
        // channelCount is zero or less.
        private JArray GetDefaultChannelList(in JToken moduleJToken)
        {
            String ioType = moduleJToken.Value<String>("IOType");

            String dataType = moduleJToken.Value<String>("DataType");

            int channelCount = moduleJToken.Value<int>("ChannelCount");

            int outAddress = moduleJToken.Value<int>("OutputAddress");
            int inAddress = moduleJToken.Value<int>("InputAddress");

            JArray jArray = null;
            // 判断通道个数
            if (channelCount > 0)
            {
                jArray = new JArray();

                int builvalue = 0;

                // Outputs count from OutputAddress and inputs from InputAddress. Any other IOType
                // starts at bit 0.
                if (ioType == DPChannelIOTypeEnum.OutputTypeStr)
                {
                    builvalue = outAddress;
                }
                else if (ioType == DPChannelIOTypeEnum.InputTypeStr)
                {
                    builvalue = inAddress;
                }
                else
                {
                    builvalue = 0;
                }

                // Width in bits: 1 for BOOL, 16 for INT, and 8 for BYTE or for any other or null
                // DataType.
                int typeLength = 8;

                if (dataType == "BOOL")
                {
                    typeLength = 1;
                }
                else if (dataType == "INT")
                {
                    typeLength = 16;
                }
                else
                {
                    // BYTE
                }

                // 地址 用BIT表示的
                int startAddress = builvalue * 8;

                // For example, a BOOL output at address 5 with 16 channels gets bit addresses 40
                // to 55. An INT input at address 10 with 4 channels gets 80, 96, 112 and 128.
                for (int i = 0; i < channelCount; i++)
                {
                    JToken channelJToken = new JObject();

                    channelJToken["DataType"] = dataType;

                    // Every channel starts with OPC set to false.
                    channelJToken["OPC"] = false;

                    channelJToken["OrderNumber"] = i;

                    channelJToken["Address"] = startAddress;

                    jArray.Add(channelJToken);

                    startAddress = startAddress + typeLength;
                }
            }

            if (jArray != null && jArray.Count > 0)
            {
                return jArray;
            }
            return null;
        }


    }
}
