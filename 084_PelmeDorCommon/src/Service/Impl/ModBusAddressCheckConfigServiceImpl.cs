/*
 * Checks a ModBus address entered for a channel and clamps it into the range allowed by its
 * address type and data type. Check calls GetRange, which asks the event server for the data
 * type's Size and derives the lowest and highest start address. Check then fits the given address
 * into that window. Both return JSON objects, and a failed lookup makes Check answer with Result
 * false and no address.
 */
using System;
using Mimevan.Tools.App;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
namespace PelmeDor.Common.Service.Impl
{
    [AppService(Names = new string[] { "ModBusAddressCheckConfigService" }, Types = new Type[] { typeof(IModBusAddressCheckConfigService) })]
    public class ModBusAddressCheckConfigServiceImpl : IModBusAddressCheckConfigService
    {
        private static Logger log = LogManager.GetCurrentClassLogger();
        [AppResource]
        public IEventServerClient ServerClient;
        public JToken Check(JToken param)
        {
            JToken result = null;

            string address = param.Value<string>("Address");

            // A null range means the data type could not be fetched, which falls to the else
            // branch below.
            JToken addrRange = GetRange(param);
            if (addrRange != null)
            {
                result = new JObject();
                result["Result"] = true;

                int minValue = addrRange.Value<int>("MinValue");
                int maxValue = addrRange.Value<int>("MaxValue");
                int trialAddress = 0;
                int checkAddress = 0;
                // A missing or empty address is replaced by the minimum, so AddrType "1" gives
                // "1".
                if (address == null || address.Length < 1)
                {
                    checkAddress = minValue;
                }
                else
                {
                    // int.Parse throws FormatException on non-numeric text and OverflowException
                    // beyond the Int32 range, so the caller must send digits only.
                    trialAddress = int.Parse(address);
                    // Clamps rather than rejects: with MinValue 1 and MaxValue 65533, "70000"
                    // becomes 65533 and "0" becomes 1.
                    if (trialAddress > maxValue)
                    {
                        checkAddress = maxValue;
                    }
                    else if (trialAddress < minValue)
                    {
                        checkAddress = minValue;
                    }
                    else
                    {
                        checkAddress = trialAddress;
                    }
                }
                // After clamping, this fails only when MaxValue is below MinValue and the address
                // was above MaxValue.
                if (checkAddress >= minValue)
                {
                    // DisplayAddress and Address both carry the same clamped value as text.
                    result["DisplayAddress"] = checkAddress.ToString();
                    result["Address"] = checkAddress.ToString();
                }
                else
                {
                    result["Result"] = false;
                }
            }
            else
            {
                result = new JObject();
                result["Result"] = false;
            }
            return result;
        }

        public JToken GetRange(JToken param)
        {
            JToken range = null;
            string addrType = param.Value<string>("AddrType");
            string dataType = param.Value<string>("DataType");
            JToken dataTypeJToken = null;
            // dataTypeJToken is filled only inside the Success callback. If the request fails, the
            // error is logged, the variable stays null and GetRange returns null.
            ServerClient.CreateRequest("/TRSM/GetDataTypeByName", dataType)
            .Success(dataTypeObject => { dataTypeJToken = dataTypeObject as JToken; })
            .Error(ex => { log.Error(ex, "无法获取数据类型"); })
            .Request();

            if (dataTypeJToken != null)
            {
                ulong dataLength = dataTypeJToken.Value<ulong>("Size");
                // Size is divided by 16 to count 16-bit registers, and integer division drops any
                // remainder, so a Size of 8 gives 0 registers.
                ulong registerLength = dataLength / 16;

                range = new JObject();
                // AddrType "0" starts addresses at 0 and "1" at 1, matching the Value codes from
                // ModBusAddrTypeConfigServiceImpl.
                if (addrType == "0")
                {
                    range["MinValue"] = 0;
                }
                else if (addrType == "1")
                {
                    range["MinValue"] = 1;
                }
                else
                {

                }

                long maxLength = (long)(registerLength / 1);
                // The register count is subtracted from 0xFFFF. Size 32 gives 2 registers and a
                // MaxValue of 65533, while any Size below 32 gives 0 or 1 register and the full
                // 65535.
                if (maxLength > 1)
                {
                    range["MaxValue"] = 0xFFFF - maxLength;
                }
                else
                {
                    range["MaxValue"] = (ulong)0xFFFF;
                }
            }
            else
            {
                log.Error("无法获取通道的数据类型");
            }
            return range;
        }
    }
}
