/*
 * Fetches a GSD text reference record from the event server. GetReferenceByCategory forwards the
 * caller's parameter unchanged and returns the JToken from the Success callback, or null.
 */
namespace PelmeDor.Common.GSD.Project.Service.Impl;

using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;

/// <summary>
/// 传输GSD文本引用后端服务实现
/// </summary>
[AppService(Name = "Project.TransportGSDTextReferenceService", Type = typeof(ITransportGSDTextReferenceService))]
public class TransportGSDTextReferenceServiceImpl : ITransportGSDTextReferenceService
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

    #endregion

    #region 公共方法

    /// <summary>
    /// 根据类别获取引用
    /// </summary>
    /// <param name="param">根据类别获取引用参数</param>
    /// <returns>引用</returns>
    public JToken? GetReferenceByCategory(JToken param)
    {
        log.Debug("获取项目的GSD文本引用...");

        // 根据类别获取引用
        JToken? referenceJToken = null;
        log.Debug("调用数据库模块获取项目的GSD文本引用");
        // The parameter's fields, such as the ParentId and Category used by the callers here, are
        // passed through as the request body without checks. A request error and a result that is
        // not a JToken both leave referenceJToken null, so callers cannot tell a failure from a
        // missing reference.
        this.ServerClient.CreateRequest("/Project/GSD/Text/GetReferenceByCategory", param).
            Success((referenceObject) =>
            {
                log.Debug("数据库模块成功获取项目的GSD文本引用");
                referenceJToken = referenceObject as JToken;
            }).
            Error(
            (ex) =>
            {
                log.Error(ex, "数据库模块未能成功获取项目的GSD文本引用");
            }).Request();

        log.Debug("获取完成");
        return referenceJToken;
    }

    #endregion
}
