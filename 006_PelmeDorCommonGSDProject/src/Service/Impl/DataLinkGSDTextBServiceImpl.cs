/*
 * Sends a delete-text-list request for the given parameter to the server and only logs the
 * outcome. Because nothing is returned, callers cannot tell whether the deletion took place.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;

namespace PelmeDor.Common.GSD.Project.Service.Impl
{
    [AppService(Name = "Project.DataLinkGSDTextBService", Type = typeof(IDataLinkGSDTextBService))]
    public class DataLinkGSDTextBServiceImpl : IDataLinkGSDTextBService
    {
        [AppResource]
        public IEventServerClient ServerClient;

        #region IDataLinkGSDTextBService 成员实现

        /// <summary>
        /// param is sent unchanged as the request payload; this method does not check it for null
        /// or empty.
        /// </summary>
        public void DeleteTextList(string param)
        {
            log.Debug("删除项目的GSD文本列表...");

            log.Debug("调用数据库模块删除项目的GSD文本列表");
            ServerClient
                .CreateRequest("/Project/GSD/DeleteTextList", param)
                .Success(_ =>
                {
                    log.Debug("数据库模块成功删除项目的GSD文本列表");
                })
                .Error(ex =>
                {
                    log.Error(ex, "数据库模块未能成功删除项目的GSD文本列表");
                })
                .Request();

            log.Debug("删除完成");
        }
        #endregion

        static private NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();
    }
}
