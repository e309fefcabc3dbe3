/*
 * Deletes a project's GSD read/write data record and the records that depend on it.
 * DeleteDataByParentId looks the record up by its parent Id through the event server. It passes
 * the record's own Id to the input, output and data length reference services so they remove their
 * children, and only then asks the server to delete the record itself. Each server call reports
 * through Success and Error callbacks that write into local variables.
 */
namespace PelmeDor.Common.GSD.Project.Service.Impl;

using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;

/// <summary>
/// 数据连接GSD读写后端服务实现
/// </summary>
[AppService(Name = "Project.DataLinkGSDIODataBService", Type = typeof(IDataLinkGSDIODataBService))]
public class DataLinkGSDIODataBServiceImpl : IDataLinkGSDIODataBService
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
    /// 数据连接GSD输入后端服务
    /// </summary>
    [AppResource("Project.DataLinkGSDInputBService")]
    public IDataLinkGSDInputBService InputService;

    /// <summary>
    /// 数据连接GSD输出后端服务
    /// </summary>
    [AppResource("Project.DataLinkGSDOutputBService")]
    public IDataLinkGSDOutputBService OutputService;

    /// <summary>
    /// 数据连接GSD数据长度引用后端服务
    /// </summary>
    [AppResource("Project.DataLinkGSDDataLengthReferenceBService")]
    public IDataLinkGSDDataLengthReferenceBService DataLengthReferenceService;

    #endregion

    #region 公共方法

    /// <summary>
    /// 根据父Id删除数据
    /// </summary>
    /// <param name="param">父数据Id</param>
    public void DeleteDataByParentId(string param)
    {
        log.Debug("删除项目的GSD读写数据...");

        // 根据父Id获取数据
        log.Debug("调用数据库模块获取需要删除项目的GSD读写数据");
        // Only the Success callback assigns this. If the lookup fails, or returns something that
        // is not a JToken, it stays null, and the check below ends the method before any delete is
        // sent.
        JToken? dataJToken = null;
        this.ServerClient.CreateRequest("/Project/GSD/IO/GetDataByParentId", param).
            Success((dataObject) =>
            {
                log.Debug("数据库模块成功获取需要删除项目的GSD读写数据");
                dataJToken = dataObject as JToken;
            }).
            Error(
            (ex) =>
            {
                log.Error(ex, "数据库模块未能成功获取需要删除项目的GSD读写数据");
            }).Request();
        if (dataJToken is null)
        {
            return;
        }

        // 获取数据Id
        var dataId = dataJToken.Value<string>("Id");

        // 删除输入
        this.InputService.DeleteInputByParentId(dataId);

        // 删除输出
        this.OutputService.DeleteOutputByParentId(dataId);

        // 删除数据长度引用
        this.DataLengthReferenceService.DeleteReferenceByDataId(dataId);

        // 删除数据
        log.Debug("调用数据库模块删除项目的GSD读写数据");
        // The record itself is removed after the three child services have run on the same dataId.
        // A failed delete is only logged through the Error callback, and the method returns
        // normally either way.
        this.ServerClient.CreateRequest("/Project/GSD/IO/DeleteData", dataId).
            Success((_) =>
            {
                log.Debug("数据库模块成功删除项目的GSD读写数据");
            }).
            Error(
            (ex) =>
            {
                log.Error(ex, "数据库模块未能成功删除项目的GSD读写数据");
            }).Request();

        log.Debug("删除完成");
    }

    #endregion
}
