/*
 * Fetches the GSD reference list for the given string from /Project/GSD/GetReferenceList. Each
 * entry runs through the A reference service, which returns a copy carrying its name text. Null is
 * returned when the request fails, yields no JArray or leaves no entries.
 */
using System;
using System.Linq;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.GSD.Project.Service.Impl
{
    /// <summary>
    /// 项目的GSD参数列表服务
    /// </summary>
    [AppService(Name = "Project.TransportGSDReferenceEService", Type = typeof(ITransportGSDReferenceEService))]
    public class TransportGSDReferenceEServiceImpl :  ITransportGSDReferenceEService
    {
        //日志对象
        private static NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 事件服务端客户端对象
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// 项目的GSD参数服务A接口实现对象
        /// </summary>
        [AppResource(Name = "Project.TransportGSDReferenceAService")]
        public ITransportGSDReferenceAService ReferenceService;
        public JArray GetReferenceList(string param)
        {
            log.Debug("获取项目的GSD参数列表...");

            JArray referenceList = null;
            {
                log.Debug("调用数据库模块获取项目的GSD参数列表");

                // referenceJArray stays null unless the Success callback received a JArray. Null
                // and empty results both skip to the final log with referenceList still null.
                JArray referenceJArray = null;

                ServerClient.CreateRequest("/Project/GSD/GetReferenceList", param)
                    .Success(referenceListObject =>
                    {
                        log.Debug("数据库模块成功获取项目的GSD参数列表");

                        referenceJArray = referenceListObject as JArray;
                    }).Error(ex =>
                    {
                        log.Error(ex, "数据库模块未能成功获取项目的GSD参数列表");
                    }).Request();

                if (referenceJArray == null)
                {
                    goto Finish;
                }

                if (referenceJArray.Count < 1)
                {
                    goto Finish;
                }

                referenceList = new JArray();

                // Entries keep the server's order, and each one is copied by the A service, so the
                // server's array is not modified.
                foreach (JToken jtoken in referenceJArray)
                {
                    //获取一个项目的GSD参数
                    JToken reference = ReferenceService.GetReference(jtoken);
                    if (reference != null)
                    {
                        referenceList.Add(reference);
                    }
                }
            }

        Finish:
            log.Debug("获取完成");

            // An empty result array becomes null, so callers receive either at least one reference
            // or null.
            if (referenceList != null && referenceList.Count > 0)
            {
                return referenceList;
            }

            return null;
        }

    }
}
