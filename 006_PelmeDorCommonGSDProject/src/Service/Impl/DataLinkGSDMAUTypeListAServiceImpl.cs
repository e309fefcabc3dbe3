/*
 * Creates a MAU type list under a parent and then the list's items. AddList posts only the
 * ParentId to the add-list endpoint and takes the new list Id from the Success callback. It then
 * passes the MAUTypeItemList array to the item A service, with that Id as the items' ParentId.
 */
namespace PelmeDor.Common.GSD.Project.Service.Impl;

using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;

/// <summary>
/// 数据连接GSD介质连接单元类型列表A后端服务实现
/// </summary>
[AppService(Name = "Project.DataLinkGSDMAUTypeListAService", Type = typeof(IDataLinkGSDMAUTypeListAService))]
public class DataLinkGSDMAUTypeListAServiceImpl : IDataLinkGSDMAUTypeListAService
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
    /// 数据连接GSD介质连接单元类型项A后端服务
    /// </summary>
    [AppResource("Project.DataLinkGSDMAUTypeItemAService")]
    public IDataLinkGSDMAUTypeItemAService ItemService;

    #endregion

    #region 公共方法

    /// <summary>
    /// 添加列表
    /// </summary>
    /// <param name="addListParam">添加列表参数</param>
    /// <param name="listJToken">列表</param>
    public void AddList(JToken addListParam, JToken listJToken)
    {
        log.Debug("添加GSD介质连接单元类型列表...");

        // 解析添加列表参数
        var parentId = addListParam.Value<string>("ParentId");

        // 解析列表
        var itemJArray = listJToken["MAUTypeItemList"] as JArray;

        // 添加列表
        log.Debug("调用数据库模块添加GSD介质连接单元类型列表");
        string? listId = null;
        JToken addListPostJToken = new JObject();
        addListPostJToken["ParentId"] = parentId;
        this.ServerClient.CreateRequest("/Project/GSD/MAUType/AddList", addListPostJToken).
            Success((listIdObject) =>
            {
                log.Debug("数据库模块成功添加GSD介质连接单元类型列表");
                listId = listIdObject as string;
            }).
            Error(
            (ex) =>
            {
                log.Error(ex, "数据库模块未能成功添加GSD介质连接单元类型列表");
            }).Request();
        // The else-if chain adds items only when the list was created, since without a list Id
        // there is no parent to attach them to. An empty or absent item array leaves an empty list
        // record.
        if (string.IsNullOrEmpty(listId))
        {
            log.Error("无法添加的GSD介质连接单元类型列表");
        }

        // 如果元素列表不为空且数目不小于1，则添加元素列表
        else if (itemJArray != null && itemJArray.Count >= 1)
        {
            // 添加元素列表
            JToken addItemListParam = new JObject();
            // listId, not the caller's parentId, becomes the items' ParentId, so the items belong
            // to the new list rather than to the list's owner.
            addItemListParam["ParentId"] = listId;
            this.ItemService.AddItemList(addItemListParam, itemJArray);
        }

        log.Debug("添加完成");
    }

    #endregion
}
