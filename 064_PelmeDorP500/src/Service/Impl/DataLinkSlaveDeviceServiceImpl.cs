/*
 * Routes slave device operations to the matching device service by the record's DeviceType string:
 * CI510 records go to the CI510 service and ModBus records to the ModBus service, while any other
 * type is only logged as an error. Adding works on JSON supplied by the caller, whereas deleting
 * first fetches the stored record or list from the database module through the event server client
 * and then dispatches each entry. Values captured in a Success callback are read right after
 * Request returns.
 */
using System;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using TorvoLin;
using PelmeDor.Common.Service;

namespace PelmeDor.P500.Service.Impl
{
    [AppService(Names = new[] { "DataLinkSlaveDeviceService" }, Types = new[] { typeof(IDataLinkSlaveDeviceService) })]
    public class DataLinkSlaveDeviceServiceImpl : IDataLinkSlaveDeviceService
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 事件服务器客户端
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// P500从站设备服务
        /// </summary>
        [AppResource("CI510SlaveDeviceService")]
        public ICI510SlaveDeviceService CI510Service;

        /// <summary>
        /// MODBUS从站设备服务
        /// </summary>
        [AppResource("ModBusSlaveDeviceService")]
        public IModBusSlaveDeviceService ModBusService;

        /// <summary>
        /// 语言帮助类
        /// </summary>
        [AppResource("LanguageHelper")]
        public ILanguageHelper LanguageHelper;

        /// <summary>
        /// 日志器GUI
        /// </summary>
        [AppResource("LoggerGUI")]
        public ILoggerGUI LoggerGUI;

        // Returns the id produced by the chosen device service, or an empty string when DeviceType
        // matches neither CI510 nor ModBus; param is handed on unchanged to that service.
        public string AddDevice(JToken param, JToken slaveJToken)
        {
            log.Debug("添加从站设备列表...");

            string deviceId = "";

            // 获取父ID
            string parentId = param.Value<string>("ParentId");
            string deviceType = slaveJToken.Value<string>("DeviceType");
            // DeviceType is compared as a string to the SlaveDeviceTypeEnum values; a missing
            // field yields null, which falls through to the error branch.
            if (deviceType == SlaveDeviceTypeEnum.CI510)
            {
                deviceId = CI510Service.AddDevice(param, slaveJToken);
            }
            else if (deviceType == SlaveDeviceTypeEnum.ModBus)
            {
                deviceId = ModBusService.AddDevice(param, slaveJToken);
            }
            else
            {
                log.Error("无法识别的从站设备类型：" + deviceType);
            }
            

            log.Debug("添加完成");

            return deviceId;
        }

        // Adds every entry of slaveJArray under the same param, one at a time; ids returned by the
        // device services are discarded, and an unrecognized type is logged and skipped so the
        // rest of the list is still added.
        public void AddDeviceList(JToken param, JArray slaveJArray)
        {
            log.Debug("添加从站设备列表...");

            // 遍历从站设备数组
            foreach (JToken slaveJToken in slaveJArray)
            {
                string deviceType = slaveJToken.Value<string>("DeviceType");
                if (deviceType == SlaveDeviceTypeEnum.CI510)
                {
                    //P500S从站设备
                    CI510Service.AddDevice(param, slaveJToken);
                }
                else if(deviceType == SlaveDeviceTypeEnum.ModBus)
                {
                    //ModBus从站设备
                    ModBusService.AddDevice(param, slaveJToken);
                }
                else 
                {
                    log.Error("无法识别的从站设备类型：" + deviceType);
                }
            }

            log.Debug("添加完成");
        }

        // param is the request body for /Slave/GetDevice; the full stored record it returns
        // decides which device service performs the deletion and is handed to that service as is.
        public void DeleteDevice(string param)
        {
            log.Debug("删除从站设备...");

            log.Debug("调用数据库模块获取需要删除的从站设备");
            JToken slaveJToken = null;
            // 调用数据库模块获取需要删除的从站设备
            ServerClient.CreateRequest("/Slave/GetDevice", param)
                    .Success(slaveObject =>
                    {
                        log.Debug("数据库模块成功获取需要删除的从站设备");
                        slaveJToken = slaveObject as JToken;
                    })
                    .Error(ex =>
                    {
                        // A failed lookup throws, wrapping the cause, rather than carrying on with
                        // no record.
                        throw new Exception("数据库模块未能成功获取需要删除的从站设备", ex);
                    })
                    .Request();

            // The record captured by Success must be in hand by the time Request returns, since it
            // is read immediately here.
            string deviceType = slaveJToken.Value<string>("DeviceType");
            if (deviceType == SlaveDeviceTypeEnum.CI510)
            {
                //P500S从站设备
                CI510Service.DeleteDevice(slaveJToken);
            }
            else if (deviceType == SlaveDeviceTypeEnum.ModBus)
            {
                //ModBus从站设备
                ModBusService.DeleteDevice(slaveJToken);
            }
            else
            {
                log.Error("无法识别的从站设备类型：" + deviceType);
            }

            log.Debug("删除完成");
        }

        /// <summary>
        /// 清空设备列表
        /// </summary>
        /// <param name="param"></param>
        public void ClearDeviceList(string param)
        {
            // The message is translated and shown in the GUI log before any device is fetched or
            // removed.
            string deletingOldSlaveDevicesMessageText = LanguageHelper.Translate("${P500.Component.Slave.DeleteOldSlaveDevices}");

            log.Debug("清空设备列表...");

            LoggerGUI.ShowMessage(deletingOldSlaveDevicesMessageText);

            log.Debug("调用数据库模块获取需要删除的从站设备列表");
            JArray deviceJArray = null;

            // 调用数据库模块获取需要删除的从站设备
            ServerClient.CreateRequest("/Slave/GetDeviceList", param)
                    .Success(deviceListObject =>
                    {
                        log.Debug("数据库模块成功获取需要删除的从站设备列表");
                        // A response that is not a JArray leaves deviceJArray null, which the
                        // check below treats like an empty list: nothing is deleted.
                        deviceJArray = deviceListObject as JArray;

                    })
                    .Error(ex =>
                    {
                        throw new Exception("数据库模块未能成功获取需要删除的从站设备列表", ex);
                    })
                    .Request();

            #region 旧的从站设备

            // 从数据库里逐一删除从站设备和相关全局变量
            if (deviceJArray != null && deviceJArray.Count > 0)
            {
                // Each element is a full stored record, passed directly to the device service's
                // DeleteDevice, so no per-device lookup is needed as in DeleteDevice above.
                foreach (JToken jToken in deviceJArray)
                {
                    string deviceType = jToken.Value<string>("DeviceType");
                    if (deviceType == SlaveDeviceTypeEnum.CI510)
                    {
                        //P500S从站设备
                        CI510Service.DeleteDevice(jToken);
                    }
                    else if (deviceType == SlaveDeviceTypeEnum.ModBus)
                    {
                        //ModBus从站设备
                        ModBusService.DeleteDevice(jToken);
                    }
                    else
                    {
                        log.Error("无法识别的从站设备类型：" + deviceType);
                    }
                }
            }

            #endregion

            log.Debug("清空完成");
        }
    }
}
