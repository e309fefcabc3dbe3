/*
 * Records discovered devices in a three-level lookup, MAC address to IP address to serial number,
 * and issues a new GUID the first time each triple is seen. AddTDD creates any missing level on
 * the way down, and for a repeat it logs a warning and returns null. Dispose clears the lookup and
 * then drops its root.
 */
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Collections.Generic;
using TorvoLin;
using Mimevan.Tools.UI.Local;

namespace ValriNia.P600
{
    /// <summary>
    /// TDD容器实现类
    /// </summary>
    [AppUI(Name = "TDDC", Type = typeof(ITDDC))]
    public class TDDCImpl : ITDDC
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Values are IP-level Dictionary&lt;string, object&gt; maps, and their values in turn are
        /// Dictionary&lt;string, string&gt; maps from serial number to the issued id.
        /// </summary>
        private Dictionary<string, object> __MACAddressList = new Dictionary<string, object>();

        public string AddTDD(JToken param)
        {
            #region 参数验证

            // Stays null unless a new device is recorded, so callers get null both for a null
            // param and for a duplicate.
            string result = null;

            //0.数据验证 MACAddress IPAddress SerialNumber
            if (null == param){ return result; }

            string MACAddress = param.Value<string>("MACAddress");
            string IPAddress = param.Value<string>("IPAddress");
            string SerialNumber = param.Value<string>("SerialNumber");

            //空数据也能从操作
            if (string.IsNullOrEmpty(MACAddress)) MACAddress = "NO_MAC_ADDRESS";
            // Missing fields fall back to fixed placeholders, so devices lacking the same field
            // share a bucket. For example, two devices with no MAC but different IPs both sit
            // under NO_MAC_ADDRESS and are told apart only by IP.
            if (string.IsNullOrEmpty(IPAddress)) IPAddress = "NO_IP_ADDRESS";
            if (string.IsNullOrEmpty(SerialNumber)) SerialNumber = "NO_Serial_Number";
             #endregion

            Dictionary<string, object> IPAddressList = null;
            // AddTDD is the only writer and stores only Dictionary<string, object> at this level,
            // so the as-cast finds it.
            if (__MACAddressList.ContainsKey(MACAddress))
            {
                IPAddressList = __MACAddressList[MACAddress] as Dictionary<string, object>;
            }
            else
            {
                IPAddressList = new Dictionary<string, object>();
                __MACAddressList.Add(MACAddress, IPAddressList);
            }

            Dictionary<string, string> SerialNumberList = null;
            if (IPAddressList.ContainsKey(IPAddress))
            {
                SerialNumberList = IPAddressList[IPAddress] as Dictionary<string, string>;
            }
            else
            {
                SerialNumberList = new Dictionary<string, string>();
                IPAddressList.Add(IPAddress, SerialNumberList);
            }

            // Example: adding MAC m, IP i and serial s returns a new GUID. Adding the same triple
            // again reaches this branch, logs the triple with the DeviceType and Name from param,
            // and returns null.
            if (SerialNumberList.ContainsKey(SerialNumber))
            {
                string DeviceType = param.Value<string>("DeviceType");
                string DeviceName = param.Value<string>("Name");


                log.Warn("该设备已存在: {MACAddress: [{0}], IPAddress: [{1}], SerialNumber: [{2}], DeviceType: [{3}], DeviceName: [{4}]}", MACAddress, IPAddress, SerialNumber, DeviceType, DeviceName);
            }
            else
            {
                string id = Guid.NewGuid().ToString();
                SerialNumberList.Add(SerialNumber, id);
                result = id;
            }
            return result;
        }

        public void Clear()
        {
            if (null == __MACAddressList)
            {
                return;
            }
            if (__MACAddressList.Count <= 0)
            {
                return;
            }
            // Clearing child dictionaries while enumerating the root's Keys is allowed, because
            // the root itself is only cleared after the loop ends.
            foreach (var key0 in __MACAddressList.Keys)
            {
                Dictionary<string, object> IPAddressList = __MACAddressList[key0] as Dictionary<string, object>;
                if (null == IPAddressList) { continue; }
                if (IPAddressList.Count <= 0) { continue; }

                foreach (var key1 in IPAddressList.Keys)
                {
                    Dictionary<string, JToken> SerialNumberList = IPAddressList[key1] as Dictionary<string,JToken>;
                    if (null == SerialNumberList) { continue; }
                    if (SerialNumberList.Count <= 0) { continue; }
                    SerialNumberList.Clear();
                }
                IPAddressList.Clear();
            }
            __MACAddressList.Clear();
        }

        public void Dispose()
        {
            Clear();
            __MACAddressList = null;
        }
    }
}
