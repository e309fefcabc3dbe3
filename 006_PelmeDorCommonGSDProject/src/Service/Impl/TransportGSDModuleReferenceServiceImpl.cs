/*
 * Fetches a project's GSD module reference list from the database route for the given string
 * parameter. A failed request, a result that is not an array and an empty array all come back as
 * null. Callers therefore only need a null check.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using Mimevan.Tools.Bus.Local;

namespace PelmeDor.Common.GSD.Project.Service.Impl
{
    [AppService(Name = "Project.TransportGSDModuleReferenceService", Type = typeof(ITransportGSDModuleReferenceService))]
    public class TransportGSDModuleReferenceServiceImpl : ITransportGSDModuleReferenceService
    {
        // 日志文件
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// 获取项目的GSD模块引用列表
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        public JArray GetReferenceList(string param)
        {
            log.Debug("获取项目的GSD模块引用列表...");

            JArray referenceJArray = null;

            log.Debug("调用数据库模块获取项目的GSD模块引用列表");

            ServerClient
                .CreateRequest("/Project/GSD/Module/GetReferenceList", param)
                .Success(referenceListObject =>
                {
                    log.Debug("数据库模块成功获取项目的GSD模块引用列表");

                    // Stays null if the Error callback runs or if the returned object is not a
                    // JArray.
                    referenceJArray = referenceListObject as JArray;
                })
                .Error(ex =>
                {
                    log.Error(ex, "数据库模块未能成功获取项目的GSD模块引用列表");
                })
                .Request();

            log.Debug("获取完成");

            return null != referenceJArray && referenceJArray.Count > 0 ? referenceJArray : null;
        }
    }
}
