/*
 * Builds one network-port record for a remote device by asking five other remote-control services
 * in turn, passing each the same device address. H gives the name, C the IP address, D the subnet
 * mask, E the gateway and A the MAC address. Each reply is a JSON object with an Error flag and
 * one data field. The first reply that is null or flags an error stops the chain. The merged
 * object then reports Error true with only the fields gathered before that point.
 */
using System;

using NLog;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;


namespace ValriNia.P600.Remoter.Impl
{
    /**
     * PL620以太网B区G组远程操控服务实现类接口.
     */
    [Obsolete]
    public class PU620ETHBAGRemoterImpl : IPU620ETHBAGRemoter
    {

        ///////////////////////////////////////////////////////////////////////////////////////////////////
        // 静态属性

        //Logger
        private static Logger log = LogManager.GetCurrentClassLogger();


        ///////////////////////////////////////////////////////////////////////////////////////////////////
        // 属性

        //A组远程操控服务
        [AppResource("PU620ETHBAARemoter")]
        public IPU620ETHBAARemoter ETHAService;

        //C组远程操控服务
        public IPU620ETHBACRemoter ETHCService;

        //D组远程操控服务
        public IPU620ETHBADRemoter ETHDService;
        
        //E组远程操控服务
        public IPU620ETHBAERemoter ETHEService;
        
        //H组远程操控服务
        [AppResource("PU620ETHBAHRemoter")]
        public IPU620ETHBAHRemoter ETHHService;


        ///////////////////////////////////////////////////////////////////////////////////////////////////
        // 方法

        /**
         * 获取以太网B区G组网络端口.
         * 
         * @param param 远程设备的IP地址
         * @return 网络端口JSON对象[Name,IPAddress,SubNetMask,Gateway,MACAddress]
         */
        public JToken GetETH(string param)
        {
            // The local flag starts true and becomes false only after the fifth reply, the MAC
            // address, has passed its checks. Every earlier exit leaves it true.
            log.Debug("获取网络端口...");

            //Error
            bool e = true;

            //ETH Name
            string ethName = null;

            //ETH IPAddress
            string ethIPAddress = null;

            //ETH SubNetMask
            string ethSubNetMask = null;

            //ETH Gateway
            string ethGateway = null;

            //ETH MACAddress
            string ethMACAddress = null;

            //获取网络端口名称
            JToken ethName_json = this.ETHHService.GetName(param);
            // A null name reply skips every later call, so the result carries Error true and all
            // five fields null.
            if (ethName_json != null)
            {
                //Error
                bool name_e = ethName_json.Value<bool>("Error");
                // Jumping to E2 keeps any values already read. For example, if the subnet mask
                // reply flags an error, Name and IPAddress are still returned alongside Error
                // true.
                if (name_e) goto E2;

                //Data: Name
                ethName = ethName_json.Value<string>("Name");


                //获取网络端口IP地址
                JToken ethIPAddress_json = this.ETHCService.GetIPAddress(param);
                if (ethIPAddress_json == null) goto E2;

                //Error
                bool ipAddress_e = ethIPAddress_json.Value<bool>("Error");
                if (ipAddress_e) goto E2;

                //Data: IPAddress
                ethIPAddress = ethIPAddress_json.Value<string>("IPAddress");


                //获取网络端口子网掩码
                JToken ethSubNetMask_json = this.ETHDService.GetSubNetMask(param);
                if (ethSubNetMask_json == null) goto E2;

                //Error
                bool subNetMask_e = ethSubNetMask_json.Value<bool>("Error");
                if (subNetMask_e) goto E2;

                //Data: SubNetMask
                ethSubNetMask = ethSubNetMask_json.Value<string>("SubNetMask");


                //获取网络端口网关
                JToken ethGateway_json = this.ETHEService.GetGateway(param);
                if (ethGateway_json == null) goto E2;

                //Error
                bool gateway_e = ethGateway_json.Value<bool>("Error");
                if (gateway_e) goto E2;

                //Data: Gateway
                ethGateway = ethGateway_json.Value<string>("Gateway");

                //获取网络端口MAC地址
                JToken ethMACAddress_json = this.ETHAService.GetMACAddress(param);
                if (ethMACAddress_json == null) goto E2;

                //Error
                bool macAddress_e = ethMACAddress_json.Value<bool>("Error");
                if (macAddress_e) goto E2;

                //Data: MACAddress
                e = false;
                // Error is cleared before the MAC value is read. Success therefore depends only on
                // the five replies being non-null with Error false, not on whether MACAddress is
                // present.
                ethMACAddress = ethMACAddress_json.Value<string>("MACAddress");
            //Label
            E2:;
            }

            //返回数据对象
            JObject result = new JObject();
            // Every key is written even when its step was never reached, leaving that value null,
            // so callers always see the same set of keys.
            result["Error"] = e;
            result["Name"] = ethName;
            result["IPAddress"] = ethIPAddress;
            result["SubNetMask"] = ethSubNetMask;
            result["Gateway"] = ethGateway;
            result["MACAddress"] = ethMACAddress;

            log.Debug("获取完成");
            return result;
        }
    }
}
