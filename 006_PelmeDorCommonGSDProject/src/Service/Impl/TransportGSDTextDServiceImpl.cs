/*
 * Resolves the name text of a GSD object given only its parent Id. GetTextByReference builds a
 * reference query with that ParentId and the fixed category Name, then reads FileId and TextId
 * from the reference found. It hands them to the text C service, so the name is always looked up
 * in English.
 */
namespace PelmeDor.Common.GSD.Project.Service.Impl;

using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using NLog;
using Newtonsoft.Json.Linq;

/// <summary>
/// 传输GSD文本D后端服务实现
/// </summary>
[AppService(Name = "Project.TransportGSDTextDService", Type = typeof(ITransportGSDTextDService))]
public class TransportGSDTextDServiceImpl : ITransportGSDTextDService
{
    #region 静态私有成员变量

    /// <summary>
    /// 日志工具
    /// </summary>
    private static Logger log = LogManager.GetCurrentClassLogger();
    #endregion

    #region 公共成员变量

    /// <summary>
    /// 传输GSD文本C后端服务
    /// </summary>
    [AppResource("Project.TransportGSDTextCService")]
    public ITransportGSDTextCService TextService;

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
    /// <param name="param">父Id</param>
    /// <returns>文本</returns>
    public string? GetTextByReference(string param)
    {
        log.Debug("获取项目的GSD文本...");
        string? text = null;

        // 根据类别获取引用
        log.Debug("获取项目的GSD名称文本引用");
        // Unlike the B variant, the caller passes a bare Id and this method fixes the category. A
        // missing reference is therefore always a Name reference, and it is always logged as an
        // error before null is returned.
        JToken getReferenceParam = new JObject();
        getReferenceParam["ParentId"] = param;
        getReferenceParam["Category"] = "Name";
        var referenceJToken = this.ReferenceService.GetReferenceByCategory(getReferenceParam);
        if (referenceJToken is null)
        {
            log.Error("无法获取项目的GSD名称文本引用");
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
            text = this.TextService.GetText(getTextParam);
        }

        log.Debug("获取完成");

        return text;
    }

    #endregion
}
