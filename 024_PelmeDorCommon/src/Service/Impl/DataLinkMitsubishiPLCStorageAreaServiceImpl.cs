/*
 * Creates the storage areas of a PLC device from a list read from the configuration module, giving
 * each area a database record and a memory group under the device's memory group. It also deletes
 * all of a device's storage area records in one request. AddAreaList expects ParentId (the device
 * id) and ParentMBlockId (the device's memory group id), as the device service sets them, and
 * passes a deep copy of them to AddArea for each configured area.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "DataLinkMitsubishiPLCStorageAreaService", Type = typeof(IDataLinkMitsubishiPLCStorageAreaService))]
    public class DataLinkMitsubishiPLCStorageAreaServiceImpl : IDataLinkMitsubishiPLCStorageAreaService
    {
        private static readonly Logger log = LogManager.GetCurrentClassLogger();//获取日志对象

        #region 对象

        [AppResource]
        //事件服务器客户端
        public IEventServerClient ServerClient;

        #endregion

        #region 存储区域相关

        #region 添加
        public void AddAreaList(JToken param)
        {
            log.Debug("添加三菱PLC存储区域列表...");

            log.Debug("调用配置模块获取三菱PLC存储区域列表");

            var areaJArray = (JArray)null;
            // The request takes no parameter, so every device gets the same configured set of
            // areas. A failed request or an empty list adds nothing and does not throw.
            ServerClient.CreateRequest("/Config/PLC/Mitsubishi/DataLink/GetStorageAreaList", null)
                .Success((areaListObject) =>
                {
                    log.Debug("配置模块成功获取三菱PLC存储区域列表");

                    areaJArray = areaListObject as JArray;
                })
                .Error(ex =>
                {
                    log.Error(ex, "配置模块未能成功获取三菱PLC存储区域列表");
                })
                .Request();

            if (areaJArray != null && areaJArray.Count > 0)
            {
                foreach (JToken areaJToken in areaJArray)
                {
                    this.AddArea(param.DeepClone(), areaJToken);
                }
            }

            log.Debug("添加完成");
        }

        public void AddArea(JToken addAreaParam, JToken areaJToken)
        {
            log.Debug("添加三菱PLC存储区域...");

            string parentId = addAreaParam.Value<string>("ParentId");
            string parentMBlockId = addAreaParam.Value<string>("ParentMBlockId");
            string name = areaJToken.Value<string>("Name");
            // Name and OrderNumber come from the configuration entry, not from the caller.
            int orderNumber = areaJToken.Value<int>("OrderNumber");

            log.Debug("调用数据库模块添加PLC存储区域");

            string areaId = null;

            JToken addAreaParam2 = new JObject();
            addAreaParam2["ParentId"] = parentId;
            addAreaParam2["Name"] = name;
            addAreaParam2["OrderNumber"] = orderNumber;
            
            ServerClient.CreateRequest("/PLC/AddStorageArea", addAreaParam2)
                .Success((areaIdObject) =>
                {
                    log.Debug("数据库模块成功添加PLC存储区域");

                    areaId = areaIdObject as string;
                })
                .Error(ex =>
                {
                    log.Error(ex, "数据库模块未能成功添加PLC存储区域");
                })
                .Request();

            // A missing id throws, which also stops AddAreaList and leaves any areas already added
            // before this one in place.
            if (areaId == null || areaId.Length < 1)
            {
                throw new NullReferenceException("无法添加PLC存储区域");
            }

            log.Debug("调用内存管理模块添加PLC存储区域的内存分组");

            JToken appendGPMBlockParam = new JObject();
            // The area's memory group is nested under the device's memory group, keyed by the new
            // area id, with Size and MinSize both 8. A failure here is only logged.
            appendGPMBlockParam["ParentId"] = parentMBlockId;
            appendGPMBlockParam["DataId"] = areaId;
            appendGPMBlockParam["StorageArea"] = "M3";
            appendGPMBlockParam["Category"] = "PLC";
            appendGPMBlockParam["Size"] = 8;
            appendGPMBlockParam["MinSize"] = 8;

            ServerClient.CreateRequest("/TMMM/AppendGroup", appendGPMBlockParam)
                .Success((_) =>
                {
                    log.Debug("内存管理模块成功添加PLC存储区域的内存分组");
                })
                .Error(ex =>
                {
                    log.Error(ex, "内存管理模块未能成功添加PLC存储区域的内存分组");
                })
                .Request();

            log.Debug("添加完成");
        }
        #endregion

        #region 删除
        public void DeleteAreaList(string param)
        {
            log.Debug("删除三菱PLC存储区域列表...");
            log.Debug("调用数据库模块删除PLC存储区域列表");

            // One request removes all storage area records for param, which the device service
            // passes as the device id. No memory groups are deleted here.
            ServerClient.CreateRequest("/PLC/DeleteStorageAreaList", param)
                .Success((_) =>
                {
                    log.Debug("数据库模块成功删除PLC存储区域列表");
                })
                .Error(ex =>
                {
                    log.Error(ex, "数据库模块未能成功删除PLC存储区域列表");
                })
                .Request();

            log.Debug("删除完成");
        }
        #endregion

        #endregion
    }
}
