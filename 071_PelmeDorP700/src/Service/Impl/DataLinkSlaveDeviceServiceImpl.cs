/*
 * Routes slave-device operations to per-type services by the DeviceType string: "2" goes to the
 * LOC service for adding only, "3" to CI710, "4" to CM710, "5" to CM720 and "6" to ModBus. Any
 * other value is logged as an error and skipped. Before adding, the class makes sure the
 * controller description carries a COMList map from port type to port Id, fetching the
 * controller's ports when the map is absent. Each lookup goes through a ServerClient request whose
 * Success callback stores the result in a local variable that is read after Request returns.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Collections.Generic;
using System.Runtime;

namespace PelmeDor.P700.Service.Impl
{
    [AppService(Names = new[] { "DataLinkSlaveDeviceService" }, Types = new[] { typeof(IDataLinkSlaveDeviceService) })]
    public class DataLinkSlaveDeviceServiceImpl : IDataLinkSlaveDeviceService
    {

        private static Logger log = LogManager.GetCurrentClassLogger();

        // Request client; every port and device lookup in this class goes through it.
        [AppResource]
        public IEventServerClient ServerClient;

        // Per-type handlers chosen by DeviceType. LOCService is called only from AddDeviceList,
        // and the other four are called when adding and when deleting.
        [AppResource("DataLinkLOCService")]
        public IDataLinkLOCService LOCService;

        [AppResource("CI710SlaveDeviceService")]
        public ICI710SlaveDeviceService CI710Service;

        [AppResource("CM710SlaveDeviceService")]
        public ICM710SlaveDeviceService CM710Service;

        [AppResource("CM720SlaveDeviceService")]
        public ICM720SlaveDeviceService CM720Service;

        [AppResource("ModBusSlaveDeviceService")]
        public IModBusSlaveDeviceService ModBusService;
        

        // LanguageHelper and LoggerGUI are used only by ClearDeviceList, to show a translated
        // notice.
        [AppResource("LanguageHelper")]
        public TorvoLin.ILanguageHelper LanguageHelper;

        [AppResource("LoggerGUI")]
        public TorvoLin.ILoggerGUI LoggerGUI;

        // param is the controller description. ParentId names the controller whose ports are
        // fetched, and the same param token, with COMList filled in if it was missing, is passed
        // to every per-type add call. slaveJArray is enumerated directly, so it must not be null.
        public void AddDeviceList(JToken param, JArray slaveJArray)
        {
            log.Debug("添加从站设备列表...");

            // controllerId is used only when COMList has to be built.
            string controllerId = param.Value<string>("ParentId");

            JToken comListJToken = param["COMList"];
            if(comListJToken == null)
            {
                //param中没有SerialPort，需要想办法参数组装起来
                log.Debug("获取控制器设备的串行端口列表");
                Dictionary<string, string> comListDictionary = new Dictionary<string, string>();
                JArray comPortJArray = null;
                // comPortJArray is set inside Success and read after Request returns. A result
                // that is not a JArray leaves it null, and COMList then stays unset.
                ServerClient.CreateRequest("/COMPort/GetPortList", controllerId).Success(comPortListObject =>
                {
                    log.Debug("成功获取控制器设备的串行端口列表");
                    comPortJArray = comPortListObject as JArray;

                }).Error(ex =>
                {
                    throw new Exception("无法获取控制器设备的串行端口列表", ex);

                }).Request();

                if (comPortJArray != null && comPortJArray.Count > 0)
                {
                    foreach (JToken comPortJToken in comPortJArray)
                    {
                        string portType = comPortJToken.Value<string>("PortType");
                        string comId = comPortJToken.Value<string>("Id");
                        // Only the first port of each PortType is kept. Ports {PortType: "X", Id:
                        // "a"} and {PortType: "X", Id: "b"} give COMList {"X": "a"}.
                        if (!comListDictionary.ContainsKey(portType))
                        {
                            comListDictionary.Add(portType, comId);
                        }
                    }

                    // Written back into param so the per-type services read the map from the token
                    // they receive. When no ports come back, param gets no COMList.
                    comListJToken = JObject.FromObject(comListDictionary);
                    param["COMList"] = comListJToken;

                }
                
            }

            foreach (JToken slaveJToken in slaveJArray)
            {
                string deviceType = slaveJToken.Value<string>("DeviceType");

                // Falls back to LOCType when DeviceType is missing or empty, so an entry holding
                // only {LOCType: "2"} is sent to AddIOC.
                if(deviceType == null || deviceType.Length < 1)
                    deviceType = slaveJToken.Value<string>("LOCType");

                if (deviceType == "2")
                {
                    LOCService.AddIOC(param, slaveJToken);
                }
                else if (deviceType == "3")
                {
                    CI710Service.AddDevice(param, slaveJToken);
                }
                else if (deviceType == "6")
                {
                    ModBusService.AddDevice(param, slaveJToken);
                }
                else if (deviceType == "4")
                {
                    CM710Service.AddDevice(param, slaveJToken);
                }
                else if (deviceType == "5")
                {
                    CM720Service.AddDevice(param, slaveJToken);
                }
                else
                {
                    // An unknown type is logged and the loop moves on to the next slave.
                    log.Error("无法识别的从站设备类型：" + deviceType);
                }
            }

           

            log.Debug("添加完成");
        }

        // param is the key sent to /Slave/GetDevice. The fetched record, not param, is what the
        // per-type DeleteDevice receives. The type codes match AddDeviceList except "2", which has
        // no branch here and reaches the error log.
        public void DeleteDevice(string param)
        {
            log.Debug("删除从站设备...");
            log.Debug("调用数据库模块获取需要删除的从站设备");


            JToken slaveJToken = null;
            ServerClient.CreateRequest("/Slave/GetDevice", param).Success(slaveObject =>
            {
                log.Debug("数据库模块成功获取需要删除的从站设备");
                slaveJToken = slaveObject as JToken;

            }).Error(ex =>
            {
                throw new Exception("数据库模块未能成功获取需要删除的从站设备", ex);

            }).Request();

            // A missing record ends the method with a warning rather than an error, and nothing is
            // deleted.
            if (slaveJToken == null)
            {
                log.Warn("无法获取需要删除的从站设备(没有抛出异常说明没有从站设备，return)");
                return;
            }

            String deviceType = slaveJToken.Value<String>("DeviceType");
            if (deviceType == "3")
            {
                CI710Service.DeleteDevice(slaveJToken);
            }
            else if (deviceType == "6")
            {
                ModBusService.DeleteDevice(slaveJToken);
            }
            else if (deviceType == "4")
            {
                CM710Service.DeleteDevice(slaveJToken);
            }
            else if (deviceType == "5")
            {
                CM720Service.DeleteDevice(slaveJToken);
            }
            else
            {
                log.Error("无法识别的从站设备类型：" + deviceType);
            }
            log.Debug("删除完成");
        }

        // Unlike DeleteDevice, a failed request here is only logged, so the method returns null
        // both when the request fails and when no record comes back. A found record is deep-cloned
        // before it is returned.
        public JToken GetDevice(string param)
        {
            log.Debug("获取从站设备...");


            JToken deviceJToken = null;
            {
                log.Debug("调用数据库模块获取从站设备");
                JToken deviceJObject = null;
                ServerClient.CreateRequest("/Slave/GetDevice", param).Success(deviceObject =>
                {
                    log.Debug("数据库模块成功获取从站设备");

                    deviceJObject = deviceObject as JToken;

                }).Error(ex =>
                {
                    log.Error(ex, "数据库模块未能成功获取从站设备");

                }).Request();

                if (deviceJObject == null)
                {
                    log.Error("无法获取控制器设备");
                }
                else
                {
                    deviceJToken = deviceJObject.DeepClone();
                }

            }           

            log.Debug("获取完成");

            return deviceJToken;
        }

        // Shows the translated notice through LoggerGUI before any lookup. It then fetches the
        // device list for param and deletes each entry through the service for its type. Each list
        // entry is passed straight to DeleteDevice without the per-device fetch that
        // DeleteDevice(string) performs.
        public void ClearDeviceList(string param)
        {
            string message = LanguageHelper.Translate("${P700.Component.Slave.DeleteOldSlaveDevices}");
            log.Debug("清空设备列表...");
            LoggerGUI.ShowMessage(message);
            log.Debug("调用数据库模块获取需要删除的从站设备列表");

            JArray deviceJArray = null;
            ServerClient.CreateRequest("/SlaveDeviceView/GetDeviceList", param).Success(deviceListObject =>
            {
                log.Debug("数据库模块成功获取需要删除的从站设备列表");
                deviceJArray = deviceListObject as JArray;

            }).Error(ex =>
            {
                throw new Exception("数据库模块未能成功获取需要删除的从站设备列表", ex);

            }).Request();

            // A null or empty list deletes nothing, but completion is still logged.
            if (deviceJArray != null && deviceJArray.Count > 0)
            {
                foreach(JToken deviceJToken in deviceJArray)
                {
                    string deviceType = deviceJToken.Value<string>("DeviceType");
                    if(deviceType == "3")
                    {
                        CI710Service.DeleteDevice(deviceJToken);
                    }
                    else if(deviceType == "6")
                    {
                        ModBusService.DeleteDevice(deviceJToken);
                    }
                    else if(deviceType == "4")
                    {
                        CM710Service.DeleteDevice(deviceJToken);
                    }
                    else if(deviceType == "5")
                    {
                        CM720Service.DeleteDevice(deviceJToken);
                    }
                    else
                    {
                        log.Error("无法识别的从站设备类型：" + deviceType);
                    }
                }
               
            }

            log.Debug("清空完成");
        }


       
    }
}
