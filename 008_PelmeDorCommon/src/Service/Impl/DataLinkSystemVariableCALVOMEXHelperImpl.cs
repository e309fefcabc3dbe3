/*
 * Forwards a global variable add to the global variable management module. It copies the given
 * payload, tags the copy with Category "SystemVariable" and sends it. Failures are only logged,
 * and nothing is returned to the caller.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;

namespace PelmeDor.Common.Service.Impl {
    /// <summary>
    /// 数据链接层系统变量全局变量管理助手实现
    /// </summary>
    [AppService(
        Name = "DataLinkSystemVariableCALVOMEXHelper",
        Type = typeof(IDataLinkSystemVariableCALVOMEXHelper)
    )]
    public class DataLinkSystemVariableCALVOMEXHelperImpl : IDataLinkSystemVariableCALVOMEXHelper {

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
        /// 添加变量
        /// </summary>
        /// <param name="param">参数</param>
        public void AddVariable(JToken param) {
            log.Debug("添加系统变量的全局变量...");

            log.Debug("调用全局变量管理模块添加系统变量的全局变量");
            // Cloning keeps the Category field out of the caller's token, so the caller's object
            // stays as it was built.
            JToken addVariableGVParam = param.DeepClone();
            addVariableGVParam["Category"] = "SystemVariable";
            // Callers get no result or error back, so a failed add here does not undo the database
            // record the A service has already created.
            ServerClient
                .CreateRequest(
                    "/CALVOMEX/AddVariable",
                    addVariableGVParam
                )
                .Success(
                    delegate(object _) {
                        log.Debug("全局变量管理模块成功添加系统变量的全局变量");
                    }
                )
                .Error(
                    delegate(Exception ex) {
                        log.Error(ex, "全局变量管理模块未能成功添加系统变量的全局变量");
                    }
                )
                .Request();

            log.Debug("添加完成");
        }

    }
}
