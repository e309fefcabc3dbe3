/*
 * Adds one GSD value reference through the event server and returns the Id the store hands back.
 * The caller builds the whole request token, and it is sent as is.
 */
using System;
using NLog;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.App.Local;
using Newtonsoft.Json.Linq;
using Mimevan.Tools.CSS.Local;

namespace PelmeDor.Common.GSD.Project.Service.Impl
{
    /// <summary>
    /// GSD值引用服务实现类A
    /// </summary>
    [AppService(Name = "Project.DataLinkGSDValueReferenceAService",
        Type = typeof(IDataLinkGSDValueReferenceAService))]
    public class DataLinkGSDValueReferenceAServiceImpl : IDataLinkGSDValueReferenceAService
    {
        /// <summary>
        /// 全局日志
        /// </summary>
        static private Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// (公共部分)事件服务端客户端
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// 添加项目的GSD值引用
        /// (不对数据进行检查)
        /// </summary>
        /// <param name="param">文本引用参数</param>
        /// <returns>引用Id</returns>
        /// <exception cref="ArgumentException">参数错误异常</exception>
        /// <exception cref="InvalidOperationException">调用失败异常</exception>
        public string AddReference(JToken param)
        {
            log.Debug("添加项目的GSD值引用...");

            // 定义引用
            string referenceId = null;

            {
                log.Debug("调用数据库模块添加项目的GSD值引用");
                // referenceId is set in the Success callback and returned right after Request().
                // When the request fails, or the result is not a string, the method returns null.
                ServerClient.CreateRequest("/Project/GSD/Value/AddReference", param)
                    .Success(referenceIdObject =>
                    {
                        log.Debug("数据库模块成功添加项目的GSD值引用");
                        // 获取到的项目的GSD值引用唯一标识
                        referenceId = referenceIdObject as string;
                    }).Error(ex =>
                    {
                        log.Error(ex, "数据库模块未能成功添加项目的GSD值引用");
                    }).Request();
            }

            log.Debug("添加完成");

            return referenceId;
        }
    }
}
