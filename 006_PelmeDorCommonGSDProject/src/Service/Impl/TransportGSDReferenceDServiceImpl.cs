/*
 * Resolves the parameter references of one data key into full GSD references. It gets the
 * reference list from the parameter reference service, then calls the C service for each entry
 * with the entry's GroupId and ParameterTarget. The non-null results are collected into a new
 * JArray, and null is returned instead of an empty array.
 */
using System;
using System.Linq;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

using TorvoLin.Common;

namespace PelmeDor.Common.GSD.Project.Service.Impl
{
    /// <summary>
    /// 项目的GSD参数D服务
    /// </summary>
    [AppService(Name = "Project.TransportGSDReferenceDService", Type = typeof(ITransportGSDReferenceDService))]
    public class TransportGSDReferenceDServiceImpl : ITransportGSDReferenceDService
    {
        //日志对象
        private static NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 事件服务端客户端对象
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// 项目的GSD参数引用服务接口实现对象
        /// </summary>
        [AppResource(Name = "Project.TransportGSDParameterReferenceService")]
        public ITransportGSDParameterReferenceService ParameterReferenceService;

        /// <summary>
        /// 项目的GSD参数C服务接口实现对象
        /// </summary>
        [AppResource(Name = "Project.TransportGSDReferenceCService")]
        public ITransportGSDReferenceCService ReferenceCService;
        public JArray GetReferenceListByDataId(string param)
        {
            log.Debug("获取项目的GSD参数列表...");

            JArray referenceList = null;

            log.Debug("获取项目的GSD参数参数列表");

            // The parameter reference service already returns null for an empty list, so the Count
            // check below guards the same case a second time.
            JArray parameterReferenceList = ParameterReferenceService.GetReferenceList(param);

            if (parameterReferenceList == null)
            {
                goto Finish;
            }

            if (parameterReferenceList.Count < 1)
            {
                goto Finish;
            }

            referenceList = new JArray();

            foreach (JToken parameterReference in parameterReferenceList)
            {
                //获取一个项目的GSD参数
                string gsdId = parameterReference.Value<string>("GroupId");
                string parameterTarget = parameterReference.Value<string>("ParameterTarget");

                // GroupId becomes the parent id and ParameterTarget the GSD id. An entry whose
                // lookup returns null is dropped, so three entries with one failed lookup give an
                // array of two.
                JToken reference = ReferenceCService.GetReferenceByGSDId(gsdId, parameterTarget);

                if (reference != null)
                {
                    referenceList.Add(reference);
                }
            }

        Finish:
            log.Debug("获取完成");

            // If every lookup failed, referenceList is an empty array and is turned into null,
            // like the no-input case.
            if (referenceList != null && referenceList.Count > 0)
            {
                return referenceList;
            }

            return null;
        }
    }
}
