/*
 * Reads a single GSD reference for the given string from /Project/GSD/GetReference. It returns the
 * reference after the A reference service has copied it and filled in its name text. The result is
 * null when the request fails or does not return a JToken.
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
    /// 项目的GSD参数B服务
    /// </summary>
    [AppService(Name = "Project.TransportGSDReferenceBService", Type = typeof(ITransportGSDReferenceBService))]
    public class TransportGSDReferenceBServiceImpl : ITransportGSDReferenceBService
    {
        //日志对象
        private static NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 事件服务端客户端对象
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// 项目的GSD参数A服务接口实现对象
        /// </summary>
        [AppResource(Name = "Project.TransportGSDReferenceAService")]
        public ITransportGSDReferenceAService ReferenceService;

        public JToken GetReference(string param)
        {
            log.Debug("获取项目的GSD参数...");

            JToken reference = null;
            {
                log.Debug("调用数据库模块获取项目的GSD参数");

                JToken referenceJToken = null;

                ServerClient.CreateRequest("/Project/GSD/GetReference", param)
                    .Success(referenceObject =>
                    {
                        log.Debug("数据库模块成功获取项目的GSD参数");

                        // The as cast turns a non-JToken result into null, which takes the error
                        // branch instead of reaching the A service.
                        referenceJToken = referenceObject as JToken;
                    }).Error(ex =>
                    {
                        log.Error(ex, "数据库模块未能成功获取项目的GSD参数");
                    }).Request();

                if (referenceJToken == null)
                {
                    log.Error("无法获取项目的GSD参数");
                }
                else
                {
                    // Because the A service works on a deep copy, the returned token is a
                    // different object from the one the request produced.
                    reference = ReferenceService.GetReference(referenceJToken);
                }
            }


            log.Debug("获取完成");

            return reference;
        }
    }
}
