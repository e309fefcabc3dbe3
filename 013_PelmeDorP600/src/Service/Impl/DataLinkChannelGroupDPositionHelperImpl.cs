using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;

namespace PelmeDor.P600.Service.Impl
{
    /// <summary>
    /// 为通道分组分配位置的辅助接口的实现
    /// </summary>
    [AppService(Name = "DataLinkChannelGroupDPositionHelper", Type = typeof(IDataLinkChannelGroupDPositionHelper))]
    public class DataLinkChannelGroupDPositionHelperImpl : IDataLinkChannelGroupDPositionHelper
    {
        /// <summary>
        /// 进程间事件总线的客户端接口的引用
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// 分配通道分组的位置
        /// </summary>
        /// <param name="param">分配通道分组的位置所需的参数</param>
        public void AllocPosition(JToken param)
        {
#if DEBUG
            log.Debug("分配通道分组的位置...");
#endif
            string positionId = param.Value<string>("PositionId");
            string dataId = param.Value<string>("DataId");

#if DEBUG
            log.Debug("调用资源管理模块分配通道分组的位置");
#endif
            JToken param0 = new JObject();
            param0["ResourceId"] = positionId;
            param0["DataId"] = dataId;

            ServerClient.CreateRequest("/Position/AllocResource", param0)
                .Success(_ =>
                {
#if DEBUG
                    log.Debug("资源管理模块成功分配通道分组的位置");
#endif
                })
                .Error(ex =>
                {
                    log.Error(ex, "资源管理模块未能成功分配通道分组的位置");
                })
                .Request();
#if DEBUG
            log.Debug("分配完成");
#endif
        }

        /// <summary>
        /// 日志记录器
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();
    }
}
