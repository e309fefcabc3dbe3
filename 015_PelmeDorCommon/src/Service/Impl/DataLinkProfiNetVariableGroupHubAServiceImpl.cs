/*
 * Creates a PROFINET variable group hub together with its groups. AddHub first settles on a group
 * list: the one passed in or, if that is null or empty, the default list fetched from the hardware
 * service by TGSDId. Only with a non-empty list does it create the hub record. It then adds a
 * CALVOMEX group keyed by the hub's ParentId and hands the list to the variable group A service.
 * If the hub record cannot be created, neither of the last two steps runs.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;

namespace PelmeDor.Common.Service.Impl
{
    /// <summary>
    /// PROFINET变量分组集线器数据链A服务实现类
    /// </summary>
    [AppService(Name = "DataLinkProfiNetVariableGroupHubAService", Type = typeof(IDataLinkProfiNetVariableGroupHubAService))]
    public class DataLinkProfiNetVariableGroupHubAServiceImpl : IDataLinkProfiNetVariableGroupHubAService
    {
        /// <summary>
        /// 日志对象
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 事件服务器客户端
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// PROFINET变量分组集线器全局变量管理助手
        /// </summary>
        [AppResource(name: "ProfiNetVariableGroupHubCALVOMEXHelper")]
        public IProfiNetVariableGroupHubCALVOMEXHelper CALVOMEXHelper;

        /// <summary>
        /// PROFINET变量分组数据链A服务
        /// </summary>
        [AppResource(name: "DataLinkProfiNetVariableGroupAService")]
        public IDataLinkProfiNetVariableGroupAService GroupService;

        // 接口实现

        public void AddHub(JToken addHubParam, JArray groupJArray)
        {
            log.Debug($"添加PROFINET变量分组列表...");

            // 判断分组列表是否为空
            if(groupJArray == null || groupJArray.Count < 1)
            {
                // 从GSD模块中获取默认的PROFINET变量分组列表
                string tgsdId = addHubParam.Value<string>("TGSDId");

                // If this request fails, the list stays as passed, either null or empty. If the
                // reply is not a JArray, the list becomes null. Either way the following check
                // fails and no hub is created.
                log.Debug($"调用硬件模块获取PROFINET变量分组列表");

                // 请求硬件模块获取PROFINET变量分组列表
                ServerClient
                    .CreateRequest("/Hardware/ProfiNet/Variable/GetGroupList", tgsdId)
                    .Success((groupListObject) =>
                    {
                        log.Debug($"硬件模块成功获取PROFINET变量分组列表");

                        groupJArray = groupListObject as JArray;
                    })
                    .Error((ex) =>
                    {
                        log.Error(ex, $"硬件模块未能成功获取PROFINET变量分组列表");
                    })
                    .Request();
            }

            // 判断是否存在分组列表
            if(groupJArray != null && groupJArray.Count > 0)
            {
                // ParentId, Name and Description are reused for both the hub record and the
                // CALVOMEX group.
                string parentId = addHubParam.Value<string>("ParentId");
                string name = addHubParam.Value<string>("Name");
                string description = addHubParam.Value<string>("Description");

                log.Debug($"调用数据库模块添加PROFINET变量分组集线器");

                // This is used only to tell whether the hub was created and is not passed to the
                // later steps. A reply that is not a string counts as a failure, just like an
                // empty id.
                string hubId = null;
                
                // 构建添加集线器信息
                JToken addHubInfo = new JObject();
                addHubInfo["ParentId"] = parentId;
                addHubInfo["Name"] = name;
                addHubInfo["Description"] = description;

                // 请求数据库模块添加PROFINET变量分组集线器
                ServerClient
                    .CreateRequest("/ProfiNet/Variable/Group/AddHub", addHubInfo)
                    .Success((hubIdObject) =>
                    {
                        log.Debug($"数据库模块成功添加PROFINET变量分组集线器");

                        hubId = hubIdObject as string;
                    })
                    .Error((ex) =>
                    {
                        log.Error(ex, $"数据库模块未能成功添加PROFINET变量分组集线器");
                    })
                    .Request();

                // 如果不能创建集线器
                if(string.IsNullOrEmpty(hubId))
                {
                    log.Error($"无法添加PROFINET变量分组集线器");
                }
                // 如果能创建集线器
                else
                {
                    log.Debug($"添加PROFINET变量分组集线器的全局变量分组");
                    
                    // 构建添加全局变量分组信息
                    JToken addGroupInfo = new JObject();
                    // DataId is set to the hub's ParentId. The hub B service deletes this group by
                    // passing the same parent id, so the two must match.
                    addGroupInfo["DataId"] = parentId;
                    addGroupInfo["Name"] = name;
                    addGroupInfo["Description"] = description;

                    CALVOMEXHelper.AddGroup(addGroupInfo);

                    // The original request JSON, not the hub id, goes to the group service along
                    // with the chosen list. For example, if the caller passes an empty list and
                    // the hardware returns three groups, those three groups are added.
                    GroupService.AddGroupList(addHubParam, groupJArray);
                }
            }

            log.Debug($"添加完成");
        }
    }
}
