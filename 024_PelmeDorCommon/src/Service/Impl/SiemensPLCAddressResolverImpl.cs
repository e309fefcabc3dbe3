/*
 * Validates and normalises Siemens PLC address strings, and builds an address string from a
 * storage area, data type and offsets. To check an address, it parses the text with the general
 * PLC address resolver and asks a configuration endpoint for the prefix entry by name. It then
 * enforces bit and alignment rules and rebuilds a canonical address. To build an address, it asks
 * a separate endpoint for the prefix matching the area and data type and joins that prefix with
 * the offsets. Both methods read the value their Success callback stored once Request() returns.
 */
using System;
using System.Text;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using NLog;
using Newtonsoft.Json.Linq;
using Mimevan.Tools.CSS.Local;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "SiemensPLCAddressResolver", Type = typeof(ISiemensPLCAddressResolver))]
    public class SiemensPLCAddressResolverImpl : ISiemensPLCAddressResolver
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public IEventServerClient ServerClient;
        [AppResource("PLCAddressResolver")]
        public IPLCAddressResolver AddressResolver;

        [AppResource("SiemensPLCAddressPrefixAlias")]
        public ISiemensPLCAddressPrefixAlias AliasService;

        public JToken CheckPLCAddress(String param)
        {
            log.Debug("检查西门子PLC地址是否正确...");

            JToken checkResult = null;

            String completePLCAddress = null;
            String addressPrefix = null;
            String storageArea = null;
            String sizePrefix = null;
            String addrOffset = null;
            String bitOffset = null;

            JToken arr = null;
            // Any exception while parsing is swallowed and treated as an unparseable address, so
            // the method returns null instead of throwing.
            try
            {
                arr = AddressResolver.Check(param);
            }
            catch {
                arr = null;
            }
            if (arr != null)
            {
                addressPrefix = arr.Value<String>("AddressPrefix");
                addrOffset = arr.Value<String>("AddrOffset");
                bitOffset = arr.Value<String>("BitOffset");

                log.Debug("调用配置模块获取西门子PLC地址前缀");
                JToken addressPrefixJToken = null;
                // The result is read after Request() returns. If the Success callback has not
                // stored an entry by then, whether through an error or no match, the prefix counts
                // as invalid and the method returns null.
                ServerClient.CreateRequest("/Config/PLC/Siemens/GetAddressPrefixByName", addressPrefix)
                    .Success(addressPrefixObject => {
                        log.Debug("配置模块成功获取西门子PLC地址前缀");
                        addressPrefixJToken = addressPrefixObject as JToken;
                    }).Error(ex => {
                        log.Error(ex, "配置模块未能成功获取西门子PLC地址前缀");
                    }).Request();

                if (addressPrefixJToken == null)
                {
                    log.Warn("输入的西门子PLC地址的地址前缀不合法");
                }
                else
                {
                    // The entry's Name replaces the parsed prefix, so the rebuilt address uses the
                    // catalogue's spelling.
                    addressPrefix = addressPrefixJToken.Value<String>("Name");
                    storageArea = addressPrefixJToken.Value<String>("StorageArea");
                    sizePrefix = addressPrefixJToken.Value<String>("SizePrefix");

                    // Bit-sized prefixes need a bit offset and build the address as prefix, byte
                    // offset, dot, bit. All other prefixes reject a bit offset, including those
                    // with no size letter such as T and C.
                    if (sizePrefix == "X")
                    {
                        //数据大小是BIT，或者 区域是 I/Q

                        if (bitOffset == null || bitOffset.Length < 1)
                        {
                            //位偏移没有填写
                            log.Warn("位偏移不允许为空");
                        }
                        else
                        {
                            // Converting and printing back strips leading zeros, so "07" becomes
                            // "7". A bit offset above 7 logs a warning and leaves the result null.
                            int bitOffsetSize = Convert.ToInt32(bitOffset);
                            if (bitOffsetSize > 7)
                            {
                                //位偏移大于7了
                                log.Warn("位偏移不允许大于7");
                            }
                            else
                            {
                                bitOffset = bitOffsetSize.ToString();

                                StringBuilder fullAddressBuilder = new StringBuilder(addressPrefix);
                                //区域 I 和 Q 并没有地址偏移
                                if (addrOffset != null && addrOffset.Length > 0)
                                {
                                    addrOffset = Convert.ToInt32(addrOffset).ToString();
                                }
                                else {
                                    // A missing byte offset defaults to 0, so prefix "I" with bit
                                    // offset "7" and no byte offset becomes "I0.7".
                                    addrOffset = "0";
                                }
                                fullAddressBuilder.Append(addrOffset);
                                fullAddressBuilder.Append(".");
                                fullAddressBuilder.Append(bitOffset);
                                //I0.7
                                completePLCAddress = fullAddressBuilder.ToString();
                            }
                        }
                    }
                    else {
                        //数据是 W  D 等
                        if (bitOffset != null && bitOffset.Length > 0)
                        {
                            //位偏移出现了
                            log.Warn("不允许出现位偏移");
                        }
                        else
                        {
                            // Non-bit results report BitOffset as "0" rather than leaving it
                            // empty.
                            bitOffset = "0";
                            // Convert.ToInt32 turns a null string into 0, so "VW" without an
                            // offset passes the even check and becomes "VW0".
                            int addrOffsetSize = Convert.ToInt32(addrOffset);
                            // Word offsets must be even and double-word offsets a multiple of 4.
                            // "VW3" and "VD6" are rejected, while "VW4" and "VD8" pass. Byte
                            // prefixes and prefixes without a size letter have no alignment rule.
                            if (sizePrefix == "W" && addrOffsetSize % 2 != 0)
                            {
                                //必须是偶数开始
                                log.Warn("地址偏移必须是偶数");
                            }
                            else if (sizePrefix == "D" && addrOffsetSize % 4 != 0)
                            {
                                //必须是 4 的 倍数
                                log.Warn("地址偏移必须是4的倍数");
                            }
                            else
                            {
                                addrOffset = addrOffsetSize.ToString();
                                StringBuilder fullAddressBuilder = new StringBuilder(addressPrefix);
                                fullAddressBuilder.Append(addrOffset);

                                completePLCAddress = fullAddressBuilder.ToString();
                            }
                        }
                    }

                    // Every failed rule leaves completePLCAddress null, so this single check
                    // decides between returning a result object and returning null.
                    if (completePLCAddress != null)
                    {
                        checkResult = new JObject();
                        checkResult["PLCAddress"] = completePLCAddress;
                        checkResult["AddressPrefix"] = addressPrefix;
                        checkResult["StorageArea"] = storageArea;
                        checkResult["SizePrefix"] = sizePrefix;
                        checkResult["AddrOffset"] = addrOffset;
                        checkResult["BitOffset"] = bitOffset;
                    }
                }
            }

            log.Debug("检查完成");
            return checkResult;
        }


        /// <summary>
        /// Builds the address without validating the offsets: AddrOffset and BitOffset are appended
        /// as given.
        /// </summary>
        public JToken GetPLCAdderss(JToken param)
        {
            log.Debug("获取西门子PLC地址字符串...");

            String storageArea = param.Value<String>("StorageArea");
            String dataType = param.Value<String>("DataType");
            String addrOffset = param.Value<String>("AddrOffset");
            String bitOffset = param.Value<String>("BitOffset");


            log.Debug("调用配置模块获取西门子PLC数据类型");
            JToken dataTypeJToken = null;

            JToken arg = new JObject();
            arg["StorageArea"] = storageArea;
            arg["DataType"] = dataType;

            ServerClient.CreateRequest("/Config/PLC/Siemens/Transport/GetAddressPrefixByDataType", arg)
                .Success(dataTypeObject => {
                    log.Debug("配置模块成功获取西门子PLC数据类型");
                    dataTypeJToken = dataTypeObject as JToken;
                }).Error(ex => {
                    log.Error(ex, "配置模块未能成功获取西门子PLC数据类型");
                }).Request();

            // Unlike CheckPLCAddress, this method throws when the configuration entry is missing
            // instead of returning null.
            if (dataTypeJToken == null) {
                throw new NullReferenceException("无法获取西门子PLC数据类型");
            }

            String addressPrefix = dataTypeJToken.Value<String>("AddressPrefix");
            String sizePrefix = dataTypeJToken.Value<String>("SizePrefix");

            StringBuilder fullAddressBuilder = new StringBuilder(addressPrefix);
            fullAddressBuilder.Append(addrOffset);
            // Only bit-sized prefixes get a dot and bit. For prefix "I" with AddrOffset "0" and
            // BitOffset "3" the result is "I0.3". For "VW" with AddrOffset "4" it is "VW4", and
            // BitOffset is ignored.
            if (sizePrefix == "X") {
                fullAddressBuilder.Append(".");
                fullAddressBuilder.Append(bitOffset);
            }

            String plcAddress = fullAddressBuilder.ToString();


            // The input is cloned, so the caller's object stays unchanged. The returned object
            // keeps every input field and adds PLCAddress, AddressPrefix and SizePrefix.
            var result = param.DeepClone();
            result["PLCAddress"] = plcAddress;
            result["AddressPrefix"] = addressPrefix;
            result["SizePrefix"] = sizePrefix;

            log.Debug("获取完成");

            return result;
        }
    }
}
