/*
 * Answers device type questions for P500 PLC brands. Siemens and Mitsubishi are delegated to their
 * own configuration services, while Modbus is served from a one-entry list built in the
 * constructor. The brand string picks the branch by exact match, and any other brand gives null.
 * Modbus results are deep clones of the stored entries.
 */
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Collections.Generic;
using Mimevan.Tools.App.Local;
using PelmeDor.Common.Service;

namespace PelmeDor.P500.Service.Impl
{
    /// <summary>
    /// P500PLC设备类型配置服务实现
    /// </summary>
    [AppService(Name = "P500PLCDeviceTypeConfigService", Type = typeof(IP500PLCDeviceTypeConfigService))]
    public class P500PLCDeviceTypeConfigServiceImpl : IP500PLCDeviceTypeConfigService
    {
        /// <summary>
        /// 日志
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 西门子PLC设备类型配置服务
        /// </summary>
        [AppResource("SiemensPLCDeviceTypeConfigService")]
        public ISiemensPLCDeviceTypeConfigService SiemensService;

        /// <summary>
        /// 三菱PLC设备类型配置服务
        /// </summary>
        [AppResource("MitsubishiPLCDeviceTypeConfigService")]
        public IMitsubishiPLCDeviceTypeConfigService MitsubishiService;

        /// <summary>
        /// 设备类型列表
        /// </summary>
        public List<JToken> ModbusDeviceTypeList;

        /// <summary>
        /// 构造函数
        /// </summary>
        public P500PLCDeviceTypeConfigServiceImpl()
        {
            // Fills the Modbus list at construction, before any lookup can use it.
            InitModbusDeviceTypeList();
        }

        /// <summary>
        /// 获取设备类型列表
        /// </summary>
        /// <param name="param">参数</param>
        /// <returns>设备类型列表</returns>
        public JArray GetDeviceTypeList(string param)
        {
            // Exact, case-sensitive comparison against the same brand values that the brand
            // configuration list uses.
            if (param == "Siemens")
            {
                return SiemensService.GetDeviceTypeList();
            }
            else if (param == "Mitsubishi")
            {
                return MitsubishiService.GetDeviceTypeList();
            }
            else if (param == "Modbus")
            {
                // Clones each entry so callers cannot change the shared list through the returned
                // array.
                JArray deviceTypeJArray = new JArray();
                foreach (JToken deviceType in ModbusDeviceTypeList)
                {
                    JToken deviceTypeT = deviceType.DeepClone();
                    deviceTypeJArray.Add(deviceTypeT);
                }
                return deviceTypeJArray;
            }
            else
            {
                // Any other brand, including null, yields null rather than an error.
                return null;
            }
        }

        /// <summary>
        /// 根据设备类型的名称获取设备类型
        /// </summary>
        /// <param name="param">参数</param>
        /// <returns>设备类型</returns>
        public JToken GetDeviceTypeByName(JToken param)
        {
            // Both values come from the JSON object; a missing Brand falls through to the null
            // result.
            string brand = param.Value<string>("Brand");
            string name = param.Value<string>("Name");
            if (brand == "Siemens")
            {
                return SiemensService.GetDeviceTypeByName(name);
            }
            else if (brand == "Mitsubishi")
            {
                return MitsubishiService.GetDeviceTypeByName(name);
            }
            else if(brand == "Modbus")
            {
                JToken deviceTypeJToken = null;
                // Linear scan by exact Name, returning the first match as a clone, or null if none
                // matches.
                foreach (JToken deviceType in ModbusDeviceTypeList)
                {
                    string deviceTypeName = deviceType.Value<string>("Name");
                    if (deviceTypeName == name)
                    {
                        deviceTypeJToken = deviceType.DeepClone();
                        break;
                    }
                }
                return deviceTypeJToken;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// 初始化P500-PLC设备的Modbus设备类型列表
        /// </summary>
        private void InitModbusDeviceTypeList()
        {
            // One entry named Modbus with OrderNumber 0; unlike the brand entries it has no Value
            // field, so lookups here go by Name.
            ModbusDeviceTypeList = new List<JToken>();
            JToken modbusDeviceTypeJToken = new JObject();
            modbusDeviceTypeJToken["Name"] = "Modbus";
            modbusDeviceTypeJToken["OrderNumber"] = 0;
            ModbusDeviceTypeList.Add(modbusDeviceTypeJToken);
        }
    }
}
