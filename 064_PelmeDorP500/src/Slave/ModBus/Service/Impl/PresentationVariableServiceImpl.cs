/*
 * Updates the variable list of a Modbus slave and then refreshes its Modbus storage areas. When
 * the request lacks ParentName, GGroupId or GGroupName, the method fills them through three bus
 * requests in sequence. The slave device yields its parent id, that id locates the slave's
 * position resource, and the slave id yields the global variable group; the results are written
 * back into param. The completed param goes to TransportVariableService. Then each function code
 * from FunctionCodeService selects one storage area of the slave, and DataLinkAreaService flushes
 * that area with the same name, description and group values.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using PelmeDor.Common.Service;

namespace PelmeDor.P500.Slave.ModBus.Service.Impl
{
    /// <summary>
    /// MODBUS从站变量处理流程
    /// </summary>
    [AppService(
            Names = new string[] { "PresentationModBusSlaveVariableService" },
            Types = new System.Type[] { typeof(IPresentationVariableService) }
       )]
    public class PresentationVariableServiceImpl : IPresentationVariableService
    {

        private static Logger log = LogManager.GetCurrentClassLogger();

        #region Service注入

        [AppResource]
        public IEventServerClient ServerClient;

        [AppResource("TransportModBusVariableService")]
        public ITransportModBusVariableService TransportVariableService;

        [AppResource("DataLinkModBusStorageAreaService")]
        public IDataLinkModBusStorageAreaService DataLinkAreaService;

        [AppResource("ModBusFunctionCodeConfigService")]
        public IModBusFunctionCodeConfigService FunctionCodeService;

        #endregion

        public void UpdateVariableList(JToken param)
        {

            log.Debug("修改MODBUS从站变量列表...");

            string parentId = param.Value<string>("ParentId");
            string parentName = param.Value<string>("ParentName");
            string parentDes = param.Value<string>("ParentDescription");
            string ggroupId = param.Value<string>("GGroupId");
            string ggroupName = param.Value<string>("GGroupName");
            // If any one of the three is missing, all four values are recomputed, so a supplied
            // ParentDescription or GGroupId is replaced as well.
            if (string.IsNullOrEmpty(parentName) || string.IsNullOrEmpty(ggroupId) || string.IsNullOrEmpty(ggroupName))
            {

                log.Debug("调用数据库模块获取从站设备");
                string grandParentId = null;
                string deviceTypeName = null;
                // Each Request is followed by code that reads the locals set in its Success
                // handler. The code therefore depends on the handler having run before Request
                // returns; if it has not, those locals stay null.
                ServerClient.CreateRequest
                            ("/Slave/GetDevice", parentId)
                            .Success((slaveObject) =>
                            {

                                log.Debug("数据库模块成功获取从站设备");

                                JToken slave = slaveObject as JToken;
                                grandParentId = slave.Value<string>("ParentId");
                                deviceTypeName = slave.Value<string>("DeviceTypeName");

                            })
                            .Error((ex) =>
                            {
                                // The Error handler throws a new exception that carries the
                                // failure as its inner exception.
                                throw new System.Exception("数据库模块未能成功获取从站设备", ex);
                            })
                            .Request();

                log.Debug("获取从站位置");
                string positionName = null;
                JToken positionParameter = new JObject();
                // The position is looked up under the grandparent id, which is the device's own
                // parent, with the slave's id as DataId.
                positionParameter["ParentId"] = grandParentId;
                positionParameter["Category"] = "Slave";
                positionParameter["DataId"] = parentId;
                ServerClient.CreateRequest
                            ("/Position/GetResourceByDataId", positionParameter)
                            .Success((positionObject) =>
                            {

                                log.Debug("成功获取从站位置");

                                JToken position = positionObject as JToken;
                                positionName = position.Value<string>("Name");

                            })
                            .Error((ex) =>
                            {
                                throw new System.Exception("无法获取从站位置", ex);
                            })
                            .Request();

                // Example: position name 3 gives ParentName A03 and ParentDescription LOC(3). Name
                // 12 gives A12, and 123 stays A123 because PadLeft never truncates. A null name
                // makes PadLeft throw.
                ggroupId = parentId;
                parentName = "A" + positionName.PadLeft(2, '0');
                parentDes = "LOC(" + positionName + ")";

                log.Debug("获取父项的全局变量分组");
                ServerClient.CreateRequest
                            ("/CALVOMEX/GetGroupByDataId", parentId)
                            .Success((gGroupObject) =>
                            {

                                log.Debug("成功获取父项的全局变量分组");

                                JToken group = gGroupObject as JToken;
                                ggroupName = group.Value<string>("Name");

                            })
                            .Error((ex) =>
                            {
                                throw new System.Exception("无法获取父项的全局变量分组", ex);
                            })
                            .Request();


                // Writing the resolved values back into param lets TransportVariableService and
                // the loop below use the same names.
                param["ParentName"] = parentName;
                param["ParentDescription"] = parentDes;
                param["GGroupId"] = ggroupId;
                param["GGroupName"] = ggroupName;

            }
            // This runs whether or not the lookup branch ran.
            TransportVariableService.UpdateVariableList(param);

            log.Debug("刷新MODBUS存储区域列表");
            JArray functionCodes = FunctionCodeService.GetCodeList();
            foreach (JToken codeToken in functionCodes)
            {

                // Each function code's Value is used as the storage area name under the slave's
                // id.
                string code = codeToken.Value<string>("Value");

                log.Debug("调用数据库模块获取MODBUS存储区域");
                string modbusAreaId = null;
                JToken modbusParameter = new JObject();
                modbusParameter["ParentId"] = parentId;
                modbusParameter["Name"] = code;
                ServerClient.CreateRequest
                            ("/ModBusStorageArea/GetAreaByName", modbusParameter)
                            .Success((modbusAreaObject) =>
                            {

                                log.Debug("数据库模块成功获取MODBUS存储区域");

                                JToken modbusArea = modbusAreaObject as JToken;
                                modbusAreaId = modbusArea.Value<string>("Id");

                            })
                            .Error((ex) =>
                            {
                                throw new System.Exception("数据库模块未能成功获取MODBUS存储区域", ex);
                            })
                            .Request();

                log.Debug("刷新ModBus存储区域");
                JToken areaParam = new JObject();
                areaParam["ParentName"] = parentName;
                areaParam["ParentDescription"] = parentDes;
                areaParam["GGroupId"] = ggroupId;
                areaParam["GGroupName"] = ggroupName;
                // If the area lookup did not set modbusAreaId, null is passed here as the area id.
                areaParam["ModBusStorageAreaId"] = modbusAreaId;
                DataLinkAreaService.FlushArea(areaParam);

            }

            log.Debug("修改完成");

        }

    }
}
