/*
 * Turns one raw GSD value token into its view. It deep-clones the token, adds "Help" from the text
 * service when a non-empty text with ParentId equal to the value's "Id" exists, and adds
 * "AssignList" from the option B service when it returns options. The value B and C services both
 * finish through this method.
 */
using System;
using Newtonsoft.Json.Linq;
using NLog;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.Bus.Local;

namespace PelmeDor.Common.GSD.Project.Service.Impl
{
    /// <summary>
    /// 传输自动配置的GSD值服务实现
    /// </summary>
    [AppService(Name = "Project.TransportGSDValueAService", Type = typeof(ITransportGSDValueAService))]
    public class TransportGSDValueAServiceImpl : ITransportGSDValueAService
    {
        /// <summary>
        /// 事件服务端客户端
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// 传输自动配置的GSD文本服务
        /// </summary>
        [AppResource("Project.TransportGSDTextBService")]
        public ITransportGSDTextBService TextService;

        /// <summary>
        /// 传输自动配置的GSD值选项B服务
        /// </summary>
        [AppResource("Project.TransportGSDAssignBService")]
        public ITransportGSDAssignBService AssignService;

        /// <summary>
        /// 获取GSD值
        /// </summary>
        /// <param name="param">GSD值的JSON</param>
        /// <returns>GSD值的视图的JSON</returns>
        public JToken GetValue(JToken param)
        {
            log.Debug("获取项目的GSD值...");

            // The clone leaves the caller's token untouched and is always returned, so the result
            // is null only if param is null.
            JToken valueJToken = param.DeepClone();

            // GSD值Id
            string id = param.Value<string>("Id");

            // 获得值的帮助文本
            log.Debug("获取项目的GSD值的帮助文本");
            // For example, a value with Id "5" looks up text with {"ParentId":"5"}; text "Baud
            // rate" becomes Help "Baud rate".
            JToken referenceJToken = new JObject();
            referenceJToken["ParentId"] = id;
            string help = TextService.GetTextByReference(referenceJToken);
            if (!string.IsNullOrEmpty(help))
                valueJToken["Help"] = help;

            // 获得值的GSD值选项列表
            JArray assignListJArray = AssignService.GetAssignList(id);
            // The option service returns null instead of an empty array, so a value without
            // options gets no "AssignList" key at all, rather than an empty one.
            if (assignListJArray != null && assignListJArray.Count > 0)
                valueJToken["AssignList"] = assignListJArray;

            log.Debug("获取完成");

            return valueJToken;
        }

        private static Logger log = LogManager.GetCurrentClassLogger();
    }
}
