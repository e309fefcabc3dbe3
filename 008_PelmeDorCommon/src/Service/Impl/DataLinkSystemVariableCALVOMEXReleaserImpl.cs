/*
 * Asks the global variable management module to delete the global variable whose DataId matches
 * the given system variable Id. The Id string itself is the request payload, and success or
 * failure is only logged.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using NLog;
using System;

namespace PelmeDor.Common.Service.Impl {
    /// <summary>
    /// 数据链接层系统变量全局变量管理释放器实现
    /// </summary>
    [AppService(
        Name = "DataLinkSystemVariableCALVOMEXReleaser",
        Type = typeof(IDataLinkSystemVariableCALVOMEXReleaser)
    )]
    public class DataLinkSystemVariableCALVOMEXReleaserImpl : IDataLinkSystemVariableCALVOMEXReleaser {

        /// <summary>
        /// 日志
        /// </summary>
        static private Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 事件服务器客户端
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;


        /// <summary>
        /// 删除变量
        /// </summary>
        /// <param name="param">DataId</param>
        public void DeleteVariableByDataId(string param) {
            // A null or empty Id is sent as given, since no check is made here.
            log.Debug("删除系统变量的全局变量...");

            log.Debug("调用全局变量管理模块删除系统变量的全局变量");
            // No result reaches the caller, so the D service goes on to delete the database record
            // even when this request fails.
            ServerClient
                .CreateRequest(
                    "/CALVOMEX/DeleteVariableByDataId",
                    param
                )
                .Success(
                    delegate(object _) {
                        log.Debug("全局变量管理模块成功删除系统变量的全局变量");
                    }
                )
                .Error(
                    delegate(Exception ex) {
                        log.Error(ex, "全局变量管理模块未能成功删除系统变量的全局变量");
                    }
                )
                .Request();


            log.Debug("删除完成");
        }

    }
}
