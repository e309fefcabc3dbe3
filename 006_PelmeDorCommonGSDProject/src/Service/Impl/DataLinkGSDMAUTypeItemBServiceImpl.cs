/*
 * Removes all MAU type items under one parent Id with a single event-server request, passing the
 * Id string unchanged as the request body.
 */
namespace PelmeDor.Common.GSD.Project.Service.Impl;

using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;

/// <summary>
/// 数据连接GSD介质连接单元类型项B后端服务实现
/// </summary>
[AppService(Name = "Project.DataLinkGSDMAUTypeItemBService", Type = typeof(IDataLinkGSDMAUTypeItemBService))]
public class DataLinkGSDMAUTypeItemBServiceImpl : IDataLinkGSDMAUTypeItemBService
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
    /// 删除项列表
    /// </summary>
    /// <param name="param">父数据Id</param>
    public void DeleteItemList(string param)
    {
        log.Debug("删除项目的GSD介质连接单元类型项列表");

        // 删除项列表
        log.Debug("调用数据库模块删除项目的GSD介质连接单元类型项列表");
        // Deletion is left to the server in one call rather than item by item. A failure is only
        // logged by the Error callback and the method returns normally, so a caller such as the
        // list delete goes on to remove the list itself.
        this.ServerClient.CreateRequest("/Project/GSD/MAUType/DeleteItemList", param).
            Success((_) =>
            {
                log.Debug("数据库模块成功删除项目的GSD介质连接单元类型项列表");
            }).
            Error(
            (ex) =>
            {
                log.Error(ex, "数据库模块未能成功删除项目的GSD介质连接单元类型项列表");
            }).Request();

        log.Debug("删除完成");
    }

    #endregion
}
