/*
 * Handles adding, updating and deleting Siemens PLC devices, wrapping each database change made by
 * the device data service in a transaction on the shared SQL session. To add a device, it first
 * asks the memory manager over the event client for the parent's memory group in storage area M3
 * and category PLC. It then splits the input into an identity record (parent, memory group, brand,
 * type, creation time) and a behaviour record (name, slave id, timeout, order, description), which
 * the data service stores together.
 */
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.DataBase;
using Newtonsoft.Json.Linq;
using System;
using NLog;

namespace PelmeDor.Common.Service.Impl {

    [AppService(Type = typeof(ISiemensPLCDeviceBusinessService), Name = "SiemensPLCDeviceBusinessService")]
    public class SiemensPLCDeviceBusinessServiceImpl : ISiemensPLCDeviceBusinessService {

        [AppResource]
        public IEventServerClient ServerClient;

        [AppResource("TransactionSqlSession")]
        public ITransactionSqlSession SqlSession;

        [AppResource("DataLinkSiemensPLCDeviceService")]
        public IDataLinkSiemensPLCDeviceService DeviceService;

        private static Logger log = LogManager.GetCurrentClassLogger();

        public string AddDevice(JToken param) {
            log.Debug("添加西门子PLC设备...");
            string res = null;
            string parentId = param.Value<string>("ParentId");
            string brand = param.Value<string>("Brand");
            string deviceType = param.Value<string>("DeviceType");
            string name = param.Value<string>("Name");
            string slaveId = param.Value<string>("SlaveId");
            string timeout = param.Value<string>("Timeout");
            string description = param.Value<string>("Description");
            // A null or empty brand defaults to Siemens, while any other value is kept as given.
            if (brand == null || brand.Length < 1) {
                brand = "Siemens";
            }
            log.Debug("调用内存管理模块获取PLC设备的父项内存分组");
            JToken parentMBlockJToken = null;
            JToken parentMBlockRes = new JObject();
            parentMBlockRes["DataId"] = parentId;
            parentMBlockRes["StorageArea"] = "M3";
            parentMBlockRes["Category"] = "PLC";
            ServerClient.CreateRequest("/TMMM/GetGroupByKey", parentMBlockRes)
            // 调用成功时的回调
            .Success(parentMBlockObject => {
                log.Debug("内存管理模块成功获取PLC设备的父项内存分组");
                parentMBlockJToken = parentMBlockObject as JToken;
            })
            // 调用异常（失败）时的回调
            .Error(ex => {
                log.Error(ex, "内存管理模块未能成功获取PLC设备的父项内存分组");
            }).Request();
            // Only the success callback sets the token, so it must have run by the time Request()
            // returns. An error callback or a non-JToken response leaves it null, and the add
            // stops here before any transaction opens.
            if (parentMBlockJToken == null) throw new NullReferenceException("无法获取PLC设备父项的内存分组");
            string parentMBlockId = parentMBlockJToken.Value<string>("Id");
            // Local time to the millisecond as a 17-digit string, which sorts in time order when
            // compared as text.
            string createTime = DateTime.Now.ToString("yyyyMMddHHmmssfff");
            JToken insRes = new JObject();
            insRes["ParentId"] = parentId;
            insRes["ParentMBlockId"] = parentMBlockId;
            insRes["Brand"] = brand;
            insRes["DeviceType"] = deviceType;
            insRes["CreateTime"] = createTime;
            JToken behRes = new JObject();
            behRes["Name"] = name;
            behRes["SlaveId"] = slaveId;
            behRes["Timeout"] = timeout;
            // New devices always start with order number 0.
            behRes["OrderNumber"] = 0;
            behRes["Description"] = description;
            SqlSession.BeginTransaction();
            try {
                res = DeviceService.AddDevice(insRes, behRes);
                SqlSession.Commit();
            }
            catch(Exception e) {
                SqlSession.Rollback();
                log.Error(e, "无法添加西门子PLC设备");
            }
            log.Debug("添加完成");
            return res;
        }

        /// <summary>
        /// Errors are rolled back, logged and rethrown to the caller.
        /// </summary>
        public void UpdateDevice(JToken param) {
            log.Debug("修改西门子PLC设备...");
            // The input goes to the data service unchanged, and this method adds only the
            // transaction boundary and logging.
            SqlSession.BeginTransaction();
            try {
                DeviceService.UpdateDevice(param);
                SqlSession.Commit();
            }
            catch (Exception e) {
                SqlSession.Rollback();
                log.Error(e, "无法修改西门子PLC设备");
                throw;
            }
            log.Debug("修改完成");
        }

        public void DeleteDevice(string param) {
            log.Debug("删除西门子PLC设备...");
            SqlSession.BeginTransaction();
            try {
                DeviceService.DeleteDevice(param);
                SqlSession.Commit();
            }
            catch (Exception e) {
                SqlSession.Rollback();
                log.Error(e, "无法删除西门子PLC设备");
                throw;
            }
            log.Debug("删除完成");
        }
    }

}
