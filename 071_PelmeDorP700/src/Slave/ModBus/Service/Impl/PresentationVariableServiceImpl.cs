/*
 * Refreshes the variable list of one Modbus slave device. When the request has no ParentName, it
 * rebuilds the parent name, the description and the global group by asking the event server, in
 * order, for the device, its position and its group, and then writes them back into the request.
 * It then hands the request to the transport-layer variable service. For each configured function
 * code, it looks up the device's storage area and that area's memory block and asks the data-link
 * service to flush the area. Each server call stores its answer in a Success callback, and the
 * next step reads that value right after Request(), so the sequence relies on Request finishing
 * its callbacks before it returns.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using PelmeDor.Common.Service;

namespace PelmeDor.P700.Slave.ModBus.Service.Impl
{
    /// <summary>
    /// 表示层MODBUS从站变量服务实现.
    /// </summary>
    [AppService(Names = new string[] { "PresentationModBusSlaveVariableService" }, Types = new Type[] { typeof(IPresentationVariableService) })]
    public class PresentationVariableServiceImpl : IPresentationVariableService
    {
        /// <summary>
        /// 日志记录器.
        /// </summary>
        static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 事件服务器.
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// 传输层变量服务.
        /// </summary>
        [AppResource("TransportModBusVariableService")]
        public ITransportModBusVariableService TransportVariableService;

        /// <summary>
        /// 数据链路层存储区服务.
        /// </summary>
        [AppResource("DataLinkModBusStorageAreaService")]
        public IDataLinkModBusStorageAreaService DataLinkAreaService;

        /// <summary>
        /// 功能代码服务.
        /// </summary>
        [AppResource("ModBusFunctionCodeConfigService")]
        public IModBusFunctionCodeConfigService FunctionCodeService;

        public void UpdateVariableList(JToken param)
        {
            log.Debug("修改MODBUS从站变量列表...");
            // 获取从站设备参数
            string parentId = param.Value<string>("ParentId");
            // ParentId is used by every later lookup; the other four values may be absent, and
            // ParentName decides whether they are rebuilt.
            string parentName = param.Value<string>("ParentName");
            string parentDescription = param.Value<string>("ParentDescription");
            string gGroupId = param.Value<string>("GGroupId");
            string gGroupName = param.Value<string>("GGroupName");

            // 参数ParentName为空时，由从站设备信息生成父项参数
            if (parentName == null || parentName.Length < 1) // 防止控制器赋值为空
            {
                // 调用DBS获取从站设备
                log.Debug("调用数据库模块获取从站设备");
                // These are set inside the Success callback and read after Request() returns; they
                // stay null if the callback has not run.
                string grandParentId = null;
                string deviceTypeName = null;
                ServerClient.CreateRequest("/Slave/GetDevice", parentId).
                    Success((object slaveObject) => {
                        log.Debug("数据库模块成功获取从站设备");
                        JToken slaveResult = slaveObject as JToken;
                        grandParentId = slaveResult.Value<string>("ParentId");
                        deviceTypeName = slaveResult.Value<string>("DeviceTypeName");
                    }).
                    Error((Exception ex) => {
                        // A lookup failure is raised as a new exception that wraps the original
                        // one.
                        throw new Exception("数据库模块未能成功获取从站设备", ex);
                    }).
                    Request();

                // 获取从站位置
                log.Debug("获取从站位置");
                string positionName = null;
                JToken queryParam = new JObject();
                // The position is looked up by the device's parent id, the Slave category and the
                // device id as DataId, the same three keys that the position join in
                // SlaveDeviceViewMapperImpl uses.
                queryParam["ParentId"] = grandParentId;
                queryParam["Category"] = "Slave";
                queryParam["DataId"] = parentId;
                ServerClient.CreateRequest("/Position/GetResourceByDataId", queryParam).
                    Success((object positionObject) => {
                        log.Debug("成功获取从站位置");
                        JToken positionResult = positionObject as JToken;
                        positionName = positionResult.Value<string>("Name");
                    }).
                    Error((Exception ex) => {
                        throw new Exception("无法获取从站位置", ex);
                    }).
                    Request();

                // The global group id is the slave device's own id.
                gGroupId = parentId;
                // The position name is padded to two characters with leading zeros: "3" gives A03
                // and LOC(3), "12" gives A12, and "123" stays A123 because PadLeft never shortens
                // a string.
                parentName = "A" + positionName.PadLeft(2, '0');
                parentDescription = "LOC(" + positionName + ")";

                // 获取父项的全局变量分组
                log.Debug("获取父项的全局变量分组");
                ServerClient.CreateRequest("/CALVOMEX/GetGroupByDataId", parentId).
                    Success((object gGroupObject) => {
                        log.Debug("成功获取父项的全局变量分组");
                        JToken gGroupResult = gGroupObject as JToken;
                        gGroupName = gGroupResult.Value<string>("Name");
                    }).
                    Error((Exception ex) => {
                        throw new Exception("无法获取父项的全局变量分组", ex);
                    }).
                    Request();

                // The rebuilt values are written back into param because param itself, not these
                // locals, is what goes to TransportVariableService next.
                param["ParentName"] = parentName;
                param["ParentDescription"] = parentDescription;
                param["GGroupId"] = gGroupId;
                param["GGroupName"] = gGroupName;
            }

            // 刷新通用层变量
            TransportVariableService.UpdateVariableList(param);

            // 刷新MODBUS存储区域列表
            log.Debug("刷新MODBUS存储区域列表");
            // Each entry supplies the Value used as the storage area name and the StorageArea code
            // that is sent on to the memory-block lookup and the flush.
            JArray functionCodeList = FunctionCodeService.GetCodeList();
            foreach (JToken code in functionCodeList) {
                string mName = code.Value<string>("Value");
                string storageArea = code.Value<string>("StorageArea");

                log.Debug("调用数据库模块获取MODBUS存储区域");
                string modbusAreaId = null;
                JToken queryAreaParam = new JObject();
                queryAreaParam["ParentId"] = parentId;
                queryAreaParam["Name"] = mName;
                // The area is found by this device's id and the code's Value, so the lookup is
                // limited to this device.
                ServerClient.CreateRequest("/ModBusStorageArea/GetAreaByName", queryAreaParam).
                    Success((object modbusAreaObject) => {
                        log.Debug("数据库模块成功获取MODBUS存储区域");
                        JToken modbusAreaResult = modbusAreaObject as JToken;
                        modbusAreaId = modbusAreaResult.Value<string>("Id");
                    }).
                    Error((Exception ex) => {
                        throw new Exception("数据库模块未能成功获取MODBUS存储区域", ex);
                    }).
                    Request();

                // 获取MODBUS存储区域的内存分组
                log.Debug("获取MODBUS存储区域的内存分组");
                string modbusStorageAreaMBlockId = null;
                JToken queryMBlockParam = new JObject();
                // The memory block is keyed by the area id found just above, so this request has
                // to come after the area lookup.
                queryMBlockParam["DataId"] = modbusAreaId;
                queryMBlockParam["StorageArea"] = storageArea;
                queryMBlockParam["Category"] = "ModBus";
                ServerClient.CreateRequest("/TMMM/GetGroupByKey", queryMBlockParam).
                    Success((object mBlockObject) => {
                        log.Debug("成功获取MODBUS存储区域的内存分组");
                        JToken mBlockResult = mBlockObject as JToken;
                        modbusStorageAreaMBlockId = mBlockResult.Value<string>("Id");
                    }).
                    Error((Exception ex) => {
                        throw new Exception("无法获取MODBUS存储区域的内存分组", ex);
                    }).
                    Request();

                // 刷新ModBus存储区域
                log.Debug("刷新ModBus存储区域");
                // The flush takes the parent values from the locals, which equal those in param
                // whether they came in with the request or were rebuilt above.
                JToken modbusReq = new JObject();
                modbusReq["ParentName"] = parentName;
                modbusReq["ParentDescription"] = parentDescription;
                modbusReq["GGroupId"] = gGroupId;
                modbusReq["GGroupName"] = gGroupName;
                modbusReq["ModBusStorageAreaId"] = modbusAreaId;
                modbusReq["StorageArea"] = storageArea;
                modbusReq["ModBusStorageAreaMBlockId"] = modbusStorageAreaMBlockId;
                // One flush is made for each function code; an empty code list means no area is
                // flushed.
                DataLinkAreaService.FlushArea(modbusReq);
            }

            log.Debug("修改完成");
        }
    }
}
