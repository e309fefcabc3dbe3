/*
 * Fetches the submodule references under a parent code through the event server client. It returns
 * them as the server sent them, without completing them, or null.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;

namespace PelmeDor.Common.GSD.Project.Service.Impl
{
    /// <summary>
    /// 项目的GSD子模块引用传递相关服务的实现。
    /// </summary>
    [AppService(
        Name = "Project.TransportGSDSubModuleReferenceService",
        Type = typeof(ITransportGSDSubModuleReferenceService)
    )]
    public class TransportGSDSubModuleReferenceServiceImpl : ITransportGSDSubModuleReferenceService
    {
        #region 日志组件
        /// <summary>
        /// 类型的静态日志记录器。
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();
        #endregion

        #region 应用资源
        /// <summary>
        /// 事件服务端客户端。
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;
        #endregion

        #region 功能方法
        /// <summary>
        /// 获取引用列表。
        /// </summary>
        /// <param name="param">引用的父码。</param>
        /// <returns>
        /// 获取到的引用列表或为空表示无法获取。
        /// </returns>
        public JArray GetReferenceList(string param)
        {
            log.Debug("获取项目的GSD子模块引用列表...");
            // Only a JArray result from the Success callback sets this. After an Error callback or
            // a result of another type, it stays null.
            JArray referenceJArray = null;
            log.Debug("调用数据库模块获取项目的GSD子模块引用列表");
            this.ServerClient
                .CreateRequest("/Project/GSD/Sub/Module/GetReferenceList", param)
                .Success((referenceListObject) =>
                {
                    log.Debug("数据库模块成功获取项目的GSD子模块引用列表");
                    referenceJArray = referenceListObject as JArray;
                })
                .Error((ex) =>
                {
                    log.Error(ex, "数据库模块未能成功获取项目的GSD子模块引用列表");
                })
                .Request();
            log.Debug("获取完成");
            // An empty array collapses to null, so callers only need to tell null from a non-empty
            // list.
            if (referenceJArray != null && referenceJArray.Count > 0)
            {
                return referenceJArray;
            }
            else
            {
                return null;
            }
        }
        #endregion
    }
}
