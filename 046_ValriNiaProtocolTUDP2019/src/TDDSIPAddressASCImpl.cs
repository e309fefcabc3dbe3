/*
 * Sorts the parameter's DeviceList by the numeric value of the last dotted section of each
 * IPAddress, smallest first, and returns the result as a new JArray. It returns null when
 * DeviceList is missing, is not an array, or is empty.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Newtonsoft.Json.Linq;

namespace ValriNia.Protocol.TUDP2019
{
    public class TDDSIPAddressASCImpl : ITDDS
    {
        public JArray Sort(JToken param) {
            JArray buf = null;
            JArray deviceJArray = param["DeviceList"] as JArray;
            if(deviceJArray != null && deviceJArray.Count > 0) {
                // The tokens are copied into a List so List.Sort and a comparison delegate can be
                // used; the sorted list then becomes the returned JArray.
                List<JToken> list = new List<JToken>(deviceJArray);
                if(list.Count > 0) {
                    list.Sort(delegate (JToken deviceJToken1, JToken deviceJToken2) {
                        string ipAddressString1 = deviceJToken1.Value<string>("IPAddress");
                        string ipAddressString2 = deviceJToken2.Value<string>("IPAddress");

                        string[] ipSectionArray1 = ipAddressString1.Split('.');
                        string[] ipSectionArray2 = ipAddressString2.Split('.');

                        string ipLastSectionString1 = ipSectionArray1[3];
                        string ipLastSectionString2 = ipSectionArray2[3];

                        int ipLastSection1 = int.Parse(ipLastSectionString1);
                        int ipLastSection2 = int.Parse(ipLastSectionString2);
                        return ipLastSection1 - ipLastSection2;
                    });
                    buf = new JArray(list);
                }
            }
            return buf;
        }

    }
}
