/*
 * Sorts param's DeviceList by numeric SlaveId, smallest first, and returns the result as a new
 * JArray. A missing or empty list returns null. Devices with a null or empty SlaveId sort before
 * every device that has one.
 */
using System;
using System.Collections.Generic;

using Newtonsoft.Json.Linq;

using ValriNia.Protocol.TUDP2019;
using TorvoLin.Common.TATK;

namespace ValriNia.Protocol.TUDP2019
{
    public class TDDSSlaveIDASCImpl : ITDDS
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
                        string slaveId1 = deviceJToken1.Value<string>("SlaveId");

                        // 第二个设备
                        string slaveId2 = deviceJToken2.Value<string>("SlaveId");

                        // Two empty ids compare as equal. An empty first id against a non-empty
                        // second returns -1, so the empty one goes first.
                        if (slaveId1 == null || slaveId1.Length < 1)
                        {
                            if (slaveId2 == null || slaveId2.Length < 1)
                            {
                                return 0;
                            }
                            else
                            {
                                return -1;
                            }
                        }
                        else
                        {
                            if (slaveId2 == null || slaveId2.Length < 1)
                            {
                                return 1;
                            }
                            else
                            {
                                // Both ids are non-empty here and have to parse as integers, or
                                // int.Parse throws. Ids 3 and 12 give 3 - 12 = -9, so slave 3
                                // comes first.
                                int slaveIdInt1 = int.Parse(slaveId1);
                                int slaveIdInt2 = int.Parse(slaveId2);

                                //正序
                                return slaveIdInt1 - slaveIdInt2;
                            }
                        }
                    });

                    jArray = new JArray(deviceJArrayList);
                }
            }

            return jArray;
        }
    }
}
