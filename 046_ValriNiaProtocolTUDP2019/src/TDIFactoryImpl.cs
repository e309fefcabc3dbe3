/*
 * Parses a raw reply into a flat JSON object. RemoteTaskConstClass.TryGetJson turns the bytes into
 * a JSON string. The top-level id, method, time and status fields, and the fields under
 * params.properties, are copied to renamed keys. The method returns null when the input is null or
 * empty, when no JSON string is extracted, or when params or properties is missing. It is
 * registered as the TDIFactory bean, which PluginImpl resolves and adds to the TDI factory
 * manager.
 */
using Mimevan.Tools.Config.Local;
using Newtonsoft.Json.Linq;
using NLog;
using ValriNia.Common.TATK;

namespace ValriNia.Protocol.TUDP2019 {
    [AppConfig(Name = "TDIFactory")]
    public class TDIFactoryImpl : ITDIFactory {
        #region Logger
        private static Logger log = LogManager.GetCurrentClassLogger();
        #endregion

        public JToken TryParse(byte[] param) {
            log.Debug("尝试解析数据...");

            JToken buf = null;

            if(param != null && param.Length > 0) {
                string jsonDataString = null;
                if (RemoteTaskConstClass.TryGetJson(param, out jsonDataString)) {
                    if(jsonDataString != null && jsonDataString.Length > 0) {
                        log.Debug($"[DeviceData: {jsonDataString}]");

                        // JObject.Parse throws on text that is not a JSON object; that exception
                        // is not caught here, so it reaches the caller.
                        JToken rootJToken = JObject.Parse(jsonDataString);

                        if(rootJToken != null) {
                            // The id comes back as RequestId, which ScanDeviceRemoterImpl compares
                            // with the id it sent; fields that are absent come through as null.
                            string requestId = rootJToken.Value<string>("id");
                            string requestMethod = rootJToken.Value<string>("method");
                            string responseTime = rootJToken.Value<string>("time");
                            string requestStatus = rootJToken.Value<string>("status");
                            JToken paramsObject = rootJToken["params"];
                            if (paramsObject != null) {
                                JToken propertyObject = paramsObject["properties"];
                                if (propertyObject != null) {
                                    string deviceName = propertyObject.Value<string>("name");
                                    string deviceType = propertyObject.Value<string>("type");
                                    string deviceStatus = propertyObject.Value<string>("state");
                                    string deviceDescription = propertyObject.Value<string>("description");
                                    string deviceHWVersion = propertyObject.Value<string>("hw_ver");
                                    string deviceSWVersion = propertyObject.Value<string>("sw_ver");
                                    string slaveId = propertyObject.Value<string>("slave_id");
                                    string serialNumber = propertyObject.Value<string>("sn");
                                    string redumode = propertyObject.Value<string>("redumode");
                                    // For example, properties {"slave_id":"3","sn":"A1"} become
                                    // DeviceSlaveId "3" and DeviceSerialNumber "A1"; every key is
                                    // written, even when its source field is absent.
                                    buf = new JObject {
                                        ["RequestMethod"] = requestMethod,
                                        ["RequestId"] = requestId,
                                        ["RequestStatus"] = requestStatus,
                                        ["ResponseTime"] = responseTime,
                                        ["DeviceName"] = deviceName,
                                        ["DeviceType"] = deviceType,
                                        ["DeviceStatus"] = deviceStatus,
                                        ["DeviceDescription"] = deviceDescription,
                                        ["DeviceHardwareVersion"] = deviceHWVersion,
                                        ["DeviceSoftwareVersion"] = deviceSWVersion,
                                        ["DeviceSlaveId"] = slaveId,
                                        ["DeviceSerialNumber"] = serialNumber,
                                        ["DeviceRedundanceMode"] = redumode
                                    };
                                }
                            }
                        }
                    }

                }
                
            }

            log.Debug("解析完成");
            return buf;
        }

        #region Disposable
        /// <summary>
        /// Holds no resources, so there is nothing to release.
        /// </summary>
        public void Dispose() {
        }
        #endregion
    }
}
