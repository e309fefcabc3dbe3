/*
 * Looks up a GSD text string in the language set by the GSDLanguage resource, falling back to
 * English. GetText finds the language record under the file Id for the configured category. It
 * retries with "en" when that lookup fails and the configured language is not already "en". It
 * then looks up the text by its GSD Id under that language's Id and returns its GSDValue. When a
 * step finds nothing, the text Id itself is returned, so a missing translation shows up as the raw
 * Id.
 */
namespace PelmeDor.Common.GSD.Project.Service.Impl;

using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;

/// <summary>
/// 传输GSD文本A后端服务实现
/// </summary>
[AppService(Name = "Project.TransportGSDTextAService", Type = typeof(ITransportGSDTextAService))]
public class TransportGSDTextAServiceImpl : ITransportGSDTextAService
{
    #region 静态私有成员变量

    /// <summary>
    /// 日志工具
    /// </summary>
    private static Logger log = LogManager.GetCurrentClassLogger();
    #endregion

    #region 公共成员变量

    /// <summary>
    /// 事件服务端连接器
    /// </summary>
    [AppResource]
    public IEventServerClient ServerClient;

    /// <summary>
    /// GSD语言
    /// </summary>
    [AppResource("GSDLanguage")]
    public string GSDLanguage;

    #endregion

    #region 公共方法

    /// <summary>
    /// 获取文本
    /// </summary>
    /// <param name="param">获取文本参数</param>
    /// <returns>文本</returns>
    public string? GetText(JToken param)
    {
        log.Debug("获取项目的GSD文本字符串...");

        // 解析获取文本参数
        var fileId = param.Value<string>("FileId");
        var textId = param.Value<string>("TextId");

        // 默认文本为文本Id
        string? text = textId;

        // 获取语言
        log.Debug("调用数据库模块获取项目的GSD语言");
        // Only a Success callback assigns this. Null here means the lookup failed or returned no
        // JToken, and that case drives the English fallback below.
        JToken? languageJToken = null;
        JToken getLanguageParam = new JObject();
        getLanguageParam["ParentId"] = fileId;
        // The category sent is the language code injected from the GSDLanguage resource, not a
        // value from the caller's parameter.
        getLanguageParam["Category"] = this.GSDLanguage;
        this.ServerClient.CreateRequest("/Project/GSD/GetLanguageByCategory", getLanguageParam).
            Success((languageObject) =>
            {
                log.Debug("数据库模块成功获取项目的GSD语言");
                languageJToken = languageObject as JToken;
            }).
            Error(
            (ex) =>
            {
                log.Error(ex, "数据库模块未能成功获取项目的GSD语言");
            }).Request();

        // 如果无法获取对应语言并且当前语言不是英语，尝试获取英语
        if (languageJToken is null)
        {
            // For example, with GSDLanguage "de" and no German record, a second request asks for
            // "en". With GSDLanguage "en" there is no retry, because it would repeat the same
            // query.
            if (this.GSDLanguage != "en")
            {
                log.Debug("调用数据库模块获取项目的GSD语言");
                JToken getEnglishLanguageParam = new JObject();
                getEnglishLanguageParam["ParentId"] = fileId;
                getEnglishLanguageParam["Category"] = "en";
                this.ServerClient.CreateRequest("/Project/GSD/GetLanguageByCategory", getEnglishLanguageParam).
                    Success((languageObject) =>
                    {
                        log.Debug("数据库模块成功获取项目的GSD语言");
                        languageJToken = languageObject as JToken;
                    }).
                    Error(
                    (ex) =>
                    {
                        log.Error(ex, "数据库模块未能成功获取项目的GSD语言");
                    }).Request();
            }
        }

        // 如果语言为空，说明获取不成功，使用文本Id
        if (languageJToken is not null)
        {

            // 解析语言，获取语言Id
            var languageId = languageJToken.Value<string>("Id");

            // 获取文本
            log.Debug("调用数据库模块获取项目的GSD文本");
            JToken? textJToken = null;
            JToken getTextParam = new JObject();
            getTextParam["ParentId"] = languageId;
            getTextParam["GSDId"] = textId;
            this.ServerClient.CreateRequest("/Project/GSD/GetTextByGSDId", getTextParam).
                Success((textObject) =>
                {
                    log.Debug("数据库模块成功获取项目的GSD文本");
                    textJToken = textObject as JToken;
                }).
                Error(
                (ex) =>
                {
                    log.Error(ex, "数据库模块未能成功获取项目的GSD文本");
                }).Request();
            // If the text record is missing, text keeps its TextId default. If the record exists
            // but has no GSDValue, Value<string> gives null and that null is returned.
            if (textJToken is not null)
            {

                // 解析文本
                text = textJToken.Value<string>("GSDValue");
            }
        }

        log.Debug("获取完成");
        return text;
    }
    #endregion
}
