/*
 * Converts between Mitsubishi PLC address strings and their parts. CheckPLCAddress validates a
 * typed address and splits it into prefix, storage area, word offset and bit offset, while
 * GetPLCAdderss builds the address string back from those parts. Both use an event-server client
 * that fetches prefix details from configuration endpoints, and CheckPLCAddress also uses an
 * injected parser for the first split. The numbering rule differs per area: X and Y end in a bit
 * digit from 0 to 7, M uses one running bit number, and other areas have no bit part.
 * CheckPLCAddress signals an invalid address by returning null, while GetPLCAdderss throws when
 * its lookup fails.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Linq;
using System.Text;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "MitsubishiPLCAddressResolver", Type = typeof(IMitsubishiPLCAddressResolver))]
    public class MitsubishiPLCAddressResolverImpl : IMitsubishiPLCAddressResolver
    {

        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Used for the request calls to the configuration endpoints and must be set before either
        /// public method runs.
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// Performs the first, area-independent split of the text into prefix, word offset and bit
        /// offset.
        /// </summary>
        [AppResource("PLCAddressResolver")]
        public IPLCAddressResolver AddressResolver;

        public JToken CheckPLCAddress(string param)
        {
            log.Debug("检查三菱PLC地址是否正确...");

            JToken checkJToken = null;

            string plcAddress = null;
            string addressPrefix = null;
            string storageArea = null;
            string sizePrefix = null;
            string addrOffset = null;
            string bitOffset = null;

            JToken checkResultJToken = null;

            // Any exception from the parser is treated like an unparseable address, so the method
            // returns null instead of throwing.
            try
            {
                checkResultJToken = AddressResolver.Check(param);
            }
            catch
            {
                checkResultJToken = null;
            }


            if (checkResultJToken == null)
            {
                log.Debug("检查完成");
                return checkJToken;
            }

            addressPrefix = checkResultJToken.Value<string>("AddressPrefix");
            addrOffset = checkResultJToken.Value<string>("AddrOffset");
            bitOffset = checkResultJToken.Value<string>("BitOffset");

            // The input must not carry an explicit bit part; for X and Y the bit digit is taken
            // from the last offset digit further down instead.
            if (bitOffset != null && bitOffset.Length > 0)
            {
                log.Warn("这里的逻辑不允许出现位偏移地址");
                log.Debug("检查完成");
                return checkJToken;
            }

            log.Debug("调用配置模块获取三菱PLC地址前缀");

            JToken addressPrefixJToken = null;

            // The Success callback stores the configuration entry. On Error, or when the result is
            // not a JToken, the variable stays null and the check below rejects the address.
            ServerClient.CreateRequest("/Config/PLC/Mitsubishi/GetAddressPrefixByName", addressPrefix)
                .Success(addressPrefixObject =>
                {
                    log.Debug("配置模块成功获取三菱PLC地址前缀");
                    addressPrefixJToken = addressPrefixObject as JToken;


                })
                .Error(ex =>
                {
                    log.Error(ex, "配置模块未能成功获取三菱PLC地址前缀");
                })
                .Request();

            if (addressPrefixJToken == null)
            {
                log.Warn("输入的三菱PLC地址的地址前缀不合法");
                log.Debug("检查完成");
                return checkJToken;
            }

            // From here on, the result carries the configuration entry's Name as its prefix, not
            // the raw text parsed above.
            addressPrefix = addressPrefixJToken.Value<string>("Name");
            storageArea = addressPrefixJToken.Value<string>("StorageArea");
            sizePrefix = addressPrefixJToken.Value<string>("SizePrefix");

            if (addrOffset == null || addrOffset.Length < 1)
            {
                log.Warn("地址偏移不允许为空");
                log.Debug("检查完成");
                return checkJToken;
            }

            if (storageArea == "X" || storageArea == "Y")
            {
                // 根据字母前缀判断区域是否是X或Y
                // 地址偏移最少需要两位，比如 X000，这里的000是地址偏移
                if (addrOffset.Length < 2)
                {
                    log.Warn("地址偏移长度至少是2位，可以包含前导0");
                    log.Debug("检查完成");
                    return checkJToken;
                }

                // 取出地址偏移的最后一位
                bitOffset = addrOffset[addrOffset.Length - 1].ToString();
                addrOffset = addrOffset.Substring(0, addrOffset.Length - 1);

                // A last digit of 8 or 9 is rejected, which fits bit numbering from 0 to 7. A
                // non-digit last character makes Convert.ToInt32 throw FormatException, and
                // nothing here catches it.
                int bitOffsetValue = Convert.ToInt32(bitOffset);
                if (bitOffsetValue < 0 || bitOffsetValue > 7)
                {
                    log.Warn("位偏移地址不合法");
                    log.Debug("检查完成");
                    return checkJToken;
                }

                // Leading zeros are dropped. Offset "017" splits into word "01" and bit "7",
                // giving AddrOffset "1", BitOffset "7" and a PLCAddress of the prefix followed by
                // "17", such as "X17".
                addrOffset = Convert.ToInt32(addrOffset).ToString();

                StringBuilder sbAddr = new StringBuilder(addressPrefix);
                sbAddr.Append(addrOffset);                              // 每8位进位
                sbAddr.Append(bitOffset);

                plcAddress = sbAddr.ToString();

            }
            else if (storageArea == "M")
            {
                // 根据字母前缀判断区域是否是M，M区域不区分字和位
                // M区域的地址偏移是累加的
                int addrOffInt = Convert.ToInt32(addrOffset);
                // An M address is one running bit number. "M100" gives word offset 100 / 8 = 12
                // and bit 100 % 8 = 4, while PLCAddress keeps the original number, "M100".
                int divide = addrOffInt / 8;
                int reset = addrOffInt % 8;

                addrOffset = divide.ToString();     // 字基址偏移
                bitOffset = reset.ToString();       // 位偏移


                StringBuilder sbAddr = new StringBuilder(addressPrefix);
                sbAddr.Append(addrOffInt.ToString());        // 累加模式，直接输出原地址字符串即可
                plcAddress = sbAddr.ToString();
            }
            else
            {
                // 其他地址都不区分位
                // 地址偏移最少需要1位
                bitOffset = "0";
                // Areas such as D have no bit part, so BitOffset is fixed at "0". With prefix D,
                // an offset of "0010" becomes AddrOffset "10" and PLCAddress "D10".
                addrOffset = Convert.ToInt32(addrOffset).ToString();      // 如果是0001这种格式的地址偏移可以转换为1

                StringBuilder sbAddr = new StringBuilder(addressPrefix);
                sbAddr.Append(addrOffset);
                plcAddress = sbAddr.ToString();
            }


            // Reached only when every check above passed; each early return yields null instead.
            checkJToken = new JObject();
            checkJToken["PLCAddress"] = plcAddress;
            checkJToken["AddressPrefix"] = addressPrefix;
            checkJToken["StorageArea"] = storageArea;
            checkJToken["SizePrefix"] = sizePrefix;
            checkJToken["AddrOffset"] = addrOffset;
            checkJToken["BitOffset"] = bitOffset;

            log.Debug("检查完成");

            return checkJToken;
        }

        /// <summary>
        /// Rebuilds an address from StorageArea, DataType, AddrOffset and BitOffset. The prefix
        /// comes from a configuration lookup by area and data type, not from the area name.
        /// </summary>
        public JToken GetPLCAdderss(JToken param)
        {
            log.Debug("获取三菱PLC地址字符串...");

            string StorageArea = param.Value<string>("StorageArea");
            string DataType = param.Value<string>("DataType");
            string AddrOffset = param.Value<string>("AddrOffset");
            string BitOffset = param.Value<string>("BitOffset");


            // 根据存储区域和数据类型匹配PLC地址前缀
            log.Debug("调用配置模块获取三菱PLC数据类型");
            JToken dataTypeJToken = null;

            JToken param2 = new JObject();
            param2["StorageArea"] = StorageArea;
            param2["DataType"] = DataType;

            ServerClient.CreateRequest("/Config/PLC/Mitsubishi/Transport/GetAddressPrefixByDataType", param2)
                .Success(dataTypeObject =>
                {
                    log.Debug("配置模块成功获取三菱PLC数据类型");
                    dataTypeJToken = dataTypeObject as JToken;
                })
                .Error(ex =>
                {
                    log.Error(ex, "配置模块未能成功获取三菱PLC数据类型");
                })
                .Request();

            // A failed lookup throws NullReferenceException here, whereas CheckPLCAddress returns
            // null in the same situation.
            if (dataTypeJToken == null)
            {
                throw new NullReferenceException("无法获取三菱PLC数据类型");
            }

            string AddressPrefix = dataTypeJToken.Value<string>("AddressPrefix");
            string SizePrefix = dataTypeJToken.Value<string>("SizePrefix");

            StringBuilder sbAddr = new StringBuilder(AddressPrefix);

            // X and Y append the word and bit offsets verbatim, so {AddrOffset:"1", BitOffset:"7"}
            // gives the prefix followed by "17", the same string CheckPLCAddress produces.
            if (StorageArea == "X" || StorageArea == "Y")
            {
                // 根据字母前缀判断区域是否是X或Y
                sbAddr.Append(AddrOffset);
                sbAddr.Append(BitOffset);
            }
            else if (StorageArea == "M")
            {
                // 根据字母前缀判断区域是否是M，M区域不区分字和位
                // M区域的地址偏移是累加的
                int addrOffInt = Convert.ToInt32(AddrOffset);
                int bitOffInt = Convert.ToInt32(BitOffset);
                // Inverse of the M split in CheckPLCAddress: word 12 and bit 4 give 12 * 8 + 4 =
                // 100. A missing offset is read as null, and Convert.ToInt32 turns that into 0.
                int sumInt = addrOffInt * 8 + bitOffInt;
                sbAddr.Append(sumInt.ToString());
            }
            else
            {
                // 其他地址都不区分位
                sbAddr.Append(AddrOffset);
            }


            string PLCAddress = sbAddr.ToString();

            // Starts from a clone of the input, so its other fields pass through unchanged and the
            // caller's token is not modified; only three fields are added or overwritten.
            JToken checkJToken = param.DeepClone();
            checkJToken["PLCAddress"] = PLCAddress;
            checkJToken["AddressPrefix"] = AddressPrefix;
            checkJToken["SizePrefix"] = SizePrefix;


            log.Debug("获取完成");

            return checkJToken;
        }



    }
}
