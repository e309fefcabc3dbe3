/*
 * Thin wrappers over two /MBS/TCP endpoints. AddProtocol forwards a body with ParentId and Port,
 * and DeleteProtocolByParentId removes entries by an MBS id. Both log success or failure and
 * return nothing, so callers such as the add and delete flows cannot tell whether the call worked.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service.Impl;

[AppService(Name = "DataLinkMBSTCPProtocolService", Type = typeof(IDataLinkMBSTCPProtocolService))]
public class DataLinkMBSTCPProtocolServiceImpl : IDataLinkMBSTCPProtocolService
{
    private static NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();

    [AppResource] public IEventServerClient ServerClient;

    public void AddProtocol(JToken param)
    {
        log.Debug("添加MBSTCP协议...");
        log.Debug("调用数据库模块添加MBSTCP协议");
        ServerClient.CreateRequest("/MBS/TCP/AddProtocol", param).Success(_ =>
        {
            log.Debug("数据库模块成功添加MBSTCP协议");
        }).Error(ex => { log.Error(ex, "数据库模块未能成功添加MBSTCP协议"); }).Request();
        log.Debug("添加完成");
    }

    /// <summary>
    /// The parameter is the MBS record's own id, which the TCP entries hold as their ParentId.
    /// </summary>
    public void DeleteProtocolByParentId(string param)
    {
        log.Debug("删除MBSTCP协议...");
        log.Debug("调用数据库模块删除MBSTCP协议");
        ServerClient.CreateRequest("/MBS/TCP/DeleteProtocolByParentId", param).Success(_ =>
        {
            log.Debug("数据库模块成功删除MBSTCP协议");
        }).Error(ex => { log.Error(ex, "数据库模块未能成功删除MBSTCP协议"); }).Request();
        log.Debug("删除完成");
    }
}
