/*
 * Creates a GSD output record and, when it has data items, those items and a length reference.
 * AddOutput posts the ParentId to the event server to get a new output Id and passes the
 * DataItemList array to the data item A service under that Id. It then asks the transport length
 * reference service for the length it reports for the output. Finally it records that length as an
 * Output reference on the parent through the data link length reference A service. The order
 * matters, because the length is read only after the items are stored.
 */
namespace PelmeDor.Common.GSD.Project.Service.Impl;

using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;

/// <summary>
/// 数据连接GSD输出后端服务实现
/// </summary>
[AppService(Name = "Project.DataLinkGSDOutputAService", Type = typeof(IDataLinkGSDOutputAService))]
public class DataLinkGSDOutputAServiceImpl : IDataLinkGSDOutputAService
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
    /// 数据连接GSD数据项A后端服务
    /// </summary>
    [AppResource("Project.DataLinkGSDDataItemAService")]
    public IDataLinkGSDDataItemAService DataItemService;

    /// <summary>
    /// 传输GSD数据长度引用B后端服务
    /// </summary>
    [AppResource("Project.TransportGSDDataLengthReferenceBService")]
    public ITransportGSDDataLengthReferenceBService TransportDataLengthReferenceService;

    /// <summary>
    /// 数据连接GSD数据长度引用A后端服务
    /// </summary>
    [AppResource("Project.DataLinkGSDDataLengthReferenceAService")]
    public IDataLinkGSDDataLengthReferenceAService DataLinkDataLengthReferenceService;

    #endregion

    #region 公共方法

    /// <summary>
    /// 添加输出
    /// </summary>
    /// <param name="addOutputParam">添加输出参数</param>
    /// <param name="outputJToken">添加输出令牌</param>
    /// <returns>输出Id</returns>
    public string? AddOutput(JToken addOutputParam, JToken outputJToken)
    {
        log.Debug("添加项目的GSD输出...");
        string? outputId = null;

        // 解析添加输出参数
        var parentId = addOutputParam.Value<string>("ParentId");
        // FileId is not sent with the output record itself; it is only forwarded to the data items
        // below.
        var fileId = addOutputParam.Value<string>("FileId");

        // 解析输出Json令牌
        var dataItemArray = outputJToken["DataItemList"] as JArray;

        // 添加输出
        log.Debug("调用数据库模块添加项目的GSD输出");
        JToken outputPostJToken = new JObject();
        outputPostJToken["ParentId"] = parentId;
        this.ServerClient.CreateRequest("/Project/GSD/AddOutput", outputPostJToken).
            Success((outputIdObject) =>
            {
                log.Debug("数据库模块成功添加项目的GSD输出");
                outputId = outputIdObject as string;
            }).
            Error(
            (ex) =>
            {
                log.Error(ex, "数据库模块未能成功添加项目的GSD输出");
            }).Request();
        // No output Id means the Error callback ran or the result was not a string; nothing
        // further is added and null is returned. An output with an empty or missing DataItemList
        // is still created, but it gets no items and no length reference.
        if (string.IsNullOrEmpty(outputId))
        {
            log.Error("无法添加项目的GSD输出");
        }

        // 如果数据项数组不为空且数据项数目不小于1，则添加数据项列表
        else if (dataItemArray is not null && dataItemArray.Count >= 1)
        {
            // 添加数据项列表
            var addDataItemListParam = new JObject();
            addDataItemListParam["ParentId"] = outputId;
            addDataItemListParam["FileId"] = fileId;
            this.DataItemService.AddItemList(addDataItemListParam, dataItemArray);

            // 获取数据长度
            var length = 0;
            JToken getLengthParam = new JObject();
            getLengthParam["ParentId"] = outputId;
            // This is called after AddItemList, so the items under outputId are already stored
            // when the length is looked up.
            length = this.TransportDataLengthReferenceService.GetLengthByCategory(getLengthParam);

            // 添加父数据引用
            JToken addReferenceParam = new JObject();
            // The reference links the caller's parent to this output. ParentId is the outer
            // parent, DataId is the new output Id, and OrderNumber is 0 here.
            addReferenceParam["ParentId"] = parentId;
            addReferenceParam["DataId"] = outputId;
            addReferenceParam["Category"] = "Output";
            addReferenceParam["Length"] = length;
            addReferenceParam["OrderNumber"] = 0;
            this.DataLinkDataLengthReferenceService.AddReference(addReferenceParam);
        }

        log.Debug("添加完成");

        return outputId;
    }

    #endregion
}
