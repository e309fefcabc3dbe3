/*
 * Assembles a full network-port description, made up of name, address, subnet mask, gateway and
 * MAC address, by calling three injected remoters in turn and merging their JSON results. The name
 * comes first, then the address data, then the MAC address. The first failure stops the chain, so
 * later services are not called, and the result keeps whatever fields were already read. Error is
 * false only when all three calls succeed.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;

namespace ValriNia.P600.Remoter.Impl
{
    [AppServiceAttribute(Name = "PU620ETHAAFRemoter", Type = typeof(IPU620ETHAAFRemoter))]
    public class PU620ETHAAFRemoterImpl : IPU620ETHAAFRemoter
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Each service field is filled by AppResource under the named service and starts as null.
        /// GetETH needs all three to be set before it is called.
        /// </summary>
        [AppResource("PU620ETHAAARemoter")]
        public IPU620ETHAAARemoter ETHAService = null;

        [AppResource("PU620ETHAABRemoter")]
        public IPU620ETHAABRemoter ETHBService = null;

        [AppResource("PU620ETHAAHRemoter")]
        public IPU620ETHAAHRemoter ETHHService = null;

        /// <summary>
        /// param is passed unchanged to each service. On a partial failure Error is true, and
        /// fields from calls that already succeeded are still filled in.
        /// </summary>
        public JToken GetETH(string param)
        {
            log.Debug("获取网络端口...");

            bool err = true;
            string name = null;
            string ipaddress = null;
            string subnetmask = null;
            string gateway = null;
            string macaddress = null;

            do
            {
                // 名称
                JToken nameResult = ETHHService.GetName(param);

                if(nameResult == null)
                {
                    break;
                }

                bool nameError = nameResult.Value<bool>("Error");

                if(nameError)
                {
                    break;
                }

                name = nameResult.Value<string>("Name");

                // IP地址、子网掩码和网关
                JToken ethResult = ETHBService.GetETH(param);

                if(ethResult == null)
                {
                    break;
                }

                bool ethError = ethResult.Value<bool>("Error");

                if(ethError)
                {
                    break;
                }

                ipaddress = ethResult.Value<string>("IPAddress");
                subnetmask = ethResult.Value<string>("SubNetMask");
                gateway = ethResult.Value<string>("Gateway");
                
                // MAC地址
                JToken macResult = ETHAService.GetMACAddress(param);

                if(macResult == null)
                {
                    break;
                }

                bool macError = macResult.Value<bool>("Error");

                if(macError)
                {
                    break;
                }

                // Error is cleared only once the MAC call has succeeded, so Error true means one
                // of the three calls failed or returned null.
                err = false;

                macaddress = macResult.Value<string>("MACAddress");
        
            } while (false);

            JToken jToken = new JObject();

            jToken["Error"] = err;
            jToken["Name"] = name;
            jToken["IPAddress"] = ipaddress;
            jToken["SubNetMask"] = subnetmask;
            jToken["Gateway"] = gateway;
            jToken["MACAddress"] = macaddress;

            log.Debug("获取完成");

            return jToken;
        }

    }

}
