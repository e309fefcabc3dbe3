/*
 * Builds the list of network cards offered to clients by crossing two sources: the interfaces that
 * SharpPcap's LibPcap layer reports, and a card list from NetworkCardABCServiceImpl whose entries'
 * Value text serves as match keys. A device is kept when its name ends with one of those keys and
 * it has a MAC address, a name and a friendly name. Each kept card becomes an object with
 * OrderNumber, NetworkCardId, Name and MACAddress.
 */
using Mimevan.Tools.Bus;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using SharpPcap;
using System;
using System.Net.NetworkInformation;
using System.Collections.Generic;
using NLog;
using TorvoLin.Common.TATK.Service.Impl;
using TorvoLin.Common.TATK.Service;

namespace TorvoLin.P600.DCP.Service.Impl
{
    /// <summary>
    /// P600 DCP协议标准分析管理服务接口
    /// </summary>
    [AppService(Name = "TDCPNetworkCardService", Type = typeof(ITDCPNetworkCardService))]
    public class TDCPNetworkCardServiceImpl : ITDCPNetworkCardService
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 获得网卡列表
        /// </summary>
        /// <returns></returns>
        public JArray GetCardList()
        {
            JArray arrayValue = null;

            var devices = SharpPcap.LibPcap.PcapInterface.GetAllPcapInterfaces();
            if(devices == null)
            {
                return arrayValue;
            }

            if(devices.Count < 1)
            {
                return arrayValue;
            }

            var arrayMatcher = new NetworkCardABCServiceImpl().GetCardList();
            if(arrayMatcher == null)
            {
                return arrayValue;
            }

            if(arrayMatcher.Count < 1)
            {
                return arrayValue;
            }

            var matcherDic = new Dictionary<string, JToken>();

            foreach(JToken objCard in arrayMatcher)
            {
                var cardMatcher = objCard.Value<string>("Value");

                var objChild = objCard.DeepClone();

                // Keys must be unique and non-null: a repeated or missing Value makes
                // Dictionary.Add throw, and the whole call fails.
                matcherDic.Add(cardMatcher, objChild);
            }

            arrayValue = new JArray();

            var orderNumber = 0;

            foreach (var device in devices)
            {
                var deviceName = device.Name;
               
                foreach (var key in matcherDic.Keys)
                {
                    // The first key that the device name ends with decides the device; every path
                    // below breaks out of the key loop, so a matching device that lacks a MAC
                    // address or name is dropped without trying other keys.
                    if(deviceName.EndsWith(key))
                    {
                        var networkCardId = device.Name;

                        string macAddress = null;

                        var macIP = device.MacAddress;
                        if(macIP == null)
                        {
                            break;
                        }

                        // PhysicalAddress text has no separators, so the MACAddress field looks
                        // like 001A2B3C4D5E.
                        macAddress = macIP.ToString();

                        if (string.IsNullOrEmpty(networkCardId))
                        {
                            break;
                        }

                        if (string.IsNullOrEmpty(macAddress))
                        {
                            break;
                        }

                        var nameValue = device.FriendlyName;

                        if (string.IsNullOrEmpty(nameValue))
                        {
                            break;
                        }

                        var objCard = new JObject();
                        // OrderNumber rises only for cards actually added, so the results are
                        // numbered 0, 1, 2 without gaps.
                        objCard["OrderNumber"] = orderNumber;
                        orderNumber++;
                        objCard["NetworkCardId"] = networkCardId;
                        objCard["Name"] = nameValue;
                        objCard["MACAddress"] = macAddress;

                        arrayValue.Add(objCard);
                        break;
                    }

                   
                }
            }

            matcherDic.Clear();
            matcherDic = null;

            devices = null;

            arrayMatcher.Clear();
            arrayMatcher = null;

            // An empty result is returned as null, the same as when no devices or match keys were
            // found, so callers must check for null rather than for an empty array.
            return arrayValue != null && arrayValue.Count > 0 ? arrayValue : null;
        }

    }
}
