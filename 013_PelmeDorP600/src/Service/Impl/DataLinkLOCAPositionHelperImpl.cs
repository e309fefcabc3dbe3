/*
 * Asks the position resource module for a free position in the LOC category. GetFreePosition
 * copies the caller's JSON, sets Category to "LOC" on the copy, and sends it to
 * /Position/GetFreeResource. The Success callback keeps the reply if it is a JToken. The method
 * returns whatever that callback stored, or null after logging an error.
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
    /// 组A的通道控制器的位置辅助服务
    /// </summary>
    [AppService(Name = "DataLinkLOCAPositionHelper", Type = typeof(IDataLinkLOCAPositionHelper))]
    public class DataLinkLOCAPositionHelperImpl : IDataLinkLOCAPositionHelper
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// CSS客户端
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        #region 获取可用的位置

        /// <summary>
        /// 获取可用的通道控制器位置
        /// </summary>
        /// <param name="param">父节点</param>
        /// <returns>可用的通道控制器位置</returns>
        public JToken GetFreePosition(JToken param)
        {
            log.Debug("获取可用的通道控制器位置...");

            //返回
            JToken positionJToken = null;

            #region 调用位置资源管理模块获取可用的位置

            log.Debug("调用位置资源管理模块获取可用的通道控制器位置");

            // DeepClone keeps the caller's object unchanged when Category is added or overwritten.
            JToken getFreeResourceParam = param.DeepClone();
            getFreeResourceParam["Category"] = "LOC";
            ServerClient.CreateRequest("/Position/GetFreeResource", getFreeResourceParam).Success(positionObject =>
            {
                log.Debug("位置资源管理模块成功获取可用的通道控制器位置");
                // The 'as' cast leaves positionJToken null if the reply is not a JToken, and the
                // check below treats that the same as a failed request.
                positionJToken = positionObject as JToken;
            }).Error(ex =>
            {
                log.Error(ex, "位置资源管理模块未能成功获取可用的通道控制器位置");
            }).Request();

            #endregion

            // Null is still returned after logging. The LOCE helper tests for it before using the
            // position.
            if (positionJToken == null)
            {
                log.Error("无法获取可用的通道控制器位置");
            }

            log.Debug("获取完成");
            return positionJToken;
        }

        #endregion
    }
}
