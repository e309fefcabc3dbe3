/*
 * Finds a LOC position by its name under a given parent through the resource module.
 * GetPositionByName copies the caller's JSON, adds Category "LOC" and sends it to
 * /Position/GetResourceByKey. It returns the reply if that is a JToken, or logs an error and
 * returns null.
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
    /// 组C的通道控制器的位置辅助服务
    /// </summary>
    [AppService(Name = "DataLinkLOCCPositionHelper", Type = typeof(IDataLinkLOCCPositionHelper))]
    public class DataLinkLOCCPositionHelperImpl : IDataLinkLOCCPositionHelper
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// CSS客户端
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        #region 获取位置

        /// <summary>
        /// 根据名称获取通道控制器的位置
        /// </summary>
        /// <param name="param">父节点</param>
        /// <returns>通道控制器的位置</returns>
        public JToken GetPositionByName(JToken param)
        {
            log.Debug("获取通道控制器的位置...");

            //返回
            JToken positionJToken = null;

            #region 调用资源管理模块获取通道控制器的位置

            log.Debug("调用资源管理模块获取通道控制器的位置");

            // The copy receives Category, so the caller's object is left unchanged. In the LOCE
            // helper that object holds only ParentId and Name.
            JToken getResourceByKeyParam = param.DeepClone();
            getResourceByKeyParam["Category"] = "LOC";
            ServerClient.CreateRequest("/Position/GetResourceByKey", getResourceByKeyParam).Success(positionObject =>
            {
                log.Debug("资源管理模块成功获取通道控制器的位置");
                // A reply that is not a JToken leaves the result null, the same as a failed
                // request.
                positionJToken = positionObject as JToken;
            }).Error(ex =>
            {
                log.Error(ex, "资源管理模块未能成功获取通道控制器的位置");
            }).Request();

            #endregion

            // The LOCE helper treats null as no position found. It also rejects a found position
            // whose DataId is set.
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
