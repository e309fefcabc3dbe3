/*
 * Adds, updates, deletes and reads slave devices under a controller, sending each request to one
 * service per device type. AddDeviceByName fetches a device template from the hardware module by
 * type name and hands a copy tagged with ParentId to AddDevice. AddDevice and UpdateDevice pick a
 * service from the DeviceType code, and each write method runs in its own SqlSession transaction.
 * Failures inside a transaction are rolled back and logged without being rethrown, so callers see
 * null or a normal return.
 */
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.DataBase;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using PelmeDor.P700.Service;

namespace PelmeDor.P700.Service.Impl
{
    /// <summary>
    /// 从站设备业务服务
    /// </summary>
    [AppService(
        Names = new string[] {
            "SlaveDeviceBusinessService"
        },
        Types = new Type[] {
            typeof(ISlaveDeviceBusinessService)
        }
    )]
    public class SlaveDeviceBusinessServiceImpl : ISlaveDeviceBusinessService
    {
        private static NLog.Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public IEventServerClient ServerClient;

        [AppResource("TransactionSqlSession")]
        public ITransactionSqlSession SqlSession;

        // The four type services here match the DeviceType codes "3", "4", "5" and "6" used by
        // AddDevice and UpdateDevice.
        [AppResource("CI710SlaveDeviceService")]
        public ICI710SlaveDeviceService CI710Service;

        [AppResource("CM710SlaveDeviceService")]
        public ICM710SlaveDeviceService CM710Service;

        [AppResource("CM720SlaveDeviceService")]
        public ICM720SlaveDeviceService CM720Service;

        [AppResource("ModBusSlaveDeviceService")]
        public IModBusSlaveDeviceService ModBusService;

        // Handles deletion and lookup by id, with no choice by device type.
        [AppResource("DataLinkSlaveDeviceService")]
        public IDataLinkSlaveDeviceService SlaveService;

        /// <summary>
        /// 添加从站设备
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        public string AddDeviceByName(JToken param)
        {
            log.Debug("添加从站设备...");
            string deviceId = null;
            string parentId = param.Value<string>("ParentId");
            string deviceName = param.Value<string>("DeviceTypeName");
            log.Debug("调用硬件模块获取从站设备");
            JToken deviceJToken = null;
            // The hardware lookup runs before any transaction is opened. A reply that is not a
            // JToken leaves deviceJToken null, and the method then returns null without adding
            // anything.
            ServerClient.CreateRequest("/Hardware/Slave/GetDeviceByName", deviceName)
                .Success(deviceObject =>
                {
                    log.Debug("硬件模块成功获取从站设备");
                    deviceJToken = deviceObject as JToken;
                })
                .Error(ex =>
                {
                    throw new Exception("硬件模块未能成功获取从站设备", ex);
                })
                .Request();
            if (deviceJToken != null)
            {
                // A copy of the looked-up device gets the parent id, so AddDevice reads
                // "DeviceType" and the device's fields from the top of this token.
                JToken packJToken = deviceJToken.DeepClone();
                packJToken["ParentId"] = parentId;
                deviceId = AddDevice(packJToken);
            }
            log.Debug("添加完成");
            return deviceId;
        }

        /// <summary>
        /// 添加从站设备
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        public string AddDevice(JToken param)
        {
            log.Debug("添加从站设备...");
            string deviceId = null;
            // DeviceType is read from the top level of param; for tokens built by AddDeviceByName
            // that level holds the device's fields and ParentId.
            string parentId = param.Value<string>("ParentId");
            string deviceType = param.Value<string>("DeviceType");
            // Each type service gets this token, holding only ParentId, as its first argument and
            // the full param as its second.
            JToken packJToken = new JObject();
            packJToken["ParentId"] = parentId;
            SqlSession.BeginTransaction();
            try
            {
                // The type code picks the service: for example, DeviceType "5" goes to
                // CM720Service. An unknown code is only logged; the transaction is still committed
                // with no change and null is returned.
                if (deviceType == "3")
                {
                    deviceId = CI710Service.AddDevice(packJToken, param);
                }
                else if (deviceType == "4")
                {
                    deviceId = CM710Service.AddDevice(packJToken, param);
                }
                else if (deviceType == "5")
                {
                    deviceId = CM720Service.AddDevice(packJToken, param);
                }
                else if (deviceType == "6")
                {
                    deviceId = ModBusService.AddDevice(packJToken, param);
                }
                else
                {
                    log.Error("无法识别的设备类型：" + deviceType);
                }
                SqlSession.Commit();
            }
            catch (Exception ex)
            {
                // If a type service throws, deviceId is never assigned, so after the rollback the
                // method returns null instead of throwing.
                SqlSession.Rollback();
                log.Error(ex, "无法添加从站设备");
            }
            log.Debug("添加完成");
            return deviceId;
        }

        /// <summary>
        /// 修改从站设备
        /// </summary>
        /// <param name="param"></param>
        public void UpdateDevice(JToken param)
        {
            log.Debug("修改从站设备...");
            SqlSession.BeginTransaction();
            try
            {
                // DeviceType is read inside the try and uses the same codes as AddDevice. An
                // unknown code is logged, and the transaction is committed with no change.
                string deviceType = param.Value<string>("DeviceType");
                if (deviceType == "3")
                {
                    CI710Service.UpdateDevice(param);
                }
                else if (deviceType == "4")
                {
                    CM710Service.UpdateDevice(param);
                }
                else if (deviceType == "5")
                {
                    CM720Service.UpdateDevice(param);
                }
                else if (deviceType == "6")
                {
                    ModBusService.UpdateDevice(param);
                }
                else
                {
                    log.Error("无法识别的设备类型：" + deviceType);
                }
                SqlSession.Commit();
            }
            catch (Exception ex)
            {
                // Errors are rolled back and logged only; the caller is not told that the update
                // failed.
                SqlSession.Rollback();
                log.Error(ex, "无法修改从站设备");
            }
            log.Debug("修改完成");
        }

        /// <summary>
        /// 删除从站设备
        /// </summary>
        /// <param name="param"></param>
        public void DeleteDevice(string param)
        {
            log.Debug("删除从站设备...");
            // The whole deletion is done by SlaveService inside one transaction. A failure is
            // rolled back and logged, not rethrown.
            SqlSession.BeginTransaction();
            try
            {
                SlaveService.DeleteDevice(param);
                SqlSession.Commit();
            }
            catch (Exception ex)
            {
                SqlSession.Rollback();
                log.Error(ex, "无法删除从站设备");
            }
            log.Debug("删除完成");
        }

        /// <summary>
        /// 获取从站设备
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        public JToken GetDevice(string param)
        {
            log.Debug("获取从站设备...");
            // Reads without a transaction and returns whatever SlaveService returns.
            return SlaveService.GetDevice(param);
        }

    }
}
