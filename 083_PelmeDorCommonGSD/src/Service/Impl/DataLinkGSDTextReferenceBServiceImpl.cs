/*
 * Removes all GSD text references under one parent id by passing that id to
 * "/GSD/Text/DeleteReferenceByParentId". Failures are logged and swallowed, so the module-info
 * delete that calls this still goes on to its own database request.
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
    /// GSD文本引用数据链接B服务实现类
    /// </summary>
    [AppService(
            Name = "DataLinkGSDTextReferenceBService",
            Type = typeof(IDataLinkGSDTextReferenceBService)
        )]
    public class DataLinkGSDTextReferenceBServiceImpl : IDataLinkGSDTextReferenceBService
    {
        private readonly static Logger log = LogManager.GetCurrentClassLogger();

        #region 变量

        [AppResource]
        public IEventServerClient ServerClient;

        #endregion

        #region IDataLinkGSDTextReferenceBService 成员

        /// <summary>
        /// 删除GSD文本引用
        /// </summary>
        /// <param name="param">文本父标识</param>
        public void DeleteReferenceByParentId(string param)
        {
            log.Debug("删除GSD文本引用...");

            log.Debug("调用数据库模块删除GSD文本引用");
            // The id goes out without validation; a null or empty parent id reaches the database
            // module unchanged, and no result reaches the caller.
            ServerClient.CreateRequest("/GSD/Text/DeleteReferenceByParentId", param)
                    .Success(_ =>
                    {
                        log.Debug("数据库模块成功删除GSD文本引用");
                    })
                    .Error(ex =>
                    {
                        log.Error(ex, "数据库模块未能成功删除GSD文本引用");
                    })
                    .Request();

            log.Debug("删除完成");
        }

        #endregion
    }
}
