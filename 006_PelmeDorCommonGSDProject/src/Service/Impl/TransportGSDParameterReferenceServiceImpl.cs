/*
 * Fetches the parameter reference list for one key from /Project/GSD/Parameter/GetReferenceList
 * and returns it as a JArray, or null when there is nothing to return.
 */
using System;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.GSD.Project.Service.Impl
{
    /// <summary>
    /// 项目的GSD参数引用服务
    /// </summary>
    [AppService(Name = "Project.TransportGSDParameterReferenceService", Type = typeof(ITransportGSDParameterReferenceService))]
    public class TransportGSDParameterReferenceServiceImpl : ITransportGSDParameterReferenceService
    {
        //日志对象
        private static NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 事件服务端客户端对象
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;
        public JArray GetReferenceList(string param)
        {
            log.Debug("获取项目的GSD参数引用列表...");

            // referenceList stays null if the request fails or its result is not a JArray.
            JArray referenceList = null;
            {
                log.Debug("调用数据库模块获取项目的GSD参数引用列表");

                ServerClient.CreateRequest("/Project/GSD/Parameter/GetReferenceList", param)
                    .Success(referenceListObject =>
                    {
                        log.Debug("数据库模块成功获取项目的GSD参数引用列表");

                        referenceList = referenceListObject as JArray;
                    }).Error(ex =>
                    {
                        log.Error(ex, "数据库模块未能成功获取项目的GSD参数引用列表");
                    }).Request();
            }

            log.Debug("获取完成");


            // An empty array is turned into null, so callers such as the D reference service need
            // only a null check. An array with two entries is returned as it is.
            if (referenceList != null && referenceList.Count > 0)
            {
                return referenceList;
            }

            return null;
        }
    }
}
