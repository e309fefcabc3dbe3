/*
 * Keeps an in-memory registry of discovered devices as three nested dictionaries: IP address, then
 * serial number, then a generated Id mapped to a copy of the device's JSON. AddTDD files each
 * device under its address and serial and issues a new GUID only the first time that pair is seen.
 * Clear empties every level. Dispose clears and then drops the outer dictionary, after which
 * AddTDD returns null for any input.
 */
using System;
using System.Collections.Generic;

using Mimevan.Tools;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.UI.Local;
using Mimevan.Tools.Config.Local;
using Newtonsoft.Json.Linq;
using NLog;

namespace ValriNia.P700
{
    /// <summary>
    /// P700设备列表
    /// </summary>
    [AppUI(Names = new string[]{ "TDDC" , "P700TDDC" }, Type = typeof(ITDDC))]
    public class P700TDDCImpl : ITDDC
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        // Outer level maps IP address to a Dictionary<string, object> keyed by serial number,
        // whose values are Dictionary<string, JToken> keyed by Id.
        private Dictionary<string, object> DeviceList = new Dictionary<string, object>();

        /// <summary>
        /// 添加设备
        /// 
        /// IP地址 IPAddress [string]
        /// 序列号 SerialNumber [string]
        /// 
        /// </summary>
        /// <param name="param">设备信息</param>
        /// <returns>生成设备ID</returns>
        public string AddTDD(JToken param)
        {
            // Stays null when param is null, the registry has been disposed, or the address/serial
            // pair is already present.
            string TDDId = null;   //生成设备ID

            if (param != null)
            {
                //设备列表
                if (DeviceList != null)
                {
                    //IP地址
                    string IPAddress = param.Value<string>("IPAddress");
                    if (IPAddress == null || IPAddress.Length < 1)
                    {
                        // Missing or empty addresses all share this one placeholder key, so such
                        // devices land in the same bucket.
                        IPAddress = "NO_IP_ADDRESS";
                    }

                    //序列号
                    string SerialNumber = param.Value<string>("SerialNumber");
                    if (SerialNumber == null || SerialNumber.Length < 1)
                    {
                        // Serial numbers work the same way: two devices without a serial at one
                        // address count as duplicates.
                        SerialNumber = "NO_Serial_Number";
                    }

                    Dictionary<string, object> dc_1 = null;

                    //IP地址已经存在
                    if (DeviceList.ContainsKey(IPAddress))
                    {
                        dc_1 = DeviceList[IPAddress] as Dictionary<string, object>;
                    }
                    else
                    {
                        dc_1 = new Dictionary<string, object>();
                        DeviceList.Add(IPAddress, dc_1);
                    }

                    Dictionary<string, JToken> dc_2 = null;

                    //序列号已经存在
                    if (dc_1.ContainsKey(SerialNumber))
                    {
                        // For a duplicate pair only a warning is logged and TDDId stays null, so
                        // callers can tell a repeat from a new device.
                        dc_2 = dc_1[SerialNumber] as Dictionary<string, JToken>;

                        JToken tmp = new JObject();
                        tmp["IPAddress"] = IPAddress;
                        tmp["SerialNumber"] = SerialNumber;

                        log.Warn("该设备已存在: [" + tmp.ToString() + "]");
                    }
                    else
                    {
                        dc_2 = new Dictionary<string, JToken>();
                        // Example: a first device {IPAddress:"A", SerialNumber:"S1"} creates both
                        // levels and gets a fresh GUID; a second call with the same pair takes the
                        // branch above; address "A" with serial "S2" reuses the address bucket and
                        // gets its own GUID.
                        dc_1.Add(SerialNumber, dc_2);

                        //生成ID
                        string newTDDId = Guid.NewGuid().ToString();
                        {
                            // The stored token is a deep copy with an added Id field, so later
                            // changes to the caller's param do not reach the registry.
                            JToken newParam = param.DeepClone();
                            newParam["Id"] = newTDDId;
                            //
                            dc_2.Add(newTDDId, newParam);
                            //
                            TDDId = newTDDId;
                        }
                        
                    }
                }
                
            }

            return TDDId;
        }

        public void Clear()
        {
            if (DeviceList != null)
            {
                if (DeviceList.Count > 0)
                {
                    // The loops clear only the inner collections; DeviceList itself is cleared
                    // after the loop, because modifying it while enumerating its Keys would throw.
                    foreach (string key in DeviceList.Keys)
                    {
                        Dictionary<string, object> dc = DeviceList[key] as Dictionary<string, object>;
                        if (dc != null)
                        {
                            if (dc.Count > 0)
                            {
                                foreach (string key1 in dc.Keys)
                                {
                                    Dictionary<string, JToken> dc1 = dc[key1] as Dictionary<string, JToken>;
                                    if (dc1 != null)
                                    {
                                        if (dc1.Count > 0)
                                        {
                                            dc1.Clear();
                                        }
                                    }
                                }

                                dc.Clear();
                            }
                        }
                    }

                    DeviceList.Clear();
                }
            }
        }

        public void Dispose()
        {
            Clear();
            DeviceList = null;
        }
    }
}
