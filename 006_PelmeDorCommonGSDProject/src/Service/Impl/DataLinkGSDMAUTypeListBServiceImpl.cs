/*
 * Deletes the MAU type list under a parent Id together with its items. DeleteListByParentId
 * fetches the list record from the event server and reads its Id. It has the item B service remove
 * the items under that Id, and then deletes the list record itself.
 */
namespace PelmeDor.Common.GSD.Project.Service.Impl;

using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;

/// <summary>
/// 数据连接GSD介质连接单元类型列表B后端服务实现
/// </summary>
[AppService(Name = "Project.DataLinkGSDMAUTypeListBService", Type = typeof(IDataLinkGSDMAUTypeListBService))]
public class DataLinkGSDMAUTypeListBServiceImpl : IDataLinkGSDMAUTypeListBService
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
    /// 数据连接GSD介质连接单元类型项B后端服务
    /// </summary>
    [AppResource("Project.DataLinkGSDMAUTypeItemBService")]
    public IDataLinkGSDMAUTypeItemBService ItemService;

    #endregion

    #region 公共方法

    /// <summary>
    /// 根据父Id删除列表
    /// </summary>
    /// <param name="param">父数据Id</param>
    public void DeleteListByParentId(string param)
    {
        log.Debug("删除GSD介质连接单元类型列表...");

        // 根据父Id获取列表
        log.Debug("调用数据库模块获取需要删除的GSD介质连接单元类型列表");
        // Only the Success callback sets this. When the lookup fails or returns no JToken, the
        // method stops at the check below and neither the items nor the list are deleted.
        JToken? listJToken = null;
        this.ServerClient.CreateRequest("/Project/GSD/MAUType/GetListByParentId", param).
            Success((listObject) =>
            {
                log.Debug("数据库模块成功获取需要删除的GSD介质连接单元类型列表");
                listJToken = listObject as JToken;
            }).
            Error(
            (ex) =>
            {
                log.Error(ex, "数据库模块未能成功获取需要删除的GSD介质连接单元类型列表");
            }).Request();
        if (listJToken is null)
        {
            return;
        }

        // 获取列表Id
        var listId = listJToken.Value<string>("Id");

        // 删除项列表
        this.ItemService.DeleteItemList(listId);

        // 删除列表
        log.Debug("调用数据库模块删除GSD介质连接单元类型列表");
        // Items are removed first and the list second, the reverse of AddList, which creates the
        // list before its items. A failed list delete is only logged, so the items may already be
        // gone when this call fails.
        this.ServerClient.CreateRequest("/Project/GSD/MAUType/DeleteList", listId).
            Success((_) =>
            {
                log.Debug("数据库模块成功删除GSD介质连接单元类型列表");
            }).
            Error(
            (ex) =>
            {
                log.Error(ex, "数据库模块未能成功删除GSD介质连接单元类型列表");
            }).Request();

        log.Debug("删除完成");
    }

    #endregion
}
