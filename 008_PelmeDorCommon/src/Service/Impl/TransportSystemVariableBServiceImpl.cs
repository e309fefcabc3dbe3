/*
 * Changes the OPC flag of a system variable without the caller naming its parent. The Id of the
 * group returned by the presentation group service becomes the ParentId, and the transport A
 * service then does the lookup and both updates. When no group is returned, nothing is changed.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;

namespace PelmeDor.Common.Service.Impl {
    /// <summary>
    /// 传输层系统变量B服务实现
    /// </summary>
    [AppService(
        Name = "TransportSystemVariableBService",
        Type = typeof(ITransportSystemVariableBService)
    )]
    public class TransportSystemVariableBServiceImpl : ITransportSystemVariableBService {

        /// <summary>
        /// 日志
        /// </summary>
        static private Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 表示层系统变量组A服务
        /// </summary>
        [AppResource("PresentationSystemVariableGroupAService")]
        public IPresentationSystemVariableGroupAService GroupService;

        /// <summary>
        /// 传输层系统变量A服务
        /// </summary>
        [AppResource("TransportSystemVariableAService")]
        public ITransportSystemVariableAService VariableService;


        /// <summary>
        /// 修改变量OPC
        /// </summary>
        /// <param name="param">变量Name和OPC</param>
        public void UpdateOPC(JToken param) {
            log.Debug("修改系统变量OPC...");

            JToken tgGroupJToken = GroupService.GetGroup();
            if (tgGroupJToken != null) {
                string parentId = tgGroupJToken.Value<string>("Id");

                // Copying keeps the added ParentId out of the caller's token, and any ParentId the
                // caller did send is overwritten in the copy.
                JToken updateOPCParam = param.DeepClone();
                updateOPCParam["ParentId"] = parentId;
                VariableService.UpdateOPC(updateOPCParam);
            }

            log.Debug("修改完成");
        }

    }
}
