/*
 * Turns raw scan responses for PU510 and CI510 devices into the JSON shape the host uses
 * internally. TryFormat copies selected fields and adds the factory's fixed scan type and
 * protocol. It also records the bean names P500TDDCFactory and P500TDNFactory, which equal the
 * Name values of P500TDDCFactoryImpl and P500TDNFactoryImpl.
 */
using System;
using System.Collections.Generic;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Config.Local;
using Mimevan.Tools.Custom.Local;
using Mimevan.Tools.Server;
using Newtonsoft.Json.Linq;
using ValriNia.Common;

using NLog;

namespace ValriNia.P500
{
    [AppConfig(Names = new string[] { "TDDFactory", "P500TDDFactory" }, Type = typeof(ITDDFactory))]
    public class P500TDDFactoryImpl : ITDDFactory
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        // Device types this factory accepts; the same two names are listed in P500TDNFactoryImpl
        // and in DeviceTypeEnum.
        private List<string> DeviceTypeList;

        public P500TDDFactoryImpl()
        {
            DeviceTypeList = new List<string>();
            DeviceTypeList.Add("PU510");
            DeviceTypeList.Add("CI510");
        }

        #region implemented abstract members of ITDDFactory

        // The setters of ScanType and ScanProtocol discard assigned values, so the values stay
        // Network and TUDP2019 until Dispose nulls them.
        public string ScanType {
            get{
                return __ScanType;
            }
            set{
            }
        }
        private string __ScanType = "Network";

        public string ScanProtocol {
            get{
                return __Protocol;
            }
            set {
            }
        }
        private string __Protocol = "TUDP2019";

        // Returns null for a null param, a missing or empty DeviceType, or a type other than PU510
        // and CI510. The check is case-sensitive, so pu510 is rejected.
        public global::Newtonsoft.Json.Linq.JToken TryFormat(global::Newtonsoft.Json.Linq.JToken param)
        {
            global::Newtonsoft.Json.Linq.JToken ret = null;
            if (param != null)
            {
                string deviceType = param.Value<string>("DeviceType");
                if (deviceType != null && deviceType.Length > 0)
                {
                    if (DeviceTypeList.Contains(deviceType))
                    {
                        // COMMON控制码
                        string method = param.Value<string>("RequestMethod");

                        // COMMON反馈码
                        string tempRequestId = param.Value<string>("RequestId");
                        string responseTime = param.Value<string>("ResponseTime");

                        // P500标准
                        string name = param.Value<string>("Name");
                        string status = param.Value<string>("Status");
                        string description = param.Value<string>("Description");
                        string hardwareVersion = param.Value<string>("HardwareVersion");
                        string softwareVersion = param.Value<string>("SoftwareVersion");
                        string slaveId = param.Value<string>("SlaveId");
                        string serialNumber = param.Value<string>("SerialNumber");
                        // IsHost is true for every formatted device.
                        bool isHost = true;

                        // SytavikTool进程内部通信使用标准
                        ret = new JObject();
                        // Fields absent from param are written as JSON null values rather than
                        // being left out. RequestId and ResponseTime are passed back unchanged.
                        ret["Name"] = name;
                        ret["ScanType"] = ScanType;
                        ret["ProductFamily"] = "P500";
                        ret["DeviceType"] = deviceType;
                        ret["Status"] = status;
                        ret["IsHost"] = isHost;
                        ret["SlaveId"] = slaveId;
                        ret["HardwareVersion"] = hardwareVersion;
                        ret["SoftwareVersion"] = softwareVersion;
                        ret["SerialNumber"] = serialNumber;
                        ret["Description"] = description;
                        ret["RequestId"] = tempRequestId;
                        ret["ResponseTime"] = responseTime;
                        // The ScanType, ScanProtocol and ProductFamily written here are fields
                        // that P500TDNFactoryImpl.TryGenerate requires before it builds a node.
                        ret["ScanProtocol"] = ScanProtocol;

                        // P500工厂Bean的Id信息
                        ret["TDDCFactory"] = "P500TDDCFactory";
                        ret["TDNFactory"] = "P500TDNFactory";
                    }
                }
            }
            return ret;
        }
        #endregion

        #region IDiposable Implementaion
        // Empties and releases the type list and nulls the fixed scan values.
        public void Dispose()
        {
            if (DeviceTypeList != null)
            {
                DeviceTypeList.Clear();
                DeviceTypeList = null;
            }
            __ScanType = null;
            __Protocol = null;

        }
        #endregion
    }
}
