/*
 * Deletes a project's device access point items along with the data stored under each one.
 * DeleteDeviceList asks the event server for the devices under a parent Id and hands each returned
 * token to DeleteDevice. DeleteDevice reads the token's "Id". It asks eight injected services, in
 * a fixed order, to delete child data keyed by that Id, then asks CacheReleaser to drop the buffer
 * for it. Only after that does it ask the event server to delete the device record itself.
 * Failures reaching the Error callbacks here are only logged, so neither method throws for them or
 * reports a status, and later steps still run.
 */
using System;
using Newtonsoft.Json.Linq;
using NLog;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.Bus.Local;

namespace PelmeDor.Common.GSD.Project.Service.Impl
{
    /// <summary>
    /// 数据链路GSD设备接入点项B服务实现
    /// </summary>
    [AppService(Name = "Project.DataLinkGSDDeviceAccessPointItemBService", Type = typeof(IDataLinkGSDDeviceAccessPointItemBService))]
    public class DataLinkGSDDeviceAccessPointItemBServiceImpl : IDataLinkGSDDeviceAccessPointItemBService
    {
        /// <summary>
        /// 事件服务端客户端
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// 数据链路GSD模块信息B服务
        /// </summary>
        [AppResource("Project.DataLinkGSDModuleInfoBService")]
        public IDataLinkGSDModuleInfoBService ModuleInfoService;

        /// <summary>
        /// 数据链路GSD读写配置数据B服务
        /// </summary>
        [AppResource("Project.DataLinkGSDIOConfigDataBService")]
        public IDataLinkGSDIOConfigDataBService IOConfigDataService;

        /// <summary>
        /// 数据链路GSD子插槽项B服务
        /// </summary>
        [AppResource("Project.DataLinkGSDSubSlotItemBService")]
        public IDataLinkGSDSubSlotItemBService SubSlotService;

        /// <summary>
        /// 数据链路GSD接口子模块B服务
        /// </summary>
        [AppResource("Project.DataLinkGSDInterfaceSubModuleBService")]
        public IDataLinkGSDInterfaceSubModuleBService InterfaceSubModuleService;

        /// <summary>
        /// 数据链路GSD端口子模块B服务
        /// </summary>
        [AppResource("Project.DataLinkGSDPortSubModuleBService")]
        public IDataLinkGSDPortSubModuleBService PortSubModuleService;

        /// <summary>
        /// 数据链路GSD子模块B服务
        /// </summary>
        [AppResource("Project.DataLinkGSDSubModuleBService")]
        public IDataLinkGSDSubModuleBService SubModuleService;

        /// <summary>
        /// 数据链路GSD子模块引用B服务
        /// </summary>
        [AppResource("Project.DataLinkGSDSubModuleReferenceBService")]
        public IDataLinkGSDSubModuleReferenceBService SubModuleReferenceService;

        /// <summary>
        /// 数据链路GSD模块引用B服务
        /// </summary>
        [AppResource("Project.DataLinkGSDModuleReferenceBService")]
        public IDataLinkGSDModuleReferenceBService ModuleReferenceService;

        /// <summary>
        /// 数据链路GSD设备接入点项D缓存清除
        /// </summary>
        [AppResource("Project.DataLinkGSDDeviceAccessPointItemDCacheReleaser")]
        public IDataLinkGSDDeviceAccessPointItemDCacheReleaser CacheReleaser;

        /// <summary>
        /// 删除设备列表
        /// </summary>
        /// <param name="param">设备的父级Id</param>
        public void DeleteDeviceList(string param)
        {
            log.Debug("删除项目的GSD设备接入点项列表...");

            // 获取设备列表
            log.Debug("调用数据库模块获取需要删除的项目的GSD设备接入点项列表");
            // deviceJArray is set only inside the Success callback and is read right after
            // Request() returns. If the callback has not run by then, or the response is not a
            // JArray (the as cast yields null), the method finds nothing to delete.
            JArray deviceJArray = null;
            ServerClient.CreateRequest("/Project/GSD/GetDeviceList", param)
                        .Success(deviceListObject =>
                                    {
                                        log.Debug("数据库模块成功获取需要删除的项目的GSD设备接入点项列表");
                                        deviceJArray = deviceListObject as JArray;
                                    })
                        .Error(ex =>
                                    {
                                        log.Error(ex, "数据库模块未能成功获取需要删除的项目的GSD设备接入点项列表");
                                    })
                        .Request();
                     
            // A failed request and a response that is not an array both end here, exactly like an
            // empty list, with no error reported to the caller.
            if (deviceJArray == null)
            {
                log.Debug("删除完成");
                return;
            }

            if (deviceJArray.Count < 1)
            {
                log.Debug("删除完成");
                return;
            }

            // 删除设备
            foreach (JToken deviceJToken in deviceJArray)
            {
                // Devices are handled one at a time in array order. DeleteDevice returns nothing,
                // so the loop cannot tell whether a given device was removed and always moves on
                // to the next.
                DeleteDevice(deviceJToken);
            }
            
            log.Debug("删除完成");
        }

        /// <summary>
        /// 删除设备
        /// </summary>
        /// <param name="param">接收数据的JSON</param>
        public void DeleteDevice(JToken param)
        {
            // param must be a JSON object. If it has no "Id" key, id is null, and that null is
            // still passed to every child service and to the final delete request.
            log.Debug("删除项目的GSD设备接入点项...");

            // 设备Id
            string id = param.Value<string>("Id");

            // 删除模块子数据项列表
            ModuleInfoService.DeleteInfoByParentId(id);

            // 删除参数数据项列表
            IOConfigDataService.DeleteDataByParentId(id);

            // 删除子插槽项列表
            SubSlotService.DeleteItemList(id);

            // 删除接口子模块列表
            InterfaceSubModuleService.DeleteModuleList(id);

            // 删除端口子模块列表
            PortSubModuleService.DeleteModuleList(id);

            // 删除子模块列表
            SubModuleService.DeleteModuleList(id);

            // 删除子模块引用列表
            SubModuleReferenceService.DeleteReferenceList(id);

            // 删除模块引用列表
            ModuleReferenceService.DeleteReferenceList(id);

            // 清除缓存
            CacheReleaser.DeleteBuffer(id);

            // 删除项目的设备
            log.Debug("调用数据库模块删除项目的GSD设备接入点项");
            // Runs only after all eight child deletions and the cache release. Its outcome is only
            // logged, so callers cannot see whether the device record itself was removed.
            ServerClient.CreateRequest("/Project/GSD/DeleteDevice", id)
                        .Success(_ =>
                                    {
                                        log.Debug("数据库模块成功删除项目的GSD设备接入点项");
                                    })
                        .Error(ex =>
                                    {
                                        log.Error(ex, "数据库模块未能成功删除项目的GSD设备接入点项");
                                    })
                        .Request();

            log.Debug("删除完成");
        }

        /// <summary>
        /// One NLog logger named after this class, shared by every instance.
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();
    }
}
