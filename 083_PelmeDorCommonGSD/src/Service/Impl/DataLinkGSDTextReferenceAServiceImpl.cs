/*
 * Stores one GSD text reference by sending the caller's token unchanged to
 * "/GSD/Text/AddReference" and returns the id from the reply. The token is not checked here;
 * AddInfo in the module service builds it with ParentId, Category, FileId and TextId.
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
    /// GSD文本引用数据链接A服务实现类
    /// </summary>
    [AppService(
            Name = "DataLinkGSDTextReferenceAService",
            Type = typeof(IDataLinkGSDTextReferenceAService)
        )]
    public class DataLinkGSDTextReferenceAServiceImpl : IDataLinkGSDTextReferenceAService
    {
        private readonly static Logger log = LogManager.GetCurrentClassLogger();

        #region 变量

        [AppResource]
        public IEventServerClient ServerClient;

        #endregion

        #region IDataLinkGSDTextReferenceAService 成员

        /// <summary>
        /// 添加GSD文本引用
        /// </summary>
        /// <param name="param">文本引用（Json格式）</param>
        /// <returns>文本引用标识</returns>
        public string AddReference(JToken param)
        {
            log.Debug("添加GSD文本引用...");

            // Returned as null if the request fails, if the Success callback has not run by the
            // time Request returns, or if the reply is not a string, so callers must test it.
            string referenceId = null;

            log.Debug("调用数据库模块添加GSD文本引用");
            ServerClient.CreateRequest("/GSD/Text/AddReference", param)
                    .Success(referenceIdObject =>
                    {
                        log.Debug("数据库模块成功添加GSD文本引用");
                        referenceId = referenceIdObject as string;
                    })
                    .Error(ex =>
                    {
                        log.Error(ex, "数据库模块未能成功添加GSD文本引用");
                    })
                    .Request();

            log.Debug("添加完成");
            return referenceId;
        }

        #endregion
    }
}
