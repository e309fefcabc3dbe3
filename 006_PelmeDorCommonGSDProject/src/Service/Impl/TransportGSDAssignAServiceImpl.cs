/*
 * Turns one GSD value option token into its view. It clones the token and, when the text service
 * finds a non-empty text whose ParentId is the option's "Id", writes that text into the clone's
 * "Name".
 */
using System;
using Newtonsoft.Json.Linq;
using NLog;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;

namespace PelmeDor.Common.GSD.Project.Service.Impl
{
    /// <summary>
    /// 传输自动配置的GSD值选项服务实现
    /// </summary>
    [AppService(Name = "Project.TransportGSDAssignAService", Type = typeof(ITransportGSDAssignAService))]
    public class TransportGSDAssignAServiceImpl : ITransportGSDAssignAService
    {
        /// <summary>
        /// 传输自动配置的GSD文本服务
        /// </summary>
        [AppResource("Project.TransportGSDTextBService")]
        public ITransportGSDTextBService TextService;

        /// <summary>
        /// 获取GSD值选项
        /// </summary>
        /// <param name="param">GSD值选项的JSON</param>
        /// <returns>GSD值选项的视图的JSON</returns>
        public JToken GetAssign(JToken param)
        {
            log.Debug("获取项目的GSD值选项...");

            // Working on a deep clone keeps the caller's token, often an element of a server list,
            // unchanged. The clone is always returned, so this method returns null only if param
            // itself is null.
            JToken valueJToken = param.DeepClone();

            // 选项Id
            string id = param.Value<string>("Id");

            log.Debug("获取项目的GSD值选项的名称文本");
            // The lookup key is a new object holding only ParentId. For example, an option with Id
            // "7" is looked up as {"ParentId":"7"}.
            JToken referenceJToken = new JObject();
            referenceJToken["ParentId"] = id;
            string name = TextService.GetTextByReference(referenceJToken);
            // An empty or null text keeps whatever "Name" the option already had. For example,
            // {"Id":"7","Name":"x"} with text "Fast" becomes Name "Fast", and with no text stays
            // "x".
            if (!string.IsNullOrEmpty(name))
                valueJToken["Name"] = name;

            log.Debug("获取完成");

            return valueJToken;
        }

        private static Logger log = LogManager.GetCurrentClassLogger();
    }
}
