/*
 * Deletes a channel group by removing what belongs to it in a fixed order. First its channels and
 * its position go, then, for a recognised category, its memory, its global variable group and its
 * database record. The group's Id, ParentId and Category come from the request token, and Id and
 * ParentId are repackaged as DataId/ParentId for the position and memory releasers. The code
 * checks no step's result before starting the next one, and the caller gets nothing back.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using NLog;
using Newtonsoft.Json.Linq;
using PelmeDor.P600.Service;

namespace PelmeDor.P600.Service.Impl
{
    /// <summary>
    /// 通道分组管理B服务（删除通道分组）
    /// </summary>
    [AppService(Name = "DataLinkChannelGroupBService", Type = typeof(IDataLinkChannelGroupBService))]
    public class DataLinkChannelGroupBServiceImpl : IDataLinkChannelGroupBService
    {
        /// <summary>
        /// 事件服务端客户端
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// 通道分组管理C位置释放器
        /// </summary>
        [AppResource("DataLinkChannelGroupCPositionReleaser")]
        public IDataLinkChannelGroupCPositionReleaser PositionReleaser;

        /// <summary>
        /// 通道分组管理E内存释放器
        /// </summary>
        [AppResource("DataLinkChannelGroupEMemoryReleaser")]
        public IDataLinkChannelGroupEMemoryReleaser MemoryReleaser;

        /// <summary>
        /// 通道分组管理A全局变量管理释放器
        /// </summary>
        [AppResource("DataLinkChannelGroupATGVMReleaser")]
        public IDataLinkChannelGroupATGVMReleaser CALVOMEXReleaser;

        /// <summary>
        /// 通道管理B服务
        /// </summary>
        [AppResource("DataLinkChannelBService")]
        public IDataLinkChannelBService ChannelService;

        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 删除通道分组
        /// 参数：
        /// 1. Id 通道分组Id；
        /// 2. ParentId 父级Id；
        /// 3. Category 类型；
        /// </summary>
        /// <param name="param"></param>
        public void DeleteGroup(JToken param)
        {
            log.Debug("删除通道分组...");

            // Value<string> yields null for an absent key, so a missing Category falls into the
            // unrecognised branch below.
            string groupId = param.Value<string>("Id");
            string parentId = param.Value<string>("ParentId");
            string category = param.Value<string>("Category");

            // 调用通道管理服务删除该通道分组的所有通道
            ChannelService.DeleteChannelList(groupId);

            // 释放该通道分组的位置
            log.Debug("释放通道分组的位置");
            JToken paramC = new JObject();
            paramC["ParentId"] = parentId;
            paramC["DataId"] = groupId;
            PositionReleaser.FreePosition(paramC);

            // 判断通道分组的类型
            string storageArea = null;
            // Category maps to a storage area: DO or AO gives Q, and DI or AI gives I. The
            // comparison is exact and case-sensitive, so "ai" is unrecognised. Example: Category
            // "AI" yields StorageArea "I".
            if (category == "DO" || category == "AO")
            {
                // 输出通道分组
                storageArea = "Q";
            }
            else if (category == "DI" || category == "AI")
            {
                // 输入通道分组
                storageArea = "I";
            }
            else
            {
                log.Error("无法识别的通道分组类型：{0}", category);
            }

            // With an unrecognised category, the channels and position have already been released
            // above, but the memory, global variable group and database record stay in place.
            if (storageArea != null)
            {
                // 释放该通道分组的内存
                log.Debug("释放通道控制器的内存");
                JToken paramE = new JObject();
                paramE["ParentId"] = parentId;
                paramE["DataId"] = groupId;
                paramE["StorageArea"] = storageArea;
                MemoryReleaser.FreeGroup(paramE);

                // 删除全局变量分组
                log.Debug("删除通道分组的全局变量分组");
                CALVOMEXReleaser.DeleteGroup(groupId);

                // 调用数据库模块删除通道分组
                log.Debug("调用数据库模块删除通道分组");
                // The database request runs last and carries only the bare group id string. Its
                // success or failure is logged, not reported to the caller.
                ServerClient.CreateRequest("/Channel/DeleteGroup", groupId)
                    .Success(_ =>
                    {
                        log.Debug("数据库模块成功删除通道分组");
                    })
                    .Error(ex =>
                    {
                        log.Error(ex, "数据库模块未能成功删除通道分组");
                    })
                    .Request();
            }

            log.Debug("删除完成");
        }
    }
}
