/*
 * Creates and deletes channel hubs and keeps their memory and child channel controllers in step.
 * AddHub stores the hub through /LOC/AddHub, reserves its memory through the memory helper and, if
 * controller data is given, adds those controllers under the new hub. DeleteHubByParentId goes the
 * other way: it finds the hub under a parent, deletes its controllers, releases its memory, and
 * then deletes the hub record.
 */
using System;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;

namespace PelmeDor.P500.Service.Impl {


    [AppService(Name = "DataLinkLOCHubService", Type = typeof(IDataLinkLOCHubService))]
    public class DataLinkLOCHubServiceImpl : IDataLinkLOCHubService {

        // 日志模块客户端
        private static Logger log = LogManager.GetCurrentClassLogger();

        // 事件服务端客户端
        [AppResource]
        public IEventServerClient ServerClient;

        // 数据链接模块通道集线器内存管理客户端
        [AppResource("DataLinkLOCHubMemoryHelper")]
        public IDataLinkLOCHubMemoryHelper MemoryHelper;

        // 数据链接模块通道集线器内存释放客户端
        [AppResource("DataLinkLOCHubMemoryReleaser")]
        public IDataLinkLOCHubMemoryReleaser MemoryReleaser;

        // 数据链接模块通道控制器服务客户端
        [AppResource("DataLinkLOCDService")]
        public IDataLinkLOCDService LOCService;

        /// <summary>
        /// 添加通道集线器
        /// </summary>
        /// <param name="addHubParam">通道集线器数据</param>
        /// <param name="locJArray">关联的通道控制器数据</param>
        public void AddHub(JToken addHubParam, JArray locJArray) {
            log.Debug("添加通道集线器...");
            var addParentId = addHubParam.Value<string>("ParentId");
            var addName = addHubParam.Value<string>("Name");
            var addDescription = addHubParam.Value<string>("Description");
            // 调用数据库模块添加通道集线器
            log.Debug("调用数据库模块添加通道集线器");
            string hubId = null;
            JToken hubParam = new JObject();
            hubParam["ParentId"] = addParentId;
            hubParam["Name"] = addName;
            hubParam["Description"] = addDescription;
            ServerClient.CreateRequest("/LOC/AddHub", hubParam).Success((hubIdObject) => {
                log.Debug("数据库模块成功添加通道集线器");
                // The new hub ID is kept only if the reply is a string. Any other reply leaves it
                // null, which stops the method before memory or controllers are touched.
                hubId = hubIdObject as string;
            }).Error((Exception ex) => {
                log.Error(ex, "数据库模块未能成功添加通道集线器");
            }).Request();
            if (string.IsNullOrEmpty(hubId)) {
                log.Error("无法添加通道集线器");
            } else {
                // Memory is allocated before controllers are added. A null or empty locJArray
                // skips the controller step, but the memory is still allocated.
                MemoryHelper.AllocMemory(hubId);
                if (locJArray != null && locJArray.Count > 0) {
                    // The hub's name and description are passed along as ParentName and
                    // ParentDescription for the controllers.
                    JToken hubAllocParam = new JObject();
                    hubAllocParam["ParentId"] = hubId;
                    hubAllocParam["ParentName"] = addName;
                    hubAllocParam["ParentDescription"] = addDescription;
                    LOCService.AddLOCList(hubAllocParam, locJArray);
                }
            }
            log.Debug("添加完成");
        }

        /// <summary>
        /// 根据父级ID删除通道集线器
        /// </summary>
        /// <param name="param">父级ID</param>
        public void DeleteHubByParentId(string param) {
            log.Debug("删除通道集线器...");
            // 调用数据库模块获取需要删除的通道集线器
            log.Debug("调用数据库模块获取需要删除的通道集线器");
            JToken hubJToken = null;
            ServerClient.CreateRequest("/LOC/GetHubByParentId", param).Success((hubObject) => {
                log.Debug("数据库模块成功获取需要删除的通道集线器");
                // The cast is to JObject, so a reply that is an array or any other token counts as
                // no hub found, and nothing is deleted.
                hubJToken = hubObject as JObject;
            }).Error((Exception ex) => {
                log.Error(ex, "数据库模块未能成功获取需要删除的通道集线器");
            }).Request();
            if (hubJToken == null) {
                log.Error("无法获取需要删除的通道集线器");
            } else {
                var hubId = hubJToken.Value<string>("Id");
                // The order is controllers, then memory, then the hub record. The memory release
                // only logs its own failures, so the delete request below still runs after it.
                LOCService.DeleteLOCList(hubId);
                MemoryReleaser.FreeGroup(hubId);
                // 调用数据库模块删除通道集线器
                log.Debug("调用数据库模块删除通道集线器");
                ServerClient.CreateRequest("/LOC/DeleteHub", hubId).Success((_) => {
                    log.Debug("数据库模块成功删除通道集线器");
                }).Error((Exception ex) => {
                    log.Error(ex, "数据库模块未能成功删除通道集线器");
                }).Request();
            }
            log.Debug("删除完成");
        }

    }
}
