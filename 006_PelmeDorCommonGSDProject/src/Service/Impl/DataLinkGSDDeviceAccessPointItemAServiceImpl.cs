/*
 * Stores GSD device access points and their child data through the event bus. AddDeviceList
 * numbers each device in array order and hands it to AddDevice. AddDevice first inserts the device
 * record and takes the id returned by the bus. It then passes that id as ParentId to eight
 * injected services, one for each child section found in the device token: module info, IO config
 * data, subslots, interface and port submodules, virtual submodules, and usable submodule and
 * module references. If no id comes back, no child is stored.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;

namespace PelmeDor.Common.GSD.Project.Service.Impl
{
    /// <summary>
    /// 项目的数据接入GSD设备接入点项A服务实现
    /// </summary>
    [AppService(Name = "Project.DataLinkGSDDeviceAccessPointItemAService", Type = typeof(IDataLinkGSDDeviceAccessPointItemAService))]
    public class DataLinkGSDDeviceAccessPointItemAServiceImpl : IDataLinkGSDDeviceAccessPointItemAService
    {
        /// <summary>
        /// 日志器
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// 获取接口客户端
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;
        /// <summary>
        /// 数据接入GSD模块信息A服务
        /// </summary>
        [AppResource("Project.DataLinkGSDModuleInfoAService")]
        public IDataLinkGSDModuleInfoAService ModuleInfoService;
        /// <summary>
        /// 数据接入GSD输入输出配置数据A服务
        /// </summary>
        [AppResource("Project.DataLinkGSDIOConfigDataAService")]
        public IDataLinkGSDIOConfigDataAService IOConfigDataService;
        /// <summary>
        /// 数据接入GSD插槽子项A服务
        /// </summary>
        [AppResource("Project.DataLinkGSDSubSlotItemAService")]
        public IDataLinkGSDSubSlotItemAService SubSlotService;
        /// <summary>
        /// 数据接入GSD协议栈子模块A服务
        /// </summary>
        [AppResource("Project.DataLinkGSDInterfaceSubModuleAService")]
        public IDataLinkGSDInterfaceSubModuleAService InterfaceSubModuleService;
        /// <summary>
        /// 数据接入GSD端口子模块A服务
        /// </summary>
        [AppResource("Project.DataLinkGSDPortSubModuleAService")]
        public IDataLinkGSDPortSubModuleAService PortSubModuleService;
        /// <summary>
        /// 数据接入GSD子模块A服务
        /// </summary>
        [AppResource("Project.DataLinkGSDSubModuleAService")]
        public IDataLinkGSDSubModuleAService SubModuleService;
        /// <summary>
        /// 数据接入GSD子模块引用A服务
        /// </summary>
        [AppResource("Project.DataLinkGSDSubModuleReferenceAService")]
        public IDataLinkGSDSubModuleReferenceAService SubModuleReferenceService;
        /// <summary>
        /// 数据接入GSD模块引用A服务
        /// </summary>
        [AppResource("Project.DataLinkGSDModuleReferenceAService")]
        public IDataLinkGSDModuleReferenceAService ModuleReferenceService;

        /// <summary>
        /// 添加设备列表
        /// </summary>
        /// <param name="addDeviceListParam">添加的设备列表参数</param>
        /// <param name="deviceJArray">设备Json数组</param>
        public void AddDeviceList(JToken addDeviceListParam, JArray deviceJArray)
        {
            log.Debug("添加项目的GSD设备接入点项...");

            // A null or empty array adds nothing, and the method only logs.
            if (deviceJArray != null && deviceJArray.Count >= 1)
            {
                // Order numbers start at 0 and follow array order, so three devices get 0, 1 and
                // 2. The number is written into the caller's token itself, and AddDevice reads it
                // back from there.
                int orderNumber = 0;

                foreach (JToken item in deviceJArray)
                {
                    item["OrderNumber"] = orderNumber;

                    // The counter moves on before AddDevice runs. A device whose insert fails
                    // still uses up its number, since AddDevice reports no failure back here.
                    orderNumber++;

                    AddDevice(addDeviceListParam, item);
                }
            }

            log.Debug("添加完成");
        }

        /// <summary>
        /// 添加设备
        /// </summary>
        /// <param name="addDeviceParam">添加的设备参数</param>
        /// <param name="deviceJToken">包含设备的Json令牌</param>
        public void AddDevice(JToken addDeviceParam, JToken deviceJToken)
        {
            log.Debug("添加项目的GSD设备接入点项...");

            // ParentId and FileId come from the shared parameter and the rest from the device
            // token. FileId is not stored on the device record but is handed to most child
            // services.
            string parentId = addDeviceParam.Value<string>("ParentId");
            string fileId = addDeviceParam.Value<string>("FileId");
            string gsdId = deviceJToken.Value<string>("GSDId");
            string moduleIdentNumber = deviceJToken.Value<string>("ModuleIdentNumber");
            string pnioVersion = deviceJToken.Value<string>("PNIOVersion");
            string physicalSlots = deviceJToken.Value<string>("PhysicalSlots");
            string dnsCompatibleName = deviceJToken.Value<string>("DNSCompatibleName");
            string fixedInSlots = deviceJToken.Value<string>("FixedInSlots");
            int orderNumber = deviceJToken.Value<int>("OrderNumber");

            JToken moduleInfo = deviceJToken["ModuleInfo"];
            JToken ioConfigData = deviceJToken["IOConfigData"];
            // Each list is read with as JArray, so a key that is missing or holds a non-array
            // gives null and its section is skipped below.
            JArray subslotArray = deviceJToken["SubslotList"] as JArray;
            JArray interfaceSubmoduleArray = null;
            JArray portSubmoduleArray = null;
            JToken systemDefinedSubmoduleList = deviceJToken["SystemDefinedSubmoduleList"];
            // The interface and port submodule lists sit one level down, under
            // SystemDefinedSubmoduleList; without that object both stay null.
            if (systemDefinedSubmoduleList != null)
            {
                interfaceSubmoduleArray = systemDefinedSubmoduleList["InterfaceSubmoduleItemList"] as JArray;
                portSubmoduleArray = systemDefinedSubmoduleList["PortSubmoduleItemList"] as JArray;
            }
            JArray virtualSubmoduleArray = deviceJToken["VirtualSubmoduleList"] as JArray;
            JArray useableSubmoduleArray = deviceJToken["UseableSubmodules"] as JArray;
            JArray useableModuleArray = deviceJToken["UseableModules"] as JArray;

            #region 添加接入点

            log.Debug("调用数据库模块添加项目的GSD设备接入点项");

            string deviceId = null;
            // The insert payload carries only these eight fields. Child sections are stored
            // separately once the new id is known.
            JToken addDeviceJToken = new JObject();
            addDeviceJToken["ParentId"] = parentId;
            addDeviceJToken["GSDId"] = gsdId;
            addDeviceJToken["ModuleIdentNumber"] = moduleIdentNumber;
            addDeviceJToken["PNIOVersion"] = pnioVersion;
            addDeviceJToken["PhysicalSlots"] = physicalSlots;
            addDeviceJToken["DNSCompatibleName"] = dnsCompatibleName;
            addDeviceJToken["FixedInSlots"] = fixedInSlots;
            addDeviceJToken["OrderNumber"] = orderNumber;

            ServerClient.CreateRequest("/Project/GSD/AddDevice", addDeviceJToken)
                .Success(deviceIdObject =>
                {
                    log.Debug("数据库模块成功添加项目的GSD设备接入点项");

                    // A result that is not a string leaves deviceId null, and it is then handled
                    // as a failed insert.
                    deviceId = deviceIdObject as string;
                })
                .Error(ex =>
                {
                    log.Error(ex, "数据库模块未能成功添加项目的GSD设备接入点项");
                }).Request();

            // Every child record needs deviceId as its ParentId, so on a null or empty id the
            // method returns before storing any child, and only the error is logged. deviceId is
            // set here only if the Success callback has run by the time Request returns.
            if (string.IsNullOrEmpty(deviceId))
            {
                log.Error("无法添加项目的GSD设备接入点项");
                log.Debug("添加完成");
                return;
            }

            #endregion

            #region 模块信息

            // Module info and IO config data are single tokens and are only checked for null. The
            // list sections below also need at least one element.
            if (moduleInfo != null)
            {
                JToken addModuleInfoParam = new JObject();
                addModuleInfoParam["ParentId"] = deviceId;
                addModuleInfoParam["FileId"] = fileId;

                ModuleInfoService.AddInfo(addModuleInfoParam, moduleInfo);
            }

            #endregion

            #region 读写配置数据

            if (ioConfigData != null)
            {
                JToken addIOConfigDataParam = new JObject();
                // The IO config data and subslot calls get only ParentId; the other six child
                // calls also receive FileId.
                addIOConfigDataParam["ParentId"] = deviceId;

                IOConfigDataService.AddData(addIOConfigDataParam, ioConfigData);
            }

            #endregion

            #region 插槽子项

            if (subslotArray != null && subslotArray.Count > 0)
            {
                JToken addSubSlotListParam = new JObject();
                addSubSlotListParam["ParentId"] = deviceId;

                SubSlotService.AddItemList(addSubSlotListParam, subslotArray);
            }

            #endregion

            #region 协议栈子模块

            // Interface and port submodules go to different services but receive the same ParentId
            // and FileId pair.
            if (interfaceSubmoduleArray != null && interfaceSubmoduleArray.Count > 0)
            {
                JToken addInterfaceSubmoduleListParam = new JObject();
                addInterfaceSubmoduleListParam["ParentId"] = deviceId;
                addInterfaceSubmoduleListParam["FileId"] = fileId;

                InterfaceSubModuleService.AddModuleList(addInterfaceSubmoduleListParam, interfaceSubmoduleArray);
            }

            #endregion

            #region 端口子模块

            if (portSubmoduleArray != null && portSubmoduleArray.Count > 0)
            {
                JToken addPortSubmoduleListParam = new JObject();
                addPortSubmoduleListParam["ParentId"] = deviceId;
                addPortSubmoduleListParam["FileId"] = fileId;

                PortSubModuleService.AddModuleList(addPortSubmoduleListParam, portSubmoduleArray);
            }

            #endregion

            #region 子模块

            // Virtual submodules are passed to the general submodule service.
            if (virtualSubmoduleArray != null && virtualSubmoduleArray.Count > 0)
            {
                JToken addSubModuleListParam = new JObject();
                addSubModuleListParam["ParentId"] = deviceId;
                addSubModuleListParam["FileId"] = fileId;

                SubModuleService.AddModuleList(addSubModuleListParam, virtualSubmoduleArray);
            }

            #endregion

            #region 子模块引用

            // UseableSubmodules and UseableModules are stored as reference lists, not as
            // submodules or modules.
            if (useableSubmoduleArray != null && useableSubmoduleArray.Count > 0)
            {
                JToken addSubModuleReferenceListParam = new JObject();
                addSubModuleReferenceListParam["ParentId"] = deviceId;
                addSubModuleReferenceListParam["FileId"] = fileId;

                SubModuleReferenceService.AddReferenceList(addSubModuleReferenceListParam, useableSubmoduleArray);
            }

            #endregion

            #region 模块引用

            if (useableModuleArray != null && useableModuleArray.Count > 0)
            {
                JToken addModuleReferenceListParam = new JObject();
                addModuleReferenceListParam["ParentId"] = deviceId;
                addModuleReferenceListParam["FileId"] = fileId;

                ModuleReferenceService.AddReferenceList(addModuleReferenceListParam, useableModuleArray);
            }

            #endregion

            // Reaching this point means the device record exists. Whether each child call
            // succeeded is left to those services.
            log.Debug("添加完成");
        }
    }
}
