/*
 * Turns placeholder keys of the form ${name} into text for a language. A hit in LanguageBuffer is
 * returned directly. On a miss the text is requested from the event server at
 * /Language/GetTextByName, first for the given language and then for DEFAULT, and any value found
 * is cached. A key that is not a placeholder, or that cannot be resolved, comes back unchanged.
 */
using System;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Config.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;

namespace TorvoLin
{
     /// <summary>
     /// 语言帮助器
     /// </summary>
     [AppConfig(Name = "LanguageHelper", Type = typeof(ILanguageHelper))]
     public class LanguageHelperImpl : ILanguageHelper, IDisposable
     {
          private static NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();

          /// <summary>
          /// 事件客户端
          /// </summary>
          [AppResource]
          public IEventServerClient ServerClient;

          /// <summary>
          /// 语言文本缓存
          /// </summary>
          [AppResource("LanguageBuffer")]
          public ILanguageBuffer LanguageBuffer;

          /// <summary>
          /// 当前语言
          /// </summary>
          [AppResource("Language")]
          public string Language;

          public string Translate(string param)
          {
               // When the configured Language is null or empty, the key is returned as it is.
               return Translate(param, Language);
          }

          public string Translate(string key, string language)
          {
               log.Debug("翻译...");
               /* 返回值 */
               string value = key;

               /* 参数验证 */
               if (!string.IsNullOrEmpty(key) && key.StartsWith("${") && key.EndsWith("}") && !string.IsNullOrEmpty(language))
               {
                    // Every "${" and "}" is removed, not only the outer pair: "${Title}" gives
                    // "Title", and the cache key becomes for example "en:Title".
                    String name = key.Replace("${", "").Replace("}", "");

                    /* 获取缓存文本 */
                    String text = LanguageBuffer.GetText(language + ":" + name);
                    if (!String.IsNullOrEmpty(text))
                    {
                         value = text;
                    }
                    else
                    {
                         JToken textJToken = null;

                         /* 获取指定语言文本 */
                         log.Debug("调用数据库模块获取文本");
                         JToken args = new JObject();
                         args["Language"] = language;
                         args["Name"] = name;
                         // textJToken is read right after Request() returns, so only a Success
                         // callback that has already run by then counts. A failure, or a result
                         // that is not a JToken, leaves it null and leads to the DEFAULT lookup.
                         ServerClient.
                              CreateRequest("/Language/GetTextByName", args).
                              Success(textObject =>
                              {
                                   log.Debug("数据库模块成功获取文本");
                                   textJToken = textObject as JToken;
                              }).
                              Error(ex =>
                              {
                                   log.Error(ex, "数据库模块未能成功获取文本");
                              }).
                              Request();

                         /* 获取默认语言文本 */
                         if (textJToken == null)
                         {
                              string language_ = "DEFAULT";
                              log.Debug("调用数据库模块获取默认文本");
                              JToken args_ = new JObject();
                              args_["Language"] = language_;
                              args_["Name"] = name;
                              ServerClient.
                                   CreateRequest("/Language/GetTextByName", args_).
                                   Success(textObject =>
                                   {
                                        log.Debug("数据库模块成功获取文本");
                                        textJToken = textObject as JToken;
                                   }).
                                   Error(ex =>
                                   {
                                        log.Error(ex, "数据库模块未能成功获取文本");
                                   }).
                                   Request();
                         }

                         if (textJToken != null)
                         {
                              /* 返回可用文本 */
                              string text_ = textJToken.Value<string>("Value");
                              // The text comes from the Value property of the returned object; a
                              // missing or empty Value keeps the original key and caches nothing.
                              if (!string.IsNullOrEmpty(text_))
                              {
                                   // The text is cached under the requested language even when it
                                   // came from DEFAULT. For example, "fr:Title" then holds the
                                   // default text, and later French lookups of Title no longer
                                   // reach the server.
                                   value = text_;

                                   /* 缓存文本 */
                                   LanguageBuffer.AddText(language + ":" + name, value);
                              }
                         }
                    }
               }

               /* 返回值 */
               log.Debug("翻译完成");
               log.Debug("翻译: [{0}]: [{1}] => [{2}]", language, key, value);
               return value;
          }

          public void Dispose()
          {
               // Only the references are dropped; the shared buffer and client are not disposed
               // here.
               LanguageBuffer = null;
               ServerClient = null;
               Language = null;
          }
     }
}
