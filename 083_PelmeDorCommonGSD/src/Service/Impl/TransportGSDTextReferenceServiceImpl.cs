/*
 * Looks up one GSD text reference by sending the caller's token, which holds a parent id and
 * category, unchanged to "/GSD/Text/GetReferenceByCategory". The reply is returned as a JToken.
 * The text lookup service reads FileId and TextId from this result.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using NLog;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Diagnostics;
using PelmeDor.Common.GSD.Service;

namespace PelmeDor.Common.GSD.Service.Impl
{
    /// <summary>
    /// GSD文本引用数据传输服务实现类
    /// </summary>
    [AppService(
            Name = "TransportGSDTextReferenceService",
            Type = typeof(ITransportGSDTextReferenceService)
        )]
    public class TransportGSDTextReferenceServiceImpl : ITransportGSDTextReferenceService
    {
        private readonly static Logger log = LogManager.GetCurrentClassLogger();

        #region 变量

        [AppResource]
        public IEventServerClient ServerClient;

        #endregion

        #region ITransportGSDTextReferenceService 成员

        /// <summary>
        /// 根据分类（唯一类型）获取GSD文本引用
        /// </summary>
        /// <param name="param">文本引用的父标识和分类</param>
        /// <returns>GSD文本引用（Json格式）</returns>
        public JToken GetReferenceByCategory(JToken param)
        {
            log.Debug("获取GSD文本引用...");

            // Null comes back when the request fails, when the Success callback has not run by the
            // time Request returns, or when the reply is not a JToken. The text lookup service
            // then logs an error and returns no text.
            JToken referenceJToken = null;

            log.Debug("调用数据库模块获取GSD文本引用");
            ServerClient.CreateRequest("/GSD/Text/GetReferenceByCategory", param)
                    .Success(referenceObject =>
                    {
                        log.Debug("数据库模块成功获取GSD文本引用");
                        referenceJToken = referenceObject as JToken;
                    })
                    .Error(ex =>
                    {
                        log.Error(ex, "数据库模块未能成功获取GSD文本引用");
                    })
                    .Request();

            log.Debug("获取完成");
            return referenceJToken;
        }

        #endregion
    }
}
