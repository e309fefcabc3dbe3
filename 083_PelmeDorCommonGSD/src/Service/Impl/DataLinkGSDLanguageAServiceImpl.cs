/*
 * Stores a list of GSD languages under a parent, then each language's texts under that language.
 * AddLanguageList numbers the languages in order and calls AddLanguage for each one. AddLanguage
 * sends the language row to the database module over the event bus and takes the returned id. It
 * then passes the text list to the text service with that id as ParentId.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;

namespace PelmeDor.Common.GSD.Service.Impl {
    [AppService(Name = "DataLinkGSDLanguageAService", Type = typeof(IDataLinkGSDLanguageAService))]
    public class DataLinkGSDLanguageAServiceImpl : IDataLinkGSDLanguageAService {
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public IEventServerClient ServerClient;
        [AppResource("DataLinkGSDTextAService")]
        public IDataLinkGSDTextAService TextService;

        public void AddLanguageList(JToken addLanguageListParam, JArray languageJArray) {
            log.Debug("添加GSD语言列表...");

            do {
                if(languageJArray == null) break;
                if(languageJArray.Count < 1) break;

                // Numbers are written into the caller's tokens before each add, so three languages
                // get OrderNumber 0, 1 and 2 in array order. Any value they already carried is
                // replaced.
                int orderNumber = 0;
                foreach (var languageJToken in languageJArray) {
                    languageJToken["OrderNumber"] = orderNumber;
                    orderNumber++;
                    AddLanguage(addLanguageListParam, languageJToken);
                }
            } while(false);

            log.Debug("添加完成");
        }

        public void AddLanguage(JToken addLanguageParam, JToken languageJToken) {
            log.Debug("添加GSD语言...");

            do {
                var parentId = addLanguageParam.Value<string>("ParentId");
                var isPrimary = languageJToken.Value<bool>("IsPrimary");
                var category = languageJToken.Value<string>("Category");
                var orderNumber = languageJToken.Value<int>("OrderNumber");
                var textJArray = languageJToken["TextList"] as JArray;

                log.Debug("调用数据库模块添加GSD语言");
                string languageId = null;
                // Just these four fields are sent, so TextList and any other properties of the
                // language token stay out of the request.
                JToken param = new JObject();
                param["ParentId"] = parentId;
                param["IsPrimary"] = isPrimary;
                param["Category"] = category;
                param["OrderNumber"] = orderNumber;
                ServerClient.CreateRequest("/GSD/AddLanguage", param).Success(languageIdObject => {
                    log.Debug("数据库模块成功添加GSD语言");
                    languageId = languageIdObject as string;
                }).Error(ex => {
                    log.Error(ex, "数据库模块未能成功添加GSD语言");
                }).Request();
                // A null, empty or non-string reply gives no id, so this language's texts are not
                // added. AddLanguageList still moves on to the next entry.
                if(string.IsNullOrEmpty(languageId)) {
                    log.Error("无法添加的GSD语言");
                    break;
                }

                if(textJArray == null) break;
                if(textJArray.Count < 1) break;

                var textParam = new JObject();
                textParam["ParentId"] = languageId;
                TextService.AddTextList(textParam, textJArray);
            } while(false);

            log.Debug("添加完成");
        }
    }
}
