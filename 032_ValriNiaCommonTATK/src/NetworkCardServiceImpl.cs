/*
 * Discovers local network adapters and maps remote IPv4 addresses to the adapter most likely to
 * reach them. GetCardList filters the adapters reported by System.Net.NetworkInformation down to
 * active ones with an ID, name, MAC and IP settings, and describes each as a JSON object.
 * GetCardId calls it, pings the given remote addresses and compares each reachable one with the
 * cards' IPv4 addresses by leading dotted parts through CheckIPAddress, loosening the required
 * match on later passes. GetIPAddress works on its own, reading an adapter's first configured
 * address through a WMI query. No state is kept between calls.
 */
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using System;
using System.Management;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;

namespace ValriNia.Common.TATK
{
    /// <summary>
    /// Registered under the same name the controller's AppResourceAttribute asks for, and exposed
    /// as INetworkCardService.
    /// </summary>
    [AppServiceAttribute(Name = "NetworkCardService", Type = typeof(INetworkCardService))]
    public class NetworkCardServiceImpl : INetworkCardService
    {
        /// <summary>
        /// Returns a JSON array of the cards that pass every filter below, or null when there are
        /// no adapters or none pass, so callers must check for null rather than an empty array.
        /// Each filter step runs only while isCheck is still true, so the first failed check skips
        /// the remaining steps for that adapter.
        /// </summary>
        public JArray GetCardList()
        {
            JArray result = null;
            NetworkInterface[] nics = NetworkInterface.GetAllNetworkInterfaces();
            if (nics != null && nics.Length > 0)
            {
                result = new JArray();
                // Counts only accepted cards, so OrderNumber values run 0, 1, 2 without gaps even
                // when adapters in between are rejected.
                int orderNumber = 0;
                foreach (NetworkInterface nic in nics)
                {

                    bool isCheck = true;
                    // Only adapters whose operational status is Up are considered.
                    if (nic.OperationalStatus == OperationalStatus.Up)
                    {
                        isCheck = true;
                    }
                    else
                    {
                        isCheck = false;
                    }

                    if (isCheck)
                    {
                        // Keeps Ethernet, Wi-Fi (802.11), Gigabit Ethernet and PPP adapters;
                        // loopback, tunnel and any other type are rejected.
                        if (nic.NetworkInterfaceType != NetworkInterfaceType.Ethernet &&
                           nic.NetworkInterfaceType != NetworkInterfaceType.Wireless80211 &&
                           nic.NetworkInterfaceType != NetworkInterfaceType.GigabitEthernet &&
                           nic.NetworkInterfaceType != NetworkInterfaceType.Ppp)
                        {
                            isCheck = false;
                        }
                    }

                    String networkCardId = null;
                    if (isCheck)
                    {
                        networkCardId = nic.Id;
                        if (networkCardId == null || networkCardId.Length < 1)
                        {
                            isCheck = false;
                        }
                    }

                    String name = null;
                    if (isCheck)
                    {
                        name = nic.Name;
                        if (name == null || name.Length < 1)
                        {
                            isCheck = false;
                        }
                    }

                    String MAC = null;
                    if (isCheck)
                    {
                        // BitConverter.ToString renders the address as hyphen-separated hex pairs,
                        // so bytes 00 1A 2B become "00-1A-2B". Adapters with an empty physical
                        // address are rejected.
                        byte[] bits = nic.GetPhysicalAddress().GetAddressBytes();
                        if (bits != null && bits.Length > 0)
                        {
                            MAC = BitConverter.ToString(bits);
                        }
                        else
                        {
                            isCheck = false;
                        }
                    }

                    IPInterfaceProperties ipp = null;
                    if (isCheck)
                    {
                        ipp = nic.GetIPProperties();
                        if (ipp == null)
                        {
                            isCheck = false;
                        }
                    }

                    String IPAddress = null;
                    String SubnetMask = null;
                    if (isCheck)
                    {
                        // Scans every unicast address. IPv6 entries are skipped, and each IPv4
                        // entry overwrites the previous one, so the last one wins. A null address
                        // rejects the card. If only IPv6 addresses exist, the card is still
                        // accepted, with IPAddress and SubnetMask left null.
                        UnicastIPAddressInformationCollection unicasts = ipp.UnicastAddresses;
                        if (unicasts != null && unicasts.Count > 0)
                        {
                            foreach (UnicastIPAddressInformation info in unicasts)
                            {
                                IPAddress ipAddress = info.Address;
                                if (ipAddress != null) {
                                    if (ipAddress.AddressFamily == AddressFamily.InterNetwork)
                                    {
                                        IPAddress = ipAddress.ToString();
                                        if (IPAddress != null && IPAddress.Length > 0)
                                        {
                                            IPAddress ipMask = info.IPv4Mask;
                                            if (ipMask != null) { 
                                                SubnetMask = ipMask.ToString();
                                            }
                                        }
                                        else {
                                            isCheck = false;
                                        }
                                    }
                                }
                                else {
                                    isCheck = false;
                                }
                            }
                        }
                        else
                        {
                            isCheck = false;
                        }
                    }

                    String Gateway = null;
                    if (isCheck)
                    {
                        GatewayIPAddressInformationCollection gateways = ipp.GatewayAddresses;
                        // Only the first gateway is used. A card with no gateways is still
                        // accepted with Gateway null; only a gateway entry with a null or empty
                        // address rejects it.
                        if (gateways != null && gateways.Count > 0)
                        {
                            GatewayIPAddressInformation info = gateways[0];
                            IPAddress gatewayAddress = info.Address;
                            if (gatewayAddress != null) {
                                Gateway = gatewayAddress.ToString();
                                if (Gateway == null || Gateway.Length < 1)
                                {
                                    isCheck = false;
                                }
                            }
                            else {
                                isCheck = false;
                            }                            
                        }
                    }

                    if (isCheck)
                    {

                        JToken item = new JObject();
                        item["OrderNumber"] = orderNumber;
                        orderNumber++;
                        item["NetworkCardId"] = networkCardId;
                        item["Name"] = name;
                        item["MAC"] = MAC;
                        item["IPAddress"] = IPAddress;
                        item["SubnetMask"] = SubnetMask;
                        item["Gateway"] = Gateway;
                        result.Add(item);

                    }

                }
            }

            // An empty array is turned into null here.
            if (result != null && result.Count > 0)
            {
                return result;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Finds IP-enabled adapter configurations through WMI by SettingId. It returns the first
        /// entry of the IPAddress array, or null when nothing matches or no addresses are listed.
        /// </summary>
        public string GetIPAddress(string param)
        {

            string result = null;

            // Backslashes are doubled before quotes get their backslash, so the backslash added in
            // front of each quote is not doubled again and the value stays inside the quoted WQL
            // literal.
            string settingId = param == null ? null : param.Replace("\\", "\\\\").Replace("'", "\\'");

            string query = "SELECT SettingId, IPEnabled, IPAddress " +
                               " FROM Win32_NetworkAdapterConfiguration" +
                               " WHERE SettingId = '" + settingId + "' AND IPEnabled=TRUE";

            SelectQuery selectQuery = new SelectQuery(query);

            ManagementObjectSearcher searcher = new ManagementObjectSearcher(selectQuery);

            // Get runs the query. Count then enumerates the returned collection.
            ManagementObjectCollection managementObjects = searcher.Get();
            if (managementObjects != null && managementObjects.Count > 0)
            {
                // If several configurations match, the last one with a non-empty address array
                // sets the result.
                foreach (ManagementObject managementObject in managementObjects)
                {
                    string[] strArray = managementObject["IPAddress"] as string[];
                    if (strArray != null && strArray.Length > 0)
                    {
                        result = strArray[0];
                    }
                }
            }

            return result;

        }

        /// <summary>
        /// Picks the local card that most likely shares a network with one of the given remote IPv4
        /// addresses. It returns an object with NetworkCardId, IPAddress and RemoteIPAddress, or
        /// null when there is no card list or nothing matches. Matching moves from strict to loose:
        /// first the three leading parts must match, then fewer.
        /// </summary>
        public JToken GetCardId(JArray param) {

            JToken result = null;

            // The array must hold strings. Each is used both as a ping target and as a dotted
            // address to compare against the cards.
            string[] remoteIPS = param.ToObject<string[]>();
            JArray cardList = GetCardList();
            if (cardList == null)
            {
                return result;
            }
         
            String NetworkCardId = null;
            String IPAddress = null;
            String RemoteIPAddress = null;
            // Collects the reachable addresses that found no three-part match, for the looser
            // passes below. Addresses that fail the ping never reach any pass.
            System.Collections.Generic.List<string> _remoteIPS = new System.Collections.Generic.List<string>();
            
            foreach (String remoteIP in remoteIPS) {

                Ping p = new Ping();
                // Ping.Send blocks until it gets a reply or hits its default timeout; only a
                // Success status lets the address be compared.
                PingReply reply = p.Send(remoteIP);
                if (reply.Status == IPStatus.Success)
                {
                    foreach (JToken card in cardList)
                    {
                        String ip = card.Value<string>("IPAddress");
                        if (CheckIPAddress(ip, remoteIP, 3)) { 
                            NetworkCardId = card.Value<string>("NetworkCardId");
                            IPAddress = ip;
                            break;
                        }
                    }

                    // A match ends the whole search at the first reachable remote address that has
                    // one, so the order of the input sets the priority.
                    if (NetworkCardId != null && NetworkCardId.Length > 0) {
                        RemoteIPAddress = remoteIP;
                        break;
                    }
                    else { 
                        _remoteIPS.Add(remoteIP);
                    }

                }
                

            }

            // The fallback passes run only when no three-part match was found, and each later pass
            // runs only if the ones before it found nothing.
            if (NetworkCardId == null || NetworkCardId.Length < 1) {
                if (_remoteIPS.Count > 0) {
                    foreach (String remoteIP in _remoteIPS)
                    {                   
                        foreach (JToken card in cardList)
                        {
                            String ip = card.Value<string>("IPAddress");
                            if (CheckIPAddress(ip, remoteIP, 2))
                            {
                                NetworkCardId = card.Value<string>("NetworkCardId");
                                IPAddress = ip;                                
                                break;
                            }
                        }

                        if (NetworkCardId != null && NetworkCardId.Length > 0)
                        {
                            RemoteIPAddress = remoteIP;
                            break;
                        }                        

                    }

                    if (NetworkCardId == null || NetworkCardId.Length < 1) {
                        foreach (String remoteIP in _remoteIPS)
                        {                         
                            foreach (JToken card in cardList)
                            {
                                String ip = card.Value<string>("IPAddress");
                                if (CheckIPAddress(ip, remoteIP, 2))
                                {
                                    NetworkCardId = card.Value<string>("NetworkCardId");
                                    IPAddress = ip;
                                    break;
                                }
                            }

                            if (NetworkCardId != null && NetworkCardId.Length > 0)
                            {
                                RemoteIPAddress = remoteIP;
                                break;
                            }

                        }
                    }
                    if (NetworkCardId == null || NetworkCardId.Length < 1)
                    {
                        foreach (String remoteIP in _remoteIPS)
                        {                         
                            foreach (JToken card in cardList)
                            {
                                String ip = card.Value<string>("IPAddress");
                                if (CheckIPAddress(ip, remoteIP, 1))
                                {
                                    NetworkCardId = card.Value<string>("NetworkCardId");
                                    IPAddress = ip;
                                    break;
                                }
                            }

                            if (NetworkCardId != null && NetworkCardId.Length > 0)
                            {
                                RemoteIPAddress = remoteIP;
                                break;
                            }

                        }
                    }
                }
            }

            // IPAddress is the card address that matched, and RemoteIPAddress is the remote
            // address it matched with.
            if (NetworkCardId != null && NetworkCardId.Length > 0) {
                System.Collections.Generic.Dictionary<string, string> kvs = new System.Collections.Generic.Dictionary<string, string>();
                kvs.Add("NetworkCardId", NetworkCardId);
                kvs.Add("IPAddress", IPAddress);
                kvs.Add("RemoteIPAddress", RemoteIPAddress);
                result = JObject.FromObject(kvs);                
            }
                       
            return result;

        }

        private bool CheckIPAddress(string ipAddress1, string ipAddress2, int degree) {

            if (ipAddress1 == null || ipAddress2 == null) {
                return false;
            }

            string[] p1 = ipAddress1.Split('.');
            string[] p2 = ipAddress2.Split('.');

            int total = 0;
            for (int i = 0; i < 4 && i < p1.Length && i < p2.Length; i++) {
                string _p1 = p1[i];
                string _p2 = p2[i];
                if (_p1 == _p2)
                {
                    total++;
                }
                else { 
                    break;
                }
            }

            if (total >= degree) {
                return true; 
            }
            else {
                return false;
            }

        }

    }
}
