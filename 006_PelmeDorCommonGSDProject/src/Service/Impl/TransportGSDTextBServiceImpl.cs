/*
 * Resolves a GSD text through its reference. GetTextByReference passes the caller's parameter
 * unchanged to the text reference service and reads FileId and TextId from the reference it
 * returns. It hands them to the text A service, which applies the configured language with an
 * English fallback.
 */
namespace PelmeDor.Common.GSD.Project.Service.Impl;

using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using NLog;
using Newtonsoft.Json.Linq;

/// <summary>
/// 传输GSD文本B后端服务实现
/// </summary>
[AppService(Name = "Project.TransportGSDTextBService", Type = typeof(ITransportGSDTextBService))]
public class TransportGSDTextBServiceImpl : ITransportGSDTextBService
{
    #region 静态私有成员变量

    /// <summary>
    /// 日志工具
    /// </summary>
    private static Logger log = LogManager.GetCurrentClassLogger();
    #endregion

    #region 公共成员变量

    /// <summary>
    /// 传输GSD文本A后端服务
    /// </summary>
    [AppResource("Project.TransportGSDTextAService")]
    public ITransportGSDTextAService TextService;

    /// <summary>
    /// 传输GSD文本引用后端服务
    /// </summary>
    [AppResource("Project.TransportGSDTextReferenceService")]
    public ITransportGSDTextReferenceService ReferenceService;

    #endregion

    #region 公共方法

    /// <summary>
    /// 根据引用获取文本
    /// </summary>
    /// <param name="param">根据引用获取文本参数</param>
    /// <returns>文本</returns>
    public string? GetTextByReference(JToken param)
    {
        log.Debug("获取项目的GSD文本...");
        string? text = null;

        // 解析获取文本参数
        var category = param.Value<string>("Category");

        // 根据类别获取引用
        log.Debug("获取项目的GSD文本引用");
        // The whole param goes to the reference lookup, so it must carry the fields that endpoint
        // filters on, Category among them. A missing reference is logged as an error only for the
        // Name category; for other categories null is returned without logging an error.
        var referenceJToken = this.ReferenceService.GetReferenceByCategory(param);
        if (referenceJToken is null)
        {

            // 如果类型为名称，则记录无法获取项目的GSD文本引用
            if (category == "Name")
            {
                log.Error("无法获取项目的GSD文本引用");
            }
        }
        else
        {
            // 解析数据引用
            var fileId = referenceJToken.Value<string>("FileId");
            var textId = referenceJToken.Value<string>("TextId");

            // 获取文本
            JToken getTextParam = new JObject();
            getTextParam["FileId"] = fileId;
            getTextParam["TextId"] = textId;
            // When no reference exists the result is null, not a text Id; the TextId default
            // applies only inside GetText.
            text = this.TextService.GetText(getTextParam);
        }

        log.Debug("获取完成");

        return text;
    }

    #endregion
}
