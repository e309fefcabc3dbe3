using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using Mimevan.Tools.App.Local;

namespace PelmeDor.P600.Service.Impl
{
    /// <summary>
    /// 为通道分组分配内存的辅助接口的实现
    /// </summary>
    [AppService(Name = "DataLinkChannelGroupDMemoryHelper", Type = typeof(IDataLinkChannelGroupDMemoryHelper))]
    public class DataLinkChannelGroupDMemoryHelperImpl : IDataLinkChannelGroupDMemoryHelper
    {
        /// <summary>
        /// 通道分组的内存指针子区域管理的辅助接口的引用
        /// </summary>
        [AppResource("DataLinkChannelGroupAMemoryHelper")]
        public IDataLinkChannelGroupAMemoryHelper GroupAMemoryHelper;
        /// <summary>
        /// 通道分组的内存分组管理的辅助接口的引用
        /// </summary>
        [AppResource("DataLinkChannelGroupBMemoryHelper")]
        public IDataLinkChannelGroupBMemoryHelper GroupBMemoryHelper;
        /// <summary>
        /// 通道分组的内存指针管理的辅助接口的引用
        /// </summary>
        [AppResource("DataLinkChannelGroupCMemoryHelper")]
        public IDataLinkChannelGroupCMemoryHelper GroupCMemoryHelper;

        /// <summary>
        /// 分配通道分组的内存分组
        /// </summary>
        /// <param name="param">分配通道分组的内存分组所需的参数</param>
        /// <returns>成功时返回内存分组，失败时返回null</returns>
        public JToken AllocGroup(JToken param)
        {
#if DEBUG
            log.Debug("分配通道分组的内存分组...");
#endif
            JToken groupJToken = null;
            string parentId = param.Value<string>("ParentId");
            string dataId = param.Value<string>("DataId");
            string storageArea = param.Value<string>("StorageArea");

            JToken freePointerSubAreaParam = new JObject();
            freePointerSubAreaParam["ParentId"] = parentId;
            freePointerSubAreaParam["StorageArea"] = storageArea;

            JToken freePointerSubAreaJToken = GroupAMemoryHelper.GetFreePointer(freePointerSubAreaParam);
            if (freePointerSubAreaJToken != null)
            {
                string pointerId = freePointerSubAreaJToken.Value<string>("Id");

                JToken allocPointerParam = new JObject();
                allocPointerParam["PointerId"] = pointerId;
                allocPointerParam["DataId"] = dataId;

                GroupCMemoryHelper.AllocPointer(allocPointerParam);

                JToken getMemoryGroupParam = new JObject();
                getMemoryGroupParam["DataId"] = pointerId;
                getMemoryGroupParam["StorageArea"] = storageArea;

                groupJToken = GroupBMemoryHelper.GetGroup(getMemoryGroupParam);
            }

#if DEBUG
            log.Debug("分配完成");
#endif
            return groupJToken;
        }

        /// <summary>
        /// 日志记录器
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();
    }
}
