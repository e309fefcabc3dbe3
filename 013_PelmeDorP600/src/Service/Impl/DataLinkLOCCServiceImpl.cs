/*
 * Deletes the channel controllers found under a parent. DeleteLOCByParentId asks the database
 * module at /LOC/GetLOCByParentId for the controllers under the given parent ID. It then passes
 * the reply unchanged to the injected LOCService's DeleteLOC.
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
    /// 通道控制器的应用服务
    /// </summary>
    [AppService(Name = "DataLinkLOCCService", Type = typeof(IDataLinkLOCCService))]
    public class DataLinkLOCCServiceImpl : IDataLinkLOCCService
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        #region 获取列表参数

        /// <summary>
        /// CSS客户端
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        #endregion

        #region 引用资源

        /// <summary>
        /// 通道控制器的应用服务
        /// </summary>
        [AppResource("DataLinkLOCBService")]
        public IDataLinkLOCBService LOCService;

        #endregion

        #region 删除控制器

        /// <summary>
        /// 删除通道控制器列表
        /// </summary>
        /// <param name="param">设备所在的位置所在父节点</param>
        public void DeleteLOCByParentId(string param)
        {
            log.Debug("删除通道控制器...");

            #region 调用数据库模块获取需要删除的通道控制器

            log.Debug("调用数据库模块获取需要删除的通道控制器");
            JToken locJToken = null;
            // The parent ID string is sent as the raw request body, and the reply is kept only if
            // it is a JToken.
            ServerClient.CreateRequest("/LOC/GetLOCByParentId", param).Success(locObject =>
            {
                log.Debug("数据库模块成功获取需要删除的通道控制器");
                locJToken = locObject as JToken;
            }).Error(ex =>
            {
                log.Error(ex, "数据库模块未能成功获取需要删除的通道控制器");
            }).Request();
            // This return skips DeleteLOC when the lookup failed or its reply was not a JToken, so
            // no delete is attempted without a fetched list.
            if (locJToken == null) return;

            #endregion

            // The fetched token is passed to DeleteLOC as a whole. How each entry is removed is
            // decided by that service.
            LOCService.DeleteLOC(locJToken);

            log.Debug("删除完成");
        }

        #endregion
    }
}
