/*
 * Sorts param's DeviceList by the last octet of each device's IPAddress, largest first, and
 * returns the result as a new JArray. A missing or empty list returns null.
 */
using System;
using System.Collections.Generic;

using Newtonsoft.Json.Linq;

using ValriNia.Protocol.TUDP2019;
using TorvoLin.Common.TATK;

namespace ValriNia.Protocol.TUDP2019
{
    public class TDDSIPAddressDESCImpl : ITDDS
    {
        public JArray Sort(JToken param)
        {
            JArray jArray = null;

            //DeviceList
            JArray deviceJArray = param["DeviceList"] as JArray;
            if (deviceJArray != null && deviceJArray.Count > 0)
            {
                // Sorting runs on a List of the same token references, so param's own array keeps
                // its order.
                List<JToken> deviceJArrayList = new List<JToken>(deviceJArray);
                if (deviceJArrayList.Count > 0)
                {
                    deviceJArrayList.Sort(delegate(JToken deviceJToken1, JToken deviceJToken2)
                    {
                        // 第一个设备
                        string ipAddress1 = deviceJToken1.Value<string>("IPAddress");
                        // 第二个设备
                        string ipAddress2 = deviceJToken2.Value<string>("IPAddress");

                        // Each IPAddress has to split into at least four dot-separated parts with
                        // a numeric fourth part; otherwise the index or int.Parse throws and Sort
                        // fails.
                        string[] ipSplitArray1 = ipAddress1.Split(new char[] { '.' });
                        string[] ipSplitArray2 = ipAddress2.Split(new char[] { '.' });

                        string ipSplit1 = ipSplitArray1[3];
                        string ipSplit2 = ipSplitArray2[3];

                        int ipSplitInt1 = int.Parse(ipSplit1);
                        int ipSplitInt2 = int.Parse(ipSplit2);

                        //倒序
                        return ipSplitInt2 - ipSplitInt1;
                    });

                    jArray = new JArray(deviceJArrayList);
                }
            }

            return jArray;
        }
    }
}
