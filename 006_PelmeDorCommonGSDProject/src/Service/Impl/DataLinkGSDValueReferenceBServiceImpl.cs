/*
 * Removes all GSD value references under a parent Id with one event server request and passes the
 * Id on unchanged.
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
    /// GSD值引用服务实现类B
    /// </summary>
    [AppService(Name = "Project.DataLinkGSDValueReferenceBService",
        Type = typeof(IDataLinkGSDValueReferenceBService))]
    public class DataLinkGSDValueReferenceBServiceImpl : IDataLinkGSDValueReferenceBService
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
        /// 根据父级Id删除项目的GSD值引用
        /// </summary>
        /// <param name="param">父级Id</param>
        /// <exception cref="ArgumentException">参数错误异常</exception>
        /// <exception cref="InvalidOperationException">调用失败异常</exception>
        public void DeleteReferenceByParentId(string param)
        {
            log.Debug("删除项目的GSD值引用...");

            {
                log.Debug("调用数据库模块删除项目的GSD值引用");
                // Nothing is returned and the error callback only logs, so a caller cannot tell
                // from this method whether any references were removed.
                ServerClient.CreateRequest("/Project/GSD/Value/DeleteReferenceByParentId", param)
                    .Success(_ =>
                    {
                        log.Debug("数据库模块成功删除项目的GSD值引用");
                    }).Error(ex =>
                    {
                        log.Error(ex, "数据库模块未能成功删除项目的GSD值引用");
                    }).Request();
            }

            log.Debug("删除完成");
        }
    }
}
