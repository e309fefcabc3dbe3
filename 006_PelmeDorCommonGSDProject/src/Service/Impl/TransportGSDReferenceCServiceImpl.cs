/*
 * Looks up one GSD reference by a parent id and a GSD id, sending both in one JSON object to
 * /Project/GSD/GetReferenceByGSDId. A token found there is passed through the A reference service
 * to attach its name text. Null is returned when nothing usable comes back.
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
    /// 项目的GSD参数C服务
    /// </summary>

    [AppService(Name = "Project.TransportGSDReferenceCService", Type = typeof(ITransportGSDReferenceCService))]
    public class TransportGSDReferenceCServiceImpl : ITransportGSDReferenceCService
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
        public JToken GetReferenceByGSDId(string parentId, string gsdId)
        {
            log.Debug("获取项目的GSD参数...");

            JToken reference = null;
            {
                log.Debug("调用数据库模块获取项目的GSD参数");

                JToken referenceJToken = null;

                // The two arguments travel as ParentId and GSDId. The D service calls this with a
                // parameter reference's GroupId as parentId and its ParameterTarget as gsdId.
                JToken param = new JObject();

                param["ParentId"] = parentId;
                param["GSDId"] = gsdId;


                ServerClient.CreateRequest("/Project/GSD/GetReferenceByGSDId", param)
                    .Success(referenceObject =>
                    {
                        log.Debug("数据库模块成功获取项目的GSD参数");

                        referenceJToken = referenceObject as JToken;
                    }).Error(ex =>
                    {
                        log.Error(ex, "数据库模块未能成功获取项目的GSD参数");
                    }).Request();

                // A failed request, a non-JToken result or a callback that has not run all leave
                // referenceJToken null and produce a null result.
                if (referenceJToken == null)
                {
                    log.Error("无法获取项目的GSD参数");
                }
                else
                {
                    reference = ReferenceService.GetReference(referenceJToken);
                }
            }


            log.Debug("获取完成");

            return reference;
        }
    }
}
