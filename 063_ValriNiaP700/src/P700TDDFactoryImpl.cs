/*
 * Registers a factory under TDDFactory and P700TDDFactory that turns a raw discovery reply into a
 * normalized device record. TryFormat accepts only replies whose DeviceType is one of the seven
 * P700 models listed in the constructor and copies selected fields. It stamps the record with
 * fixed product, scan and protocol values, plus the factory names P700TDDCFactory and
 * P700TDNFactory, which match the names those classes register under.
 */
using System;
using System.Collections.Generic;

using Mimevan.Tools;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.UI.Local;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Config.Local;
using NLog;
using Newtonsoft.Json.Linq;

using ValriNia.Common;

namespace ValriNia.P700
{
    /// <summary>
    /// P700发现设备工厂
    /// </summary>
    [AppConfig(Names = new string[]{ "TDDFactory" , "P700TDDFactory" }, Type = typeof(ITDDFactory))]
    public class P700TDDFactoryImpl : ITDDFactory
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        private List<string> DeviceTypeList;

        // The ScanType and ScanProtocol setters ignore assignments, so these constants are what
        // every record carries until Dispose sets them to null.
        private string __ScanType = "Network";
        public string ScanType
        {
            get
            {
                return __ScanType;
            }
            set
            {
                
            }
        }

        private string __Protocol = "TUDP2019";
        public string ScanProtocol
        {
            get
            {
                return __Protocol;
            }
            set
            {

            }
        }

        public P700TDDFactoryImpl()
        {
            DeviceTypeList = new List<string>();
            // TryFormat tests membership by exact, case-sensitive match; any type outside this
            // list yields null.
            DeviceTypeList.AddRange(new string[] { "PU710" ,"PU730" ,"CI710" ,"CI730" , "CM710" , "CM720" , "CM730" });
        }

        public JToken TryFormat(JToken param)
        {
            // Returned as null for a null param, a missing or empty DeviceType, or an unlisted
            // type.
            JToken tddParam = null;

            if(param != null)
            {
                string deviceType = param.Value<string>("DeviceType");
                if(deviceType != null && deviceType.Length > 0)
                {
                    if(DeviceTypeList.Contains(deviceType))
                    {
                        string RequestMethod = param.Value<string>("RequestMethod");
                        string RequestId = param.Value<string>("RequestId");
                        // A missing field comes back as null from Value<string> and is written to
                        // the record as a JSON null.
                        string ResponseTime = param.Value<string>("ResponseTime");

                        string name = param.Value<string>("Name");
                        string status = param.Value<string>("Status");
                        string description = param.Value<string>("Description");
                        string hardwareVersion = param.Value<string>("HardwareVersion");
                        string softwareVersion = param.Value<string>("SoftwareVersion");
                        string slaveId = param.Value<string>("SlaveId");
                        string serialNumber = param.Value<string>("SerialNumber");
                        string deviceRedundanceMode = param.Value<string>("RedundanceMode");
                        // Only the exact string "1" marks the host; "0", null or any other text
                        // gives IsHost false.
                        bool isHost = deviceRedundanceMode == "1";

                        tddParam = new JObject();
                        tddParam["Name"] = name;
                        tddParam["ProductFamily"] = "P700";
                        tddParam["DeviceType"] = deviceType;
                        tddParam["Status"] = status;
                        tddParam["IsHost"] = isHost;
                        tddParam["SlaveId"] = slaveId;
                        tddParam["HardwareVersion"] = hardwareVersion;
                        tddParam["SoftwareVersion"] = softwareVersion;
                        tddParam["SerialNumber"] = serialNumber;
                        tddParam["Description"] = description;
                        tddParam["RequestId"] = RequestId;
                        tddParam["ResponseTime"] = ResponseTime;
                        tddParam["ScanType"] = __ScanType;
                        tddParam["ScanProtocol"] = __Protocol;
                        tddParam["TDDCFactory"] = "P700TDDCFactory";
                        tddParam["TDNFactory"] = "P700TDNFactory";
                    }
                }
            }

            return tddParam;
        }

        public void Dispose()
        {
            if(DeviceTypeList != null)
            {
                DeviceTypeList.Clear();
                DeviceTypeList = null;
            }

            __ScanType = null;
            __Protocol = null;
        }
    }
}
