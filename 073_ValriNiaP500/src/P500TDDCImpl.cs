/*
 * Keeps a registry of discovered devices as nested dictionaries keyed by IP address, then serial
 * number, then a generated id, with a private copy of each device's JSON at the bottom. AddTDD
 * inserts a device once per IP and serial pair and returns its id. Clear empties every level.
 * Dispose clears the registry and then drops it, after which AddTDD returns null and Clear does
 * nothing.
 */
using System;
using System.Collections.Generic;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Server;
using Newtonsoft.Json.Linq;
using ValriNia.Common;
using Mimevan.Tools;
using NLog;
using System.Net.Sockets;
using Mimevan.Tools.App;
using Mimevan.Tools.UI.Local;

namespace ValriNia.P500
{
    [AppUI(Names = new string[] { "TDDC", "P500TDDC" }, Type = typeof(ITDDC))]
    public class P500TDDCImpl : ITDDC
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        // Values are typed loosely and cast back, so each outer value must be a Dictionary<string,
        // object> whose values are Dictionary<string, JToken>.
        private Dictionary<string, object> DeviceList = new Dictionary<string, object>();

        #region implemented abstract members of ITDDC
        // Returns null when param is null, after Dispose, or when the IP and serial pair is
        // already registered; otherwise it returns a new GUID string.
        public string AddTDD(Newtonsoft.Json.Linq.JToken param)
        {
            string retTddId = null;
            if (param != null)
            {
                if (DeviceList != null)
                {
                    string ipAddress = param.Value<string>("IPAddress");
                    string serialNumber = param.Value<string>("SerialNumber");
                    // Missing or empty values are replaced with fixed placeholders. Devices
                    // without an IP therefore share one bucket, and a second device lacking both
                    // IP and serial counts as a duplicate of the first.
                    if (ipAddress == null || ipAddress.Length < 1)
                    {
                        ipAddress = "NO_IP_ADDRESS";
                    }
                    if (serialNumber == null || serialNumber.Length < 1)
                    {
                        serialNumber = "NO_Serial_Number";
                    }
                    Dictionary<string, object> childDeviceList = null;
                    if (!DeviceList.ContainsKey(ipAddress))
                    {
                        childDeviceList = new Dictionary<string, object>();
                        DeviceList.Add(ipAddress, childDeviceList);
                    }
                    else
                    {
                        childDeviceList = DeviceList[ipAddress] as Dictionary<string, object>;
                    }
                    Dictionary<string, JToken> childChildDeviceList = null;
                    // Each serial bucket holds exactly one entry: it is created together with the
                    // device, and a repeat never adds to it.
                    if (!childDeviceList.ContainsKey(serialNumber))
                    {
                        childChildDeviceList = new Dictionary<string, JToken>();
                        childDeviceList.Add(serialNumber, childChildDeviceList);
                        string tddId = Guid.NewGuid().ToString();
                        // The JSON is deep-cloned before the Id field is written, so the caller's
                        // token is left unchanged.
                        JToken tddParam = param.DeepClone();
                        tddParam["Id"] = tddId;
                        childChildDeviceList.Add(tddId, tddParam);
                        retTddId = tddId;
                    }
                    else
                    {
                        // A duplicate only logs a warning with the IP and serial; the stored entry
                        // is not updated.
                        childChildDeviceList = childDeviceList[serialNumber] as Dictionary<string, JToken>;
                        JToken errorTDD = new JObject();
                        errorTDD["IPAddress"] = ipAddress;
                        errorTDD["SerialNumber"] = serialNumber;
                        log.Warn("该设备已存在: [" + errorTDD.ToString() + "]");                        
                    }
                }
            }
            return retTddId;
        }

        public void Clear()
        {
            if (DeviceList != null)
            {
                if (DeviceList.Count > 0)
                {
                    // Only the contents of nested dictionaries are cleared while their parent's
                    // keys are enumerated. Each enumerated dictionary is cleared only after its
                    // own loop ends, so no collection is modified during its foreach.
                    foreach (string key in DeviceList.Keys)
                    {
                        Dictionary<string, object> childDeviceList = DeviceList[key] as Dictionary<string, object>;
                        if (childDeviceList != null)
                        {
                            if (childDeviceList.Count > 0)
                            {
                                foreach (string childKey in childDeviceList.Keys)
                                {
                                    Dictionary<string, JToken> childChildDeviceList = childDeviceList[childKey] as Dictionary<string, JToken>;
                                    if (childChildDeviceList != null)
                                    {
                                        if (childChildDeviceList.Count > 0)
                                        {
                                            childChildDeviceList.Clear();
                                        }
                                    }
                                }
                                childDeviceList.Clear();
                            }
                        }
                    }
                    DeviceList.Clear();
                }
            }
        }
        #endregion

        #region IDisposable implementation
        public void Dispose()
        {
            Clear();
            DeviceList = null;
        }
        #endregion
    }
}
