/*
 * Deletes one system variable by the Id in the given token. The matching global variable is
 * removed through the releaser first, then the database module is asked to delete the record. Each
 * step only logs its own failure, so the database delete is requested even if the global variable
 * delete failed.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;

namespace PelmeDor.Common.Service.Impl {
    /// <summary>
    /// 数据链接层系统变量D服务实现
    /// </summary>
    [AppService(
        Name = "DataLinkSystemVariableDService",
        Type = typeof(IDataLinkSystemVariableDService)
    )]
    public class DataLinkSystemVariableDServiceImpl : IDataLinkSystemVariableDService {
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
        /// 数据链接层系统变量全局变量管理释放器
        /// </summary>
        [AppResource("DataLinkSystemVariableCALVOMEXReleaser")]
        public IDataLinkSystemVariableCALVOMEXReleaser CALVOMEXReleaser;

        /// <summary>
        /// 删除变量
        /// </summary>
        /// <param name="param">变量JToken</param>
        public void DeleteVariable(JToken param) {
            log.Debug("删除系统变量...");

            string variableId = param.Value<string>("Id");


            // The global variable is keyed by DataId, which holds this same system variable Id,
            // and is removed before the database record that issued that Id.
            CALVOMEXReleaser.DeleteVariableByDataId(variableId);


            log.Debug("调用数据库模块删除系统变量");
            // The Id string alone is the payload, and a token without "Id" sends null.
            ServerClient
                .CreateRequest(
                    "/System/DeleteVariable",
                    variableId
                )
                .Success(
                    delegate(object _) {
                        log.Debug("数据库模块成功删除系统变量");
                    }
                )
                .Error(
                    delegate(Exception ex) {
                        log.Error(ex, "数据库模块未能成功删除系统变量");
                    }
                )
                .Request();

            log.Debug("删除完成");
        }

    }
}
