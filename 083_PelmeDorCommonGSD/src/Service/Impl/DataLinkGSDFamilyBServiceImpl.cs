/*
 * Deletes the GSD family data under a parent Id with a single event server request and logs
 * success or failure; nothing is returned, so callers cannot tell the outcome.
 */
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using System;
using NLog;

namespace PelmeDor.Common.GSD.Service.Impl
{
    [AppService(Name = "DataLinkGSDFamilyBService", Type = typeof(IDataLinkGSDFamilyBService))]
    public class DataLinkGSDFamilyBServiceImpl : IDataLinkGSDFamilyBService
    {
        [AppResource]
        public IEventServerClient ServerClient;

        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 删除GSD族
        /// </summary>
        /// <param name="param">GSD设备信息父标识</param>
        public void DeleteFamilyByParentId(string param)
        {
            log.Debug("删除GSD族...");

            log.Debug("调用数据库模块删除GSD族");

            // The parent Id string is sent as the whole request payload, not wrapped in a JSON
            // object as on the add path.
            ServerClient.CreateRequest("/GSD/DeleteFamilyByParentId", param)
                .Success((_) =>
                {
                    log.Debug("数据库模块成功删除GSD族");
                })
                .Error((ex) =>
                {
                    log.Error(ex, "数据库模块未能成功删除GSD族");
                })
                .Request();

            log.Debug("删除完成");
        }
    }
}
