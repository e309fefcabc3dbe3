/*
 * Sorts the parameter's DeviceList by SlaveId read as an integer, largest first, and returns the
 * result as a new JArray, or null when the list is missing or empty. Devices whose SlaveId is
 * missing or empty sort after every numbered device. Because List.Sort is not stable, such devices
 * keep no defined order among themselves.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Newtonsoft.Json.Linq;

namespace ValriNia.Protocol.TUDP2019
{
    public class TDDSSlaveIDDESCImpl : ITDDS
    {
        public JArray Sort(JToken param) {
            JArray buf = null;
            JArray deviceJArray = param["DeviceList"] as JArray;
            if(deviceJArray != null && deviceJArray.Count > 0) {
                List<JToken> list = new List<JToken>(deviceJArray);
                if(list.Count > 0) {
                    list.Sort(delegate (JToken deviceJToken1, JToken deviceJToken2) {
                        string slaveIdString1 = deviceJToken1.Value<string>("SlaveId");
                        string slaveIdString2 = deviceJToken2.Value<string>("SlaveId");

                        // Empty ids rank after present ones, the mirror of the ascending sorter;
                        // for example, ids "", "3" and "12" sort as 12, 3, "".
                        if (slaveIdString1 == null || slaveIdString1.Length < 1) {
                            if (slaveIdString2 == null || slaveIdString2.Length < 1) {
                                return 0;
                            } else {
                                return 1;
                            }
                        } else {
                            if(slaveIdString2 == null || slaveIdString2.Length < 1) {
                                return -1;
                            } else {
                                int slaveId1 = int.Parse(slaveIdString1);
                                int slaveId2 = int.Parse(slaveIdString2);
                                // Subtracting in reverse order gives largest first; for example,
                                // ids 12 and 3 give -9, so 12 comes first.
                                return slaveId2 - slaveId1;
                            }
                        }

                    });
                    buf = new JArray(list);
                }
            }
            return buf;
        }

    }
}
