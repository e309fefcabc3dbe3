/*
 * Stores a GSD module tree. Each module is written through the /Project/GSD/AddModule request, and
 * the ID returned for it becomes the ParentId of its info, virtual sub-module, sub-slot, port
 * sub-module and usable sub-module records. Each of those groups is handed to its own injected
 * service. AddModuleList numbers the modules by position before passing each one to AddModule, and
 * the FileId from the list parameter is carried down to every child call. Failures are logged
 * rather than thrown, and a module that gets no ID gets no children.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.GSD.Project.Service;
using NLog;

namespace PelmeDor.Common.GSD.Project.Service.Impl
{
    /// <summary>
    /// 定义实现GSD模块数据交互相关的方法的类
    /// </summary>
    [AppService(Name = "Project.DataLinkGSDModuleAService", Type = typeof(IDataLinkGSDModuleAService))]
    public class DataLinkGSDModuleAServiceImpl : IDataLinkGSDModuleAService
    {
        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// Each of the child services below receives a fresh parameter object whose ParentId is the
        /// stored module's ID and whose FileId is the caller's FileId.
        /// </summary>
        [AppResource("Project.DataLinkGSDModuleInfoAService")]
        public IDataLinkGSDModuleInfoAService InfoService;

        [AppResource("Project.DataLinkGSDSubModuleAService")]
        public IDataLinkGSDSubModuleAService SubModuleService;

        [AppResource("Project.DataLinkGSDSubSlotItemAService")]
        public IDataLinkGSDSubSlotItemAService SubSlotService;

        [AppResource("Project.DataLinkGSDPortSubModuleAService")]
        public IDataLinkGSDPortSubModuleAService PortSubModuleService;

        [AppResource("Project.DataLinkGSDSubModuleReferenceAService")]
        public IDataLinkGSDSubModuleReferenceAService ReferenceService;

        private static NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();

        public void AddModuleList(JToken addModuleListParam, JArray moduleJArray)
        {
            log.Debug("添加项目的GSD模块列表...");
            // A null or empty array adds nothing and sends no requests.
            if (moduleJArray != null && moduleJArray.Count > 0)
            {
                int orderNumber = 0;
                foreach (JToken moduleJToken in moduleJArray)
                {
                    // This writes the position into the caller's own token, so the input array is
                    // changed. For three modules the OrderNumber values become 0, 1 and 2,
                    // overwriting any value already there.
                    moduleJToken["OrderNumber"] = orderNumber;
                    ++orderNumber;
                    AddModule(addModuleListParam, moduleJToken);
                }
            }
            log.Debug("添加完成");
        }

        public void AddModule(JToken addModuleParam, JToken moduleJToken)
        {
            log.Debug("添加项目的GSD模块...");
            // ParentId and FileId come from the shared parameter, and the other fields come from
            // the module itself. Only ParentId goes into the module record; FileId is passed on to
            // the child records.
            string parentId = addModuleParam.Value<string>("ParentId");
            string fileId = addModuleParam.Value<string>("FileId");
            string gsdId = moduleJToken.Value<string>("GSDId");
            string moduleIdentNumber = moduleJToken.Value<string>("ModuleIdentNumber");
            string physicalSubSlots = moduleJToken.Value<string>("PhysicalSubSlots");
            // A missing OrderNumber reads as 0, which matters only when AddModule is called
            // directly.
            int orderNumber = moduleJToken.Value<int>("OrderNumber");
            // The "as JArray" casts turn a missing key or a non-array value into null, and a null
            // group is skipped further down.
            JArray subModuleJArray = moduleJToken["VirtualSubmoduleList"] as JArray;
            JArray subSlotJArray = moduleJToken["SubslotList"] as JArray;
            JArray portSubModuleJArray = null;
            // Port sub-modules sit one level deeper, under SystemDefinedSubmoduleList, so the
            // inner lookup is made only when that container exists.
            JToken tempContainerJToken = moduleJToken["SystemDefinedSubmoduleList"];
            if (tempContainerJToken != null)
            {
                portSubModuleJArray = tempContainerJToken["PortSubmoduleItemList"] as JArray;
            }
            JArray referenceJArray = moduleJToken["UseableSubmodules"] as JArray;
            JToken infoJToken = moduleJToken["ModuleInfo"];
            log.Debug("调用数据库模块添加项目的GSD模块");
            // Only the Success callback sets this value. The check after Request() relies on that
            // callback having run before Request() returns.
            string moduleId = null;
            JToken realAddModuleJToken = new JObject();
            realAddModuleJToken["ParentId"] = parentId;
            realAddModuleJToken["GSDId"] = gsdId;
            realAddModuleJToken["ModuleIdentNumber"] = moduleIdentNumber;
            realAddModuleJToken["PhysicalSubSlots"] = physicalSubSlots;
            realAddModuleJToken["OrderNumber"] = orderNumber;
            ServerClient.CreateRequest("/Project/GSD/AddModule", realAddModuleJToken)
            .Success((object moduleIdObject) =>
            {
                log.Debug("数据库模块成功添加项目的GSD模块");
                // A result that is not a string also leaves moduleId null.
                moduleId = moduleIdObject as string;
            })
            .Error(ex =>
            {
                log.Error(ex, "数据库模块未能成功添加项目的GSD模块");
            })
            .Request();
            // A null or empty ID means the module was not stored. In that case none of its
            // children are added and no exception is raised.
            if (string.IsNullOrEmpty(moduleId))
            {
                log.Error("无法添加的项目的GSD模块");
            }
            else
            {
                if (infoJToken != null)
                {
                    JToken newAddInfoJToken = new JObject();
                    newAddInfoJToken["ParentId"] = moduleId;
                    newAddInfoJToken["FileId"] = fileId;
                    InfoService.AddInfo(newAddInfoJToken, infoJToken);
                }
                if (subModuleJArray != null && subModuleJArray.Count > 0)
                {
                    JToken newAddSubModuleListJToken = new JObject();
                    newAddSubModuleListJToken["ParentId"] = moduleId;
                    newAddSubModuleListJToken["FileId"] = fileId;
                    SubModuleService.AddModuleList(newAddSubModuleListJToken, subModuleJArray);
                }
                if (subSlotJArray != null && subSlotJArray.Count > 0)
                {
                    JToken newAddSubSlotListJToken = new JObject();
                    newAddSubSlotListJToken["ParentId"] = moduleId;
                    newAddSubSlotListJToken["FileId"] = fileId;
                    SubSlotService.AddItemList(newAddSubSlotListJToken, subSlotJArray);
                }
                if (portSubModuleJArray != null && portSubModuleJArray.Count > 0)
                {
                    JToken newAddPortSubModuleListJToken = new JObject();
                    newAddPortSubModuleListJToken["ParentId"] = moduleId;
                    newAddPortSubModuleListJToken["FileId"] = fileId;
                    PortSubModuleService.AddModuleList(newAddPortSubModuleListJToken, portSubModuleJArray);
                }
                if (referenceJArray != null && referenceJArray.Count > 0)
                {
                    JToken newAddReferenceListJToken = new JObject();
                    newAddReferenceListJToken["ParentId"] = moduleId;
                    newAddReferenceListJToken["FileId"] = fileId;
                    ReferenceService.AddReferenceList(newAddReferenceListJToken, referenceJArray);
                }
            }
            log.Debug("添加完成");
        }
    }
}
