/*
 * Removes a project's GSD languages and the texts under them through the event server.
 * DeleteLanguageList asks /Project/GSD/GetLanguageList for the languages matching param and runs
 * DeleteLanguage on each one. DeleteLanguage first has the text service delete the texts under the
 * language id, and then sends /Project/GSD/DeleteLanguage for the language itself. Errors reported
 * to the Error callbacks are only logged.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using NLog;
using Newtonsoft.Json.Linq;
using System;

namespace PelmeDor.Common.GSD.Project.Service.Impl {
    /// <summary>
    /// 项目的GSD语言业务接口实现
    /// </summary>
    [AppService(
        Name = "Project.DataLinkGSDLanguageBService",
        Type = typeof(IDataLinkGSDLanguageBService))]
    public class DataLinkGSDLanguageBServiceImpl : IDataLinkGSDLanguageBService {
        /// <summary>
        /// 日志工具
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 事件服务器客户端
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// 项目的GSD文本业务接口
        /// </summary>
        [AppResource("Project.DataLinkGSDTextBService")]
        public IDataLinkGSDTextBService TextService;

        public void DeleteLanguageList(string param) {
            log.Debug("删除项目的GSD语言列表...");
            JArray languageJArray = null;
            log.Debug("调用数据库模块获取需要删除的项目的GSD语言列表");
            ServerClient
                .CreateRequest("/Project/GSD/GetLanguageList", param)
                .Success(delegate (object languageListObject) {
                    log.Debug("数据库模块成功获取需要删除的项目的GSD语言列表");
                    // A reply that is not a JArray leaves languageJArray null, so nothing is
                    // deleted.
                    languageJArray = languageListObject as JArray;
                })
                .Error(delegate (Exception ex) {
                    log.Error(ex, "数据库模块未能成功获取需要删除的项目的GSD语言列表");
                })
                .Request();
            if (languageJArray != null && languageJArray.Count > 0) {
                foreach (JToken languageJToken in languageJArray) {
                    DeleteLanguage(languageJToken);
                }
            }
            log.Debug("删除完成");
        }

        public void DeleteLanguage(JToken param) {
            log.Debug("删除项目的GSD语言...");
            // Only the Id field of each listed language is used, both for its texts and for the
            // language itself.
            string languageId = param.Value<string>("Id");
            // Texts are deleted before the language whose id they carry as their parent.
            TextService.DeleteTextList(languageId);
            log.Debug("调用数据库模块删除项目的GSD语言");
            ServerClient
                .CreateRequest("/Project/GSD/DeleteLanguage", languageId)
                .Success(delegate (object _) {
                    log.Debug("数据库模块成功删除项目的GSD语言");
                })
                .Error(delegate (Exception ex) {
                    log.Error(ex, "数据库模块未能成功删除项目的GSD语言");
                })
                .Request();
            log.Debug("删除完成");
        }

    }
}
