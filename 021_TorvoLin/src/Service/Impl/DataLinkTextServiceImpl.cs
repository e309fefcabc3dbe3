/*
 * Stores one or more named texts for a language by sending requests to a database module through
 * routes on the event server client. For each text it first fetches any existing entry by language
 * and name. It then either updates that entry's Value or adds a new entry. When the language is
 * flagged as default, it repeats the same fetch-then-write under the language DEFAULT. Every
 * problem is logged and that text is skipped; nothing is thrown or returned.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;

namespace TorvoLin.Service.Impl {
    [AppService(Name = "DataLinkTextService", Type = typeof(IDataLinkTextService))]
    public class DataLinkTextServiceImpl : IDataLinkTextService {

        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// addTextListParam carries Language and IsDefault and is shared by every text in the
        /// array. Each text is added on its own, so a rejected entry does not stop the others.
        /// </summary>
        public void AddTextList(JToken addTextListParam, JArray textJArray) {
            log.Debug("添加文本列表...");
            if (textJArray != null && textJArray.Count > 0) {
                foreach (JToken text in textJArray) {
                    this.AddText(addTextListParam, text);
                }
            }
            log.Debug("添加完成");
        }

        /// <summary>
        /// Validation runs in this order: parameter object, language, text object, name, value. An
        /// empty Value is rejected too, so a key with no inner text is never stored.
        /// </summary>
        public void AddText(JToken addTextParam, JToken textJToken) {
            log.Debug("添加文本...");
            if (addTextParam == null) {
                log.Error("无法获取文本的参数");
                log.Debug("添加完成");
                return;
            }
            String lan = addTextParam.Value<String>("Language");
            if (String.IsNullOrEmpty(lan)) {
                log.Error("无法获取语言类型");
                log.Debug("添加完成");
                return;
            }
            Boolean isDefault = addTextParam.Value<Boolean>("IsDefault");
            if (textJToken == null) {
                log.Error("无法获取需要添加的文本");
                log.Debug("添加完成");
                return;
            }
            String name = textJToken.Value<String>("Name");
            if (String.IsNullOrEmpty(name)) {
                log.Error("无法获取文本的名称");
                log.Debug("添加完成");
                return;
            }
            String value = textJToken.Value<String>("Value");
            if (String.IsNullOrEmpty(value)) {
                log.Error("无法获取文本的值");
                log.Debug("添加完成");
                return;
            }
            log.Debug("调用数据库模块获取文本");
            JToken oldTextJToken = null;
            JToken getRequestParam = new JObject();
            getRequestParam["Language"] = lan;
            getRequestParam["Name"] = name;
            // The result is checked right after Request() returns, so this relies on Request
            // invoking Success before it returns. If the fetch fails or returns something that is
            // not a JToken, oldTextJToken stays null and the text is added as new.
            this.ServerClient.CreateRequest("/Language/GetTextByName", getRequestParam)
                .Success((oldTextObject) => {
                    log.Debug("数据库模块成功获取文本");
                    oldTextJToken = oldTextObject as JToken;
                })
                .Error((ex) => {
                    log.Error(ex, "数据库模块未能成功获取文本");
                })
                .Request();
            if (oldTextJToken != null) {
                log.Debug("调用数据库模块修改文本");
                // The fetched record is cloned and only its Value is replaced, so every other
                // field it came with is sent back unchanged to UpdateText.
                JToken updateTextParam = oldTextJToken.DeepClone();
                updateTextParam["Value"] = value;
                this.ServerClient.CreateRequest("/Language/UpdateText", updateTextParam)
                    .Success((_) => {
                        log.Debug("数据库模块成功修改文本");
                    })
                    .Error((ex) => {
                        log.Error(ex, "数据库模块未能成功修改文本");
                    })
                    .Request();
            } else {
                log.Debug("调用数据库模块添加文本");
                // A new entry carries only Language, Name and Value.
                JToken addTextModuleParam = new JObject();
                addTextModuleParam["Language"] = lan;
                addTextModuleParam["Name"] = name;
                addTextModuleParam["Value"] = value;
                this.ServerClient.CreateRequest("/Language/AddText", addTextModuleParam)
                    .Success((_) => {
                        log.Debug("数据库模块成功添加文本");
                    })
                    .Error((ex) => {
                        log.Error(ex, "数据库模块未能成功添加文本");
                    })
                    .Request();
            }
            // Example: Language en, Name Ok, Value OK and IsDefault true lead to one upsert for
            // (en, Ok) and a second upsert for (DEFAULT, Ok), both storing the value OK.
            if (isDefault) {
                String defaultLan = "DEFAULT";
                log.Debug("调用数据库模块获取文本");
                JToken oldDefaultTextJToken = null;
                JToken default_getRequestParam = new JObject();
                default_getRequestParam["Language"] = defaultLan;
                default_getRequestParam["Name"] = name;
                this.ServerClient.CreateRequest("/Language/GetTextByName", default_getRequestParam)
                    .Success((oldTextObject) => {
                        log.Debug("数据库模块成功获取文本");
                        oldDefaultTextJToken = oldTextObject as JToken;
                    })
                    .Error((ex) => {
                        log.Error(ex, "数据库模块未能成功获取文本");
                    })
                    .Request();
                // Same decision as for the language itself: update a cloned copy of an existing
                // DEFAULT entry, otherwise add a new one.
                if (oldDefaultTextJToken != null) {
                    log.Debug("调用数据库模块修改文本");
                    JToken default_updateTextParam = oldDefaultTextJToken.DeepClone();
                    default_updateTextParam["Value"] = value;
                    this.ServerClient.CreateRequest("/Language/UpdateText", default_updateTextParam)
                        .Success((_) => {
                            log.Debug("数据库模块成功修改文本");
                        })
                        .Error((ex) => {
                            log.Error(ex, "数据库模块未能成功修改文本");
                        })
                        .Request();
                } else {
                    log.Debug("调用数据库模块添加文本");
                    JToken default_addTextModuleParam = new JObject();
                    default_addTextModuleParam["Language"] = defaultLan;
                    default_addTextModuleParam["Name"] = name;
                    default_addTextModuleParam["Value"] = value;
                    this.ServerClient.CreateRequest("/Language/AddText", default_addTextModuleParam)
                        .Success((_) => {
                            log.Debug("数据库模块成功添加文本");
                        })
                        .Error((ex) => {
                            log.Error(ex, "数据库模块未能成功添加文本");
                        })
                        .Request();
                }
            }
            log.Debug("添加完成");
        }

        private static Logger log = NLog.LogManager.GetCurrentClassLogger();
    }
}
