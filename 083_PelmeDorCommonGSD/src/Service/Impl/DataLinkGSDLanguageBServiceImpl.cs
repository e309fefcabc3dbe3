/*
 * Deletes the GSD languages returned for a given key, together with their texts.
 * DeleteLanguageList fetches the language list from the database module over the event bus and
 * calls DeleteLanguage for each entry. DeleteLanguage removes the language's texts through the
 * text service before asking the database module to delete the language row.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;

namespace PelmeDor.Common.GSD.Service.Impl {
    [AppService(Name = "DataLinkGSDLanguageBService", Type = typeof(IDataLinkGSDLanguageBService))]
    public class DataLinkGSDLanguageBServiceImpl : IDataLinkGSDLanguageBService {
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public IEventServerClient ServerClient;
        [AppResource("DataLinkGSDTextBService")]
        public IDataLinkGSDTextBService TextService;

        public void DeleteLanguageList(string param) {
            log.Debug("删除GSD语言列表...");

            do {
                log.Debug("调用数据库模块获取需要删除的GSD语言列表");
                JArray languageJArray = null;
                ServerClient.CreateRequest("/GSD/GetLanguageList", param).Success(languageListObject => {
                    log.Debug("数据库模块成功获取需要删除的GSD语言列表");
                    languageJArray = languageListObject as JArray;
                }).Error(ex => {
                    log.Error(ex, "数据库模块未能成功获取需要删除的GSD语言列表");
                }).Request();

                // A failed fetch, a non-array reply or an empty list ends the method without
                // deleting anything.
                if(languageJArray == null) break;
                if(languageJArray.Count < 1) break;

                foreach (var languageJToken in languageJArray) {
                    DeleteLanguage(languageJToken);
                }
            } while(false);

            log.Debug("删除完成");
        }

        public void DeleteLanguage(JToken param) {
            log.Debug("删除GSD语言...");

            var id = param.Value<string>("Id");
            // Texts are removed first, keyed by the language Id, and the language delete request
            // follows unless that call throws. A failed language delete request is only logged.
            TextService.DeleteTextList(id);

            log.Debug("调用数据库模块删除GSD语言");
            ServerClient.CreateRequest("/GSD/DeleteLanguage", id).Success(_ => {
                log.Debug("数据库模块成功删除GSD语言");
            }).Error(ex => {
                log.Error(ex, "数据库模块未能成功删除GSD语言");
            }).Request();

            log.Debug("删除完成");
        }
    }
}
