/*
 * Builds device nodes for PU510 and CI510 entries. TryGenerate first checks that the JSON carries
 * non-empty ScanType, ScanProtocol, ProductFamily and DeviceType, the fields
 * P500TDDFactoryImpl.TryFormat writes. It then takes a P500DeviceNode bean from the injected
 * session, gives it a copy of the JSON and renders it. Every failure returns null.
 */
using System;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Config.Local;
using Mimevan.Tools.Custom.Local;
using Mimevan.Tools.Server;
using Newtonsoft.Json.Linq;
using ValriNia.Common;
using NLog;
using System.Collections.Generic;
using ValriNia.P500.GUI;

namespace ValriNia.P500
{
    [AppConfig(Names = new string[] { "TDNFactory", "P500TDNFactory" }, Type = typeof(ITDNFactory))]
    public class P500TDNFactoryImpl : ITDNFactory
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public IAppSession AppSession;

        private List<string> DeviceTypeList;

        public P500TDNFactoryImpl()
        {
            DeviceTypeList = new List<string>();
            DeviceTypeList.Add("PU510");
            DeviceTypeList.Add("CI510");
        }

        #region implemented abstract members of ITDNFactory

        // All four property setters discard the assigned value; the getters return the fixed
        // strings until Dispose nulls them.
        public string ScanType {
            get {
                return __ScanType;
            }
            set {
            }
        }
        private string __ScanType = "Network";

        public string ScanProtocol {
            get {
                return __Protocol;
            }
            set {
            }
        }
        private string __Protocol = "TUDP2019";

        public string ProductFamily {
            get {
                return __Product;
            }
            set {
            }
        }
        private string __Product = "P500";

        public string Name {
            get {
                return __Id;
            }
            set {
            }
        }
        private string __Id = "P500TDNFactory";

        // Checks run in a fixed order and stop at the first missing or empty field, logging one
        // error for that field. For example, an entry with ScanType but no ScanProtocol logs the
        // protocol error and never looks at DeviceType.
        public ITDN TryGenerate(global::Newtonsoft.Json.Linq.JToken param)
        {
            ITDN ret = null;
            if (param == null)
            {
                log.Error("无法获取生成设备节点的数据数据");
            }
            else
            {
                // Only presence is checked: the scan type, protocol and product values are not
                // compared with this factory's own ScanType, ScanProtocol and ProductFamily.
                string scanType = param.Value<string>("ScanType");
                if (scanType == null || scanType.Length < 1)
                {
                    log.Error("无法获取设备数据的扫描类型");
                }
                else
                {
                    string protocol = param.Value<string>("ScanProtocol");
                    if (protocol == null || protocol.Length < 1)
                    {
                        log.Error("无法获取设备数据的通信协议");
                    }
                    else
                    {
                        string product = param.Value<string>("ProductFamily");
                        if (product == null || product.Length < 1)
                        {
                            log.Error("无法获取设备数据的项目");
                        }
                        else
                        {
                            string deviceType = param.Value<string>("DeviceType");
                            if (deviceType == null || deviceType.Length < 1)
                            {
                                log.Error("无法获取设备数据的设备类型");
                            }
                            else
                            {
                                // A device type outside the list returns null without any log
                                // entry.
                                if (DeviceTypeList.Contains(deviceType))
                                {
                                    if (deviceType == "PU510" || deviceType == "CI510")
                                    {
                                        // The bean name is P500DeviceNode for both device types.
                                        // AppSession must have been injected, and it is null after
                                        // Dispose.
                                        P500DeviceNode aPU510Node = AppSession.GetAppBean("P500DeviceNode").GetValue<P500DeviceNode>();
                                        // Tag gets a deep copy, so later changes to param do not
                                        // reach the node; Tag is set before RenderUI is called.
                                        aPU510Node.Tag = param.DeepClone();
                                        aPU510Node.RenderUI();
                                        ret = aPU510Node;
                                    }
                                    else
                                    {
                                        log.Warn("无法识别的设备类型:" + deviceType);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return ret;
        }
        #endregion


        // Clears every field and the type list; afterwards the property getters return null.
        public void Dispose()
        {
            AppSession = null;
            __ScanType = null;
            __Protocol = null;
            __Product = null;
            __Id = null;
            if (DeviceTypeList != null)
            {
                DeviceTypeList.Clear();
                DeviceTypeList = null;
            }
        }
    }
}
