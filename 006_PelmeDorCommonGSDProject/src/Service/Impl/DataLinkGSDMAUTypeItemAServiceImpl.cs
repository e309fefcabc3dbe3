/*
 * Adds MAU type items for a project's GSD data through the event server. AddItemList numbers the
 * items of an array by position and hands each one to AddItem, together with the caller's
 * parameter carrying ParentId. AddItem builds a fresh JObject of ParentId, GSDValue and
 * OrderNumber, posts it to the add-item endpoint and returns the new Id taken from the Success
 * callback.
 */
namespace PelmeDor.Common.GSD.Project.Service.Impl;

using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;

/// <summary>
/// 数据连接GSD介质连接单元类型项A后端服务实现
/// </summary>
[AppService(Name = "Project.DataLinkGSDMAUTypeItemAService", Type = typeof(IDataLinkGSDMAUTypeItemAService))]
public class DataLinkGSDMAUTypeItemAServiceImpl : IDataLinkGSDMAUTypeItemAService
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
    /// 添加列表
    /// </summary>
    /// <param name="addItemListParam">添加项目列表参数</param>
    /// <param name="itemJArray">元素列表</param>
    public void AddItemList(JToken addItemListParam, JArray itemJArray)
    {
        log.Debug("添加项目的GSD介质连接单元类型项列表...");

        // 如果元素组不为空且元素数目不小于1，则遍历添加项
        if (itemJArray != null && itemJArray.Count >= 1)
        {
            // OrderNumber is written into each item token in place, so the caller's array is
            // modified. For three items the values are 0, 1 and 2 in array order, and any
            // OrderNumber already present is overwritten.
            var orderNumber = 0;
            foreach (JToken itemJToken in itemJArray)
            {
                itemJToken["OrderNumber"] = orderNumber;
                orderNumber++;

                // 添加项
                this.AddItem(addItemListParam, itemJToken);
            }
        }

        log.Debug("添加完成");
    }

    /// <summary>
    /// 添加项
    /// </summary>
    /// <param name="addItemParam">添加项参数</param>
    /// <param name="itemJToken">项</param>
    /// <returns>项Id</returns>
    public string? AddItem(JToken addItemParam, JToken itemJToken)
    {
        log.Debug("添加项目的GSD介质连接单元类型项...");
        string? itemId = null;

        // 解析添加项参数
        var parentId = addItemParam.Value<string>("ParentId");

        // 解析项
        var gsdValue = itemJToken.Value<string>("GSDValue");
        var orderNumber = itemJToken.Value<int>("OrderNumber");

        // 添加项
        log.Debug("调用数据库模块添加项目的GSD介质连接单元类型项");
        // Only these three fields are posted; any other properties on the item token are not sent
        // to the server.
        JToken itemPostJToken = new JObject();
        itemPostJToken["ParentId"] = parentId;
        itemPostJToken["GSDValue"] = gsdValue;
        itemPostJToken["OrderNumber"] = orderNumber;
        this.ServerClient.CreateRequest("/Project/GSD/MAUType/AddItem", itemPostJToken).
            Success((itemIdObject) =>
            {
                log.Debug("数据库模块成功添加项目的GSD介质连接单元类型项");
                itemId = itemIdObject as string;
            }).
            Error(
            (ex) =>
            {
                log.Error(ex, "数据库模块未能成功添加项目的GSD介质连接单元类型项");
            }).Request();
        // itemId stays null when the Error callback runs or the result is not a string. That case
        // is logged and null is returned. AddItemList ignores the return value, so it carries on
        // with the next item.
        if (string.IsNullOrEmpty(itemId))
        {
            log.Error("无法添加项目的GSD介质连接单元类型项");
        }

        log.Debug("添加完成");

        return itemId;
    }

    #endregion
}
