/*
 * Resolves a GSD value from the Id of the item that references it. It first fetches the reference
 * through the value reference service, then reads its "FileId" and "ValueId", and hands both to
 * the value C service. The value is then loaded and turned into a view with help text and options.
 */
using System;
using Newtonsoft.Json.Linq;
using NLog;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;

namespace PelmeDor.Common.GSD.Project.Service.Impl
{
    /// <summary>
    /// 传输自动配置的GSD值引用服务实现
    /// </summary>
    [AppService(Name = "Project.TransportGSDValueDService", Type = typeof(ITransportGSDValueDService))]
    public class TransportGSDValueDServiceImpl : ITransportGSDValueDService
    {
        /// <summary>
        /// 传输自动配置的GSD值引用服务
        /// </summary>
        [AppResource("Project.TransportGSDValueReferenceService")]
        public ITransportGSDValueReferenceService ValueReferenceService;

        /// <summary>
        /// 传输自动配置的GSD值服务
        /// </summary>
        [AppResource("Project.TransportGSDValueCService")]
        public ITransportGSDValueCService ValueService;

        /// <summary>
        /// 获取GSD值
        /// </summary>
        /// <param name="param">引用的父级Id</param>
        /// <returns>GSD值的视图的JSON</returns>
        public JToken GetValueByReference(string param)
        {
            log.Debug("获取项目的GSD值...");

            JToken valueJToken = null;

            log.Debug("获取项目的GSD值引用");
            // A null reference, meaning either none stored or a failed request inside the
            // reference service, ends the method with null.
            JToken referenceJToken = ValueReferenceService.GetReferenceByParentId(param);
            if (referenceJToken == null)
            {
                log.Warn("无法获取项目的GSD值引用");
                log.Debug("获取完成");
                return null;
            }

            // 获取GSD值Id
            string fileId = referenceJToken.Value<string>("FileId");
            // The reference's "ValueId" becomes the gsdId argument. A missing key gives null,
            // which is still passed on, and the value C service then sends it as the "GSDId"
            // field.
            string gsdId = referenceJToken.Value<string>("ValueId");

            // Whatever the value C service returns, including null when no value matches, is
            // returned unchanged.
            valueJToken = ValueService.GetValueByGSDId(fileId, gsdId);

            log.Debug("获取完成");

            return valueJToken;
        }

        private static Logger log = LogManager.GetCurrentClassLogger();
    }
}
