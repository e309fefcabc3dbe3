/*
 * Deletes every GSD text stored under one parent id by forwarding that id unchanged to
 * "/GSD/DeleteTextList". The outcome is only logged through the Success and Error callbacks. A
 * caller therefore cannot tell from the return whether anything was removed.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using NLog;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;

namespace PelmeDor.Common.GSD.Service.Impl
{
    /// <summary>
    /// GSD文本数据链接B服务实现类
    /// </summary>
    [AppService(
            Name = "DataLinkGSDTextBService",
            Type = typeof(IDataLinkGSDTextBService)
        )]
    public class DataLinkGSDTextBServiceImpl : IDataLinkGSDTextBService
    {
        private readonly static Logger log = LogManager.GetCurrentClassLogger();

        #region 变量

        [AppResource]
        public IEventServerClient ServerClient;

        #endregion

        #region IDataLinkGSDTextBService 成员

        /// <summary>
        /// 删除GSD文本列表
        /// </summary>
        /// <param name="param">文本父标识</param>
        public void DeleteTextList(string param)
        {
            log.Debug("删除GSD文本列表...");

            log.Debug("调用数据库模块删除GSD文本列表");
            // param is not checked here; a null or empty id is sent as is, and what it matches is
            // left to the database module.
            ServerClient.CreateRequest("/GSD/DeleteTextList", param)
                    .Success(_ =>
                    {
                        log.Debug("数据库模块成功删除GSD文本列表");
                    })
                    .Error(ex =>
                    {
                        log.Error(ex, "数据库模块未能成功删除GSD文本列表");
                    })
                    .Request();

            log.Debug("删除完成");
        }

        #endregion
    }
}
