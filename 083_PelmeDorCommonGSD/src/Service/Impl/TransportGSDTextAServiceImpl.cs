/*
 * Resolves a GSD text id to its string in the configured language by querying the data module over
 * the event bus. GetText first looks up the file's language record for GSDLanguage and falls back
 * to English when that record is missing. It then fetches the text entry under the language it
 * found. Each lookup leaves its variable null on error or when nothing is found. Any miss along
 * the way makes the method return the text id unchanged.
 */
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;

namespace PelmeDor.Common.GSD.Service.Impl
{
    [AppService(Name = "TransportGSDTextAService", Type = typeof(ITransportGSDTextAService))]
    public class TransportGSDTextAServiceImpl : ITransportGSDTextAService
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// This is the language category for the first lookup. The value "en" also turns off the
        /// English fallback, since the retry would repeat the same query.
        /// </summary>
        [AppResource("GSDLanguage")]
        public string GSDLanguage;


        public string GetText(JToken param)
        {
            log.Debug("获取GSD文本字符串...");

            string fileId = param.Value<string>("FileId");
            string textId = param.Value<string>("TextId");
            // The default result: if no language record or no text entry is found, the caller gets
            // the TextId back as it was passed in.
            string text = textId;

            //	获取当前配置语言的值
            log.Debug("调用数据库模块获取GSD语言");
            JToken languageJToken = null;
            JToken languageDetailObject1 = new JObject
            {
                ["ParentId"] = fileId,
                ["Category"] = GSDLanguage
            };
            ServerClient.CreateRequest("/GSD/GetLanguageByCategory", languageDetailObject1)
                        .Success((object languageObject) =>
                        {
                            log.Debug("数据库模块成功获取GSD语言");

                            languageJToken = languageObject as JToken;
                        })
                        .Error((Exception ex) =>
                        {
                            log.Error(ex, "数据库模块未能成功获取GSD语言");
                        })
                        .Request();

            // Example: with GSDLanguage "de" and no "de" record for this file, the lookup retries
            // with "en". With GSDLanguage already "en", a miss skips the retry and the method
            // returns the text id.
            if (languageJToken == null)
            {
                if (GSDLanguage != "en")
                {
                    //	获取英文对应的值
                    log.Debug("调用数据库模块获取GSD语言");
                    JToken languageDetailObject2 = new JObject
                    {
                        ["ParentId"] = fileId,
                        ["Category"] = "en"
                    };
                    ServerClient.CreateRequest("/GSD/GetLanguageByCategory", languageDetailObject2)
                                .Success((object languageObject) =>
                                {
                                    log.Debug("数据库模块成功获取GSD语言");

                                    languageJToken = languageObject as JToken;
                                })
                                .Error((Exception ex) =>
                                {
                                    log.Error(ex, "数据库模块未能成功获取GSD语言");
                                })
                                .Request();
                }
            }

            if (languageJToken != null)
            {
                // The text entry is keyed by the language record's Id, not by the file id, so the
                // text lookup depends on the language step above.
                var languageId = languageJToken.Value<string>("Id");
                log.Debug("调用数据库模块获取GSD文本");

                JToken textJToken = null;
                JToken param1 = new JObject
                {
                    ["ParentId"] = languageId,
                    ["GSDId"] = textId
                };
                ServerClient.CreateRequest("/GSD/GetTextByGSDId", param1)
                            .Success((object textObject) =>
                            {
                                log.Debug("数据库模块成功获取GSD文本");

                                textJToken = textObject as JToken;
                            })
                            .Error((Exception ex) =>
                            {
                                log.Error(ex, "数据库模块未能成功获取GSD文本");
                            })
                            .Request();

                if (textJToken != null)
                {
                    // Replaces the default only when the entry exists; the stored GSDValue is
                    // returned as found.
                    text = textJToken.Value<string>("GSDValue");
                }
            }

            log.Debug("获取完成");
            return text;
        }
    }
}
