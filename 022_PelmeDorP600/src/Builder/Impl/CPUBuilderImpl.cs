/*
 * Assembles one JSON view of the controller device. It fetches the device record from
 * /CPU/GetDevice, then uses its Id to collect system variables, Ethernet and serial port lists,
 * and MBS and LOC children. Each part is attached to the record under its own key. Parts that are
 * missing or empty are left off, and request errors are logged, not thrown.
 */
using System;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using PelmeDor.Common.Builder;

namespace PelmeDor.P600.Builder.Impl
{
    [AppService(Name = "CPUBuilder", Type = typeof(ICPUBuilder))]
    public class CPUBuilderImpl : ICPUBuilder
    {
        [AppResource]
        public IEventServerClient ServerClient;

        [AppResource("SystemVariableBuilder")]
        public ISystemVariableBuilder SystemVariableBuilder;

        [AppResource("P600MBSBuilder")]
        public IP600MBSBuilder MBSBuilder;

        [AppResource("ProfiNetCPUBuilder")]
        public IProfiNetCPUBuilder ProfiNetCPUBuilder;

        [AppResource("LOCBuilder")]
        public ILOCBuilder LOCBuilder;

        [AppResource("UserVariableListBuilder")]
        public IUserVariableListBuilder UserVariableListBuilder;

        private static Logger log = LogManager.GetCurrentClassLogger();

        public JToken GetDevice()
        {
            log.Debug("编译控制器设备...");
            JToken deviceJToken = null;
            log.Debug("调用数据库模块获取控制器设备");
            ServerClient.CreateRequest("/CPU/GetDevice", null).Success((deviceObject) =>
            {
                log.Debug("数据库模块成功获取控制器设备");
                deviceJToken = deviceObject as JToken;
            }).Error((ex) =>
            {
                log.Error(ex, "数据库模块未能成功获取控制器设备");
            }).Request();
            // If the device request fails or returns something other than a JToken, nothing else
            // is fetched and null is returned.
            if (deviceJToken == null)
            {
                log.Error("无法获取控制器设备");
            }
            else
            {
                // This Id keys the child lookups below; a missing Id reads as null and is passed
                // on as is.
                string deviceId = deviceJToken.Value<string>("Id");
                JArray sVarJArray = SystemVariableBuilder.GetVariableList(deviceId);
                // Empty arrays count as missing, so a device with no system variables has no
                // SystemVariableList key at all rather than an empty array.
                if (sVarJArray != null && sVarJArray.Count > 0)
                {
                    // Assigning by key overwrites any value the device record already held under
                    // that name.
                    deviceJToken["SystemVariableList"] = sVarJArray;
                }
                log.Debug("调用数据库模块获取网络端口列表");
                JArray ethJArray = null;
                ServerClient.CreateRequest("/ETH/GetPortList", deviceId).Success((portListObject) =>
                {
                    log.Debug("数据库模块成功获取网络端口列表");
                    ethJArray = portListObject as JArray;
                }).Error((ex) =>
                {
                    log.Error(ex, "数据库模块无法获取网络端口列表");
                }).Request();
                // Same rule as for system variables: the ETHList key appears only when at least
                // one port came back as a JArray.
                if (ethJArray != null && ethJArray.Count > 0)
                {
                    deviceJToken["ETHList"] = ethJArray;
                }
                log.Debug("调用数据库模块获取串行端口列表");
                JArray comJArray = null;
                ServerClient.CreateRequest("/COM/GetPortList", deviceId).Success((portListObject) =>
                {
                    log.Debug("数据库模块成功获取串行端口列表");
                    comJArray = portListObject as JArray;
                }).Error((ex) =>
                {
                    log.Error(ex, "数据库模块无法获取串行端口列表");
                }).Request();
                // COMList follows the same rule; a request error just leaves the key off while the
                // remaining parts are still gathered.
                if (comJArray != null && comJArray.Count > 0)
                {
                    deviceJToken["COMList"] = comJArray;
                }
                JToken mbsJToken = MBSBuilder.GetMBSByParentId(deviceId);
                // Objects are only null-checked, not checked for emptiness, so an empty MBS object
                // is still attached.
                if (mbsJToken != null)
                {
                    deviceJToken["MBS"] = mbsJToken;
                }
                // Unlike the other children, ProfiNet and the user variable list are looked up
                // without the device id.
                JToken profiJToken = ProfiNetCPUBuilder.GetCPU();
                if (profiJToken != null)
                {
                    deviceJToken["ProfiNet"] = profiJToken;
                }
                JToken locJToken = LOCBuilder.GetLOCByParentId(deviceId);
                if (locJToken != null)
                {
                    deviceJToken["LOC"] = locJToken;
                }
                JToken uvlJToken = UserVariableListBuilder.GetVariableList();
                if (uvlJToken != null)
                {
                    deviceJToken["UserVariableList"] = uvlJToken;
                }
            }
            log.Debug("编译完成");
            // Null only when the device itself could not be fetched; otherwise it is the record
            // with whichever parts were found.
            return deviceJToken;
        }
    }
}
