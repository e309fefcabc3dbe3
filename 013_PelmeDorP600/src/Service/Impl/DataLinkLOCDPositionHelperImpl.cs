/*
 * Marks a position resource as taken by a device. AllocPosition reads PositionId and DataId from
 * the parameter and sends them to /Position/AllocResource. The outcome is only logged and nothing
 * is returned, so callers cannot tell from this method whether the allocation succeeded.
 */
using System;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using NLog;

namespace PelmeDor.P600.Service.Impl
{
    /// <summary>
    /// 组D的通道控制器的位置辅助服务
    /// </summary>
    [AppService(Name = "DataLinkLOCDPositionHelper", Type = typeof(IDataLinkLOCDPositionHelper))]
    public class DataLinkLOCDPositionHelperImpl : IDataLinkLOCDPositionHelper
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// CSS客户端
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        #region 分配位置

        /// <summary>
        /// 分配通道控制器的位置
        /// </summary>
        /// <param name="param">位置信息</param>
        public void AllocPosition(JToken param)
        {
            log.Debug("分配通道控制器的位置...");

            // Neither value is checked, so missing keys are forwarded as null values.
            string positionId = param.Value<string>("PositionId"); //位置ID
            string dataId = param.Value<string>("DataId"); //设备ID

            #region 调用资源管理模块分配通道控制器的位置

            log.Debug("调用资源管理模块分配通道控制器的位置");

            // PositionId is sent under the key ResourceId, while DataId keeps its name.
            JToken allocResourceParam = new JObject();
            allocResourceParam["ResourceId"] = positionId;
            allocResourceParam["DataId"] = dataId;
            ServerClient.CreateRequest("/Position/AllocResource", allocResourceParam).Success(_ =>
            {
                log.Debug("资源管理模块成功分配通道控制器的位置");
            }).Error(ex =>
            {
                log.Error(ex, "资源管理模块未能成功分配通道控制器的位置");
            }).Request();

            #endregion

            log.Debug("分配完成");
        }

        #endregion
    }
}
