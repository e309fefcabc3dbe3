/*
 * Fetches the menu references for a parameter from the server and returns them as a JArray. The
 * result is null when the request fails or the server returns anything other than an array.
 * TransportGSDMenuDServiceImpl treats null and an empty array alike.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;

namespace PelmeDor.Common.GSD.Project.Service.Impl
{
    [AppService(Name = "Project.TransportGSDMenuReferenceService", Type = typeof(ITransportGSDMenuReferenceService))]
    public class TransportGSDMenuReferenceServiceImpl : ITransportGSDMenuReferenceService
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public IEventServerClient ServerClient;

        public JArray GetReferenceList(string param)
        {
            log.Debug("获取项目的GSD菜单引用列表...");
            #region 调用数据库模块获取项目的GSD菜单引用列表
            // Declared outside the block so the Success callback can set it and the return below
            // can read it.
            JArray referenceJArray = null;
            {
                log.Debug("调用数据库模块获取项目的GSD菜单引用列表");
                ServerClient
                .CreateRequest("/Project/GSD/Menu/GetReferenceList", param)
                .Success(delegate (object referenceListObject)
                {
                    log.Debug("数据库模块成功获取项目的GSD菜单引用列表");
                    // The as cast turns a non-array result into null, the same as a failed
                    // request.
                    referenceJArray = referenceListObject as JArray;
                })
                .Error(delegate (Exception ex)
                {
                    log.Error(ex, "数据库模块未能成功获取项目的GSD菜单引用列表");
                })
                .Request();
            }
            #endregion
            log.Debug("获取完成");
            return referenceJArray;
        }
    }
}
