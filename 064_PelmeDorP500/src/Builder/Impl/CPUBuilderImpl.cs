/*
 * Assembles the full controller description. It fetches the CPU record from the event server, then
 * queries each injected builder in turn and attaches every non-empty result to the CPU token under
 * its own key. The builders cover system variables, MQTT, Ethernet, CAN and serial ports, MBS,
 * extension units, slave devices and user variables. All sub-builder calls except the
 * user-variable one take the CPU Id, so the CPU request must come first. Unlike the port builders,
 * a failed CPU request raises an exception from the Error callback instead of producing null.
 */
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using PelmeDor.P500.Service;
using PelmeDor.Common.Builder;

namespace PelmeDor.P500.Builder.Impl
{
    /// <summary>
    /// CPU编译器实现类
    /// </summary>
    [AppServiceAttribute(Name = "CPUBuilder", Type = typeof(ICPUBuilder))]
    public class CPUBuilderImpl : ICPUBuilder
    {
        /// <summary>
        /// 日志对象
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 后台服务客户端
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// 系统变量编译器
        /// </summary>
        [AppResource("SystemVariableBuilder")]
        public ISystemVariableBuilder SystemVariableBuilder;

        /// <summary>
        /// 用户变量编译器
        /// </summary>
        [AppResource("UserVariableListBuilder")]
        public IUserVariableListBuilder UserVariableListBuilder;

        /// <summary>
        /// MQTT编译器
        /// </summary>
        [AppResource("MQTTBuilder")]
        public IMQTTBuilder MQTTBuilder;

        /// <summary>
        /// 以太网端口编译器
        /// </summary>
        [AppResource("ETHPortBuilder")]
        public IETHPortBuilder ETHPortBuilder;

        /// <summary>
        /// 域网端口编译器
        /// </summary>
        [AppResource("CANPortBuilder")]
        public ICANPortBuilder CANPortBuilder;

        /// <summary>
        /// 串行端口编译器
        /// </summary>
        [AppResource("COMPortBuilder")]
        public ICOMPortBuilder COMPortBuilder;

        /// <summary>
        /// MBS编译器
        /// </summary>
        [AppResource("MBSBuilder")]
        public IMBSBuilder MBSBuilder;

        /// <summary>
        /// 扩展单元端口编译器
        /// </summary>
        [AppResource("LOCHubBuilder")]
        public ILOCHubBuilder LOCHubBuilder;

        /// <summary>
        /// 从站设备编译器
        /// </summary> 
        [AppResource("SlaveDeviceBuilder")]
        public ISlaveDeviceBuilder SlaveDeviceBuilder;

        /// <summary>
        /// 编译 
        /// </summary>
        /// <returns>JToken</returns>
        public JToken GetCPU()
        {
            log.Debug("编译控制器设备...");

            log.Debug("调用数据库模块获取控制器设备");
            JToken deviceJToken = null;
            // No parameter is sent, so the returned record is not selected by any ID on this side.
            ServerClient.CreateRequest("/CPU/GetCPU", null).
                Success(delegate (object deviceObject)
                {
                    log.Debug("数据库模块成功获取控制器设备");
                    deviceJToken = deviceObject as JToken;
                }).Error(delegate (Exception ex)
                {
                    // Wraps the original error as the inner exception. Where it surfaces depends
                    // on how Request() runs the callback.
                    throw new Exception("数据库模块未能成功获取控制器设备", ex);
                }).Request();

            //获取CPU ID
            string cpuId = deviceJToken.Value<string>("Id");

            //编译系统变量
            JArray systemVariableJArray = SystemVariableBuilder.GetVariableList(cpuId);
            // Every section below follows the same rule: a key is added only for a non-null,
            // non-empty result. An absent key therefore means no data rather than an empty list.
            if (systemVariableJArray != null && systemVariableJArray.Count > 0)
            {
                deviceJToken["SystemVariableList"] = systemVariableJArray;
            }

            //编译MQTT
            JToken mqttJToken = MQTTBuilder.GetMQTTByParentId(cpuId);
            // MQTT is a single token rather than an array, so only null is checked.
            if (mqttJToken != null)
            {
                deviceJToken["MQTT"] = mqttJToken;
            }

            //编译以太网端口
            JArray ethPortJToken = ETHPortBuilder.GetPortList(cpuId);
            if (ethPortJToken != null && ethPortJToken.Count > 0)
            {
                deviceJToken["ETHList"] = ethPortJToken;
            }

            //编译域网端口
            JArray canPortJToken = CANPortBuilder.GetPortList(cpuId);
            if (canPortJToken != null && canPortJToken.Count > 0)
            {
                deviceJToken["CANList"] = canPortJToken;
            }

            //获取所有端口列表
            log.Debug("调用数据库模块获取串行端口列表");
            // The serial ports come back already expanded by the COM port builder, each with its
            // own DeviceList where devices exist.
            JArray comPortJArray = COMPortBuilder.GetPortList(cpuId);
            if (comPortJArray != null && comPortJArray.Count > 0)
            {
                deviceJToken["COMList"] = comPortJArray;
            }

            //编译MBS
            JToken mbsJToken = MBSBuilder.GetMBSByParentId(cpuId);
            if (mbsJToken != null)
            {
                deviceJToken["MBS"] = mbsJToken;
            }

            //组合扩展单元端口
            JArray locJAyyar = LOCHubBuilder.GetLOCListByParentId(cpuId);
            // The same LOC hub builder also fills LOCList for CI510 slave devices; here it is
            // queried with the CPU Id.
            if (locJAyyar != null && locJAyyar.Count > 0)
            {
                deviceJToken["LOCList"] = locJAyyar;
            }

            //编译从站设备
            JArray slaveJArray = SlaveDeviceBuilder.GetDeviceList(cpuId);
            if (slaveJArray != null && slaveJArray.Count > 0)
            {
                deviceJToken["SlaveList"] = slaveJArray;
            }

            //编译用户变量
            JToken userJToken = UserVariableListBuilder.GetVariableList();
            // User variables are fetched without the CPU Id, so this section does not depend on
            // the record fetched above.
            if (userJToken != null)
            {
                deviceJToken["UserVariableList"] = userJToken;
            }

            log.Debug("编译完成");
            // Returns the token fetched from the server, now carrying every added key. For
            // example, a CPU with two Ethernet ports and no CAN ports gets an ETHList of 2 entries
            // and no CANList key.
            return deviceJToken;
        }
    }
}
