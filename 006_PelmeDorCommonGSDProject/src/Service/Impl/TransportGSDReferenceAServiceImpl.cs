/*
 * Returns a copy of a GSD reference whose Name is replaced by the name text the text B service
 * finds for the reference's Id. The B, C and E reference services use it to complete the tokens
 * they read from the server.
 */
using System;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

using TorvoLin.Common;

namespace PelmeDor.Common.GSD.Project.Service.Impl
{
    /// <summary>
    /// 项目的GSD参数A服务
    /// </summary>
    [AppService(Name = "Project.TransportGSDReferenceAService", Type = typeof(ITransportGSDReferenceAService))]
    public class TransportGSDReferenceAServiceImpl : ITransportGSDReferenceAService
    {
        //日志对象
        private static NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 项目的GSD参数文本服务B接口实现对象
        /// </summary>
        [AppResource(Name = "Project.TransportGSDTextBService")]
        public ITransportGSDTextBService TextService;
        public JToken GetReference(JToken param)
        {
            log.Debug("获取项目的GSD参数...");

            // DeepClone leaves the caller's token unchanged; only the copy receives the name.
            JToken reference = param.DeepClone();

            string id = param.Value<string>("Id");

            log.Debug("获取项目的GSD参数的名称文本");

            JToken jparam = new JObject();
            jparam["ParentId"] = id;
            string nameText = TextService.GetTextByReference(jparam);

            // When no text is found, the copy keeps whatever Name it already had, or none.
            if (!string.IsNullOrEmpty(nameText))
            {
                reference["Name"] = nameText;
            }

            log.Debug("获取完成");

            return reference;
        }
    }
}
