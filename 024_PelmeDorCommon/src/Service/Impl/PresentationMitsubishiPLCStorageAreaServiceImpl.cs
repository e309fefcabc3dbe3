/*
 * Rebuilds the allocation of PLC variables for the named storage areas of one parent.
 * FlushAreaList turns each requested area name into its database record and calls FlushArea.
 * FlushArea clears the area through the transport area service and reloads the area's variables.
 * If there are any, it looks up the parent's global variable group and the area's memory group,
 * then passes everything to the presentation variable service for allocation. A missing lookup
 * throws, which stops the flush of the current area and of any areas after it.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;

using Newtonsoft.Json.Linq;

using NLog;

using System;
using System.Collections.Generic;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(
        Name = "PresentationMitsubishiPLCStorageAreaService",
        Type = typeof(IPresentationMitsubishiPLCStorageAreaService)
    )]
    public class PresentationMitsubishiPLCStorageAreaServiceImpl
        : IPresentationMitsubishiPLCStorageAreaService
    {

        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public IEventServerClient ServerClient;

        [AppResource("TransportMitsubishiPLCStorageAreaService")]
        public ITransportMitsubishiPLCStorageAreaService AreaService;

        [AppResource("PresentationMitsubishiPLCVariableService")]
        public IPresentationMitsubishiPLCVariableService VariableService;

        /// <summary>
        /// A missing, non-array or empty StorageAreaList makes this method do nothing except log.
        /// Areas are flushed one by one in list order, and the first area that cannot be found
        /// throws, while the areas before it stay flushed.
        /// </summary>
        public void FlushAreaList(JToken param)
        {
            log.Debug("刷新三菱PLC存储区域列表...");

            string parentId = param.Value<string>("ParentId");

            List<string> storageAreaList = null;
            JArray storageAreaJArray = param["StorageAreaList"] as JArray;

            if (storageAreaJArray != null && storageAreaJArray.Count > 0)
            {
                storageAreaList = storageAreaJArray.ToObject<List<string>>();
            }

            if (storageAreaList != null && storageAreaList.Count > 0)
            {
                foreach (string storageArea in storageAreaList)
                {
                    log.Debug("调用数据库模块获取PLC存储区域");

                    JToken areaJToken = null;
                    JToken areaParam = new JObject();
                    areaParam["ParentId"] = parentId;
                    areaParam["Name"] = storageArea;

                    ServerClient.CreateRequest("/PLC/GetStorageAreaByName", areaParam)
                        .Success((object areaObject) =>
                        {
                            log.Debug("数据库模块成功获取PLC存储区域");

                            areaJToken = areaObject as JToken;
                        })
                        .Error((Exception ex) =>
                        {
                            log.Error(ex, "数据库模块未能成功获取PLC存储区域");
                        })
                        .Request();

                    if (areaJToken == null)
                    {
                        throw new NullReferenceException("无法获取需要刷新的PLC存储区域");
                    }

                    // The area record from the database is passed as it is, so FlushArea reads Id,
                    // ParentId and Name from it.
                    FlushArea(areaJToken);
                }
            }

            log.Debug("刷新完成");
        }

        /// <summary>
        /// param must be an area record with Id, ParentId and Name. The area is cleared first, even
        /// when it then turns out to have no variables to allocate.
        /// </summary>
        public void FlushArea(JToken param)
        {
            log.Debug("刷新三菱PLC存储区域...");

            string areaId = param.Value<string>("Id");
            string parentId = param.Value<string>("ParentId");
            string storageArea = param.Value<string>("Name");

            AreaService.ClearArea(param);

            log.Debug("调用数据库模块获取需要分配的PLC变量列表");

            JArray variableJArray = null;
            // A failed request sets this flag and throws InvalidOperationException. A successful
            // reply that is empty or not an array only skips the allocation.
            bool variableListFailed = false;
            JToken variableParam = new JObject();
            variableParam["ParentId"] = parentId;
            variableParam["StorageArea"] = storageArea;

            ServerClient.CreateRequest("/PLC/GetVariableListByArea", variableParam)
                .Success((object variableListObject) =>
                {
                    log.Debug("数据库模块成功获取需要分配的PLC变量列表");

                    variableJArray = variableListObject as JArray;
                })
                .Error((Exception ex) =>
                {
                    log.Error(ex, "数据库模块未能成功获取需要分配的PLC变量列表");
                    variableListFailed = true;
                })
                .Request();

            if (variableListFailed)
            {
                throw new InvalidOperationException("无法获取需要分配的PLC变量列表");
            }

            // The group and memory lookups run only when there is something to allocate.
            if (variableJArray != null && variableJArray.Count > 0)
            {
                log.Debug("调用全局变量管理模块获取PLC设备的全局变量分组");

                JToken gGroupJToken = null;

                // The global group is looked up by the parent id alone, sent as a bare string.
                ServerClient.CreateRequest("/CALVOMEX/GetGroupByDataId", parentId)
                    .Success((object gGroupObject) =>
                    {
                        log.Debug("全局变量管理模块成功获取PLC设备的全局变量分组");

                        gGroupJToken = gGroupObject as JToken;
                    })
                    .Error((Exception ex) =>
                    {
                        log.Error(ex, "全局变量管理模块未能成功获取PLC设备的全局变量分组");
                    })
                    .Request();

                if (gGroupJToken == null)
                {
                    throw new NullReferenceException("无法获取PLC设备的全局变量分组");
                }

                log.Debug("调用内存管理模块获取PLC存储区域的内存分组");

                JToken mBlockJToken = null;
                JToken mBlockParam = new JObject();
                mBlockParam["DataId"] = areaId;
                mBlockParam["StorageArea"] = "M3";
                mBlockParam["Category"] = "PLC";

                ServerClient.CreateRequest("/TMMM/GetGroupByKey", mBlockParam)
                    .Success((object mBlockObject) =>
                    {
                        log.Debug("内存管理模块成功获取PLC存储区域的内存分组");

                        mBlockJToken = mBlockObject as JToken;
                    })
                    .Error((Exception ex) =>
                    {
                        log.Error(ex, "内存管理模块未能成功获取PLC存储区域的内存分组");
                    })
                    .Request();

                if (mBlockJToken == null)
                {
                    throw new NullReferenceException("无法获取PLC存储区域的内存分组");
                }

                // The allocation context holds ParentId, the global group under GGroup and, under
                // StorageArea, a deep copy of the area record with the memory group added as
                // MBlock, so param itself is left unchanged. The allocator reads StorageArea.Name
                // and StorageArea.MBlock.Id and adds a VariableGroup entry to this context as it
                // goes.
                JToken allocParam = new JObject();
                allocParam["ParentId"] = parentId;
                allocParam["GGroup"] = gGroupJToken;

                JToken allocParam2 = param.DeepClone();
                allocParam2["MBlock"] = mBlockJToken;

                allocParam["StorageArea"] = allocParam2;

                VariableService.AllocVariableList(allocParam, variableJArray);
            }

            log.Debug("刷新完成");
        }

    }
}
