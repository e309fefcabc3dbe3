/*
 * Saves a project's GSD languages and their texts through the event server. AddLanguageList
 * numbers each language by its position and hands it to AddLanguage. AddLanguage sends one
 * /Project/GSD/AddLanguage request and, if a language id comes back, passes that id as ParentId to
 * the text service so that the language's TextList is stored under it. ServerClient and
 * TextService are injected fields used by both methods. Errors reported to the Error callbacks are
 * only logged, and nothing is returned to the caller.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using NLog;
using Newtonsoft.Json.Linq;
using System;

namespace PelmeDor.Common.GSD.Project.Service.Impl {
    /// <summary>
    /// 项目的GSD语言基础业务接口实现
    /// </summary>
    [AppService(
        Name = "Project.DataLinkGSDLanguageAService",
        Type = typeof(IDataLinkGSDLanguageAService))]
    public class DataLinkGSDLanguageAServiceImpl : IDataLinkGSDLanguageAService {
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
        [AppResource("Project.DataLinkGSDTextAService")]
        public IDataLinkGSDTextAService TextService;

        public void AddLanguageList(JToken addLanguageListParam, JArray languageJArray) {
            log.Debug("添加项目的GSD语言列表...");
            // A null or empty array skips the loop, so no request is sent.
            if (languageJArray != null && languageJArray.Count > 0) {
                int orderNumber = 0;
                foreach(JToken languageJToken in languageJArray) {
                    // OrderNumber is written into the caller's own tokens and replaces any value
                    // they carried; three languages get 0, 1 and 2 in array order.
                    languageJToken["OrderNumber"] = orderNumber;
                    orderNumber = orderNumber + 1;
                    // Every language in the list is added under the same ParentId taken from
                    // addLanguageListParam.
                    AddLanguage(addLanguageListParam, languageJToken);
                }
            }
            log.Debug("添加完成");
        }

        public void AddLanguage(JToken addLanguageParam, JToken languageJToken) {
            log.Debug("添加项目的GSD语言...");
            string parentId = addLanguageParam.Value<string>("ParentId");
            // Value<T> returns the type's default for a missing key, so an absent IsPrimary is
            // sent as false.
            bool isPrimary = languageJToken.Value<bool>("IsPrimary");
            string category = languageJToken.Value<string>("Category");
            int orderNumber = languageJToken.Value<int>("OrderNumber");
            // A TextList that is missing or not a JArray yields null, which later skips adding
            // texts.
            JArray textJArray = languageJToken["TextList"] as JArray;
            log.Debug("调用数据库模块添加项目的GSD语言");
            string languageId = null;
            JToken param = new JObject();
            param["ParentId"] = parentId;
            param["IsPrimary"] = isPrimary;
            param["Category"] = category;
            param["OrderNumber"] = orderNumber;
            ServerClient
                .CreateRequest("/Project/GSD/AddLanguage", param)
                .Success(delegate (object languageIdObject) {
                    log.Debug("数据库模块成功添加项目的GSD语言");
                    languageId = languageIdObject as string;
                })
                .Error(delegate (Exception ex) {
                    log.Error(ex, "数据库模块未能成功添加项目的GSD语言");
                })
                .Request();
            // languageId is read right after Request() and is still null unless the success
            // callback set it to a string by then. A failed request or a non-string reply
            // therefore logs this error, and the language's texts are not added.
            if (string.IsNullOrEmpty(languageId)) {
                log.Error("无法添加的项目的GSD语言");
            } else if (textJArray != null && textJArray.Count > 0) {
                JToken addTextListParam = new JObject();
                addTextListParam["ParentId"] = languageId;
                TextService.AddTextList(addTextListParam, textJArray);
            }
            log.Debug("添加完成");
        }

    }
}
