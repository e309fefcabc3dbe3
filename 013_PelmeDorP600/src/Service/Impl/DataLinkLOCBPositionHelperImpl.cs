/*
 * Looks up one position resource by its ID. GetPosition sends the ID string as the request body to
 * /Position/GetResource and keeps the reply if it is a JToken. It returns that token, or logs an
 * error and returns null when the request failed or the reply was of another type.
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
    /// 组B的通道控制器的位置辅助服务
    /// </summary>
    [AppService(Name = "DataLinkLOCBPositionHelper", Type = typeof(IDataLinkLOCBPositionHelper))]
    public class DataLinkLOCBPositionHelperImpl : IDataLinkLOCBPositionHelper
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// CSS客户端
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        #region 获取位置

        /// <summary>
        /// 获取通道控制器的位置
        /// </summary>
        /// <param name="param">位置ID</param>
        /// <returns>通道控制器的位置</returns>
        public JToken GetPosition(string param)
        {
            log.Debug("获取通道控制器的位置...");

            //返回
            JToken positionJToken = null;

            #region 调用资源管理模块获取通道控制器的位置

            log.Debug("调用资源管理模块获取通道控制器的位置");

            // The ID is sent as a bare string rather than inside a JSON object, and unlike the
            // group A and C helpers no Category is attached.
            ServerClient.CreateRequest("/Position/GetResource", param).Success(positionObject =>
            {
                log.Debug("资源管理模块成功获取通道控制器的位置");
                positionJToken = positionObject as JToken;
            }).Error(ex =>
            {
                log.Error(ex, "资源管理模块未能成功获取通道控制器的位置");
            }).Request();

            #endregion

            // The LOCE helper reads DataId from this result to decide whether the position is
            // occupied. A null here leaves it with no position to offer.
            if (positionJToken == null)
            {
                log.Error("无法获取通道控制器的位置");
            }

            log.Debug("获取完成");
            return positionJToken;
        }

        #endregion
    }
}
