/*
 * Deletes the GSD output found under a parent Id and the records created with it.
 * DeleteOutputByParentId fetches the output record and reads its Id. It removes the output's data
 * items through the data item B service and its length references through the length reference B
 * service, and then deletes the output record.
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
[AppService(Name = "Project.DataLinkGSDOutputBService", Type = typeof(IDataLinkGSDOutputBService))]
public class DataLinkGSDOutputBServiceImpl : IDataLinkGSDOutputBService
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
    /// 数据连接GSD数据项B后端服务
    /// </summary>
    [AppResource("Project.DataLinkGSDDataItemBService")]
    public IDataLinkGSDDataItemBService DataItemService;

    /// <summary>
    /// 数据连接GSD数据长度引用B后端服务
    /// </summary>
    [AppResource("Project.DataLinkGSDDataLengthReferenceBService")]
    public IDataLinkGSDDataLengthReferenceBService DataLengthReferenceService;

    #endregion

    #region 公共方法

    /// <summary>
    /// 根据父Id删除输出
    /// </summary>
    /// <param name="param">父数据Id</param>
    public void DeleteOutputByParentId(string param)
    {
        log.Debug("删除项目的GSD输出...");

        // 根据父Id获取输出
        log.Debug("调用数据库模块获取需要删除的项目的GSD输出");
        // Only the Success callback fills this. A failed lookup or a non-JToken result ends the
        // method with nothing deleted.
        JToken? outputJToken = null;
        this.ServerClient.CreateRequest("/Project/GSD/GetOutputByParentId", param).
            Success((outputObject) =>
            {
                log.Debug("数据库模块成功获取需要删除的项目的GSD输出");
                outputJToken = outputObject as JToken;
            }).
            Error(
            (ex) =>
            {
                log.Error(ex, "数据库模块未能成功获取需要删除的项目的GSD输出");
            }).Request();
        if (outputJToken is null)
        {
            return;
        }

        // 获取输出Id
        var outputId = outputJToken.Value<string>("Id");

        // 删除数据项列表
        this.DataItemService.DeleteItemList(outputId);

        // 删除数据长度引用
        this.DataLengthReferenceService.DeleteReferenceByDataId(outputId);

        // 删除输出
        log.Debug("调用数据库模块删除项目的GSD输出");
        // The output is removed last, after its items and its length references keyed by the same
        // outputId. Failures here are only logged and the method returns normally.
        this.ServerClient.CreateRequest("/Project/GSD/DeleteOutput", outputId).
            Success((_) =>
            {
                log.Debug("数据库模块成功删除项目的GSD输出");
            }).
            Error(
            (ex) =>
            {
                log.Error(ex, "数据库模块未能成功删除项目的GSD输出");
            }).Request();

        log.Debug("删除完成");
    }

    #endregion
}
