/*
 * Forwards an update body with ParentId and Port to /MBS/TCP/UpdateProtocolByParentId for
 * PresentationMBSServiceImpl.UpdateMBS. Success and failure are only logged, and nothing is
 * returned.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service.Impl;

[AppService(Name = "TransportMBSTCPProtocolService", Type = typeof(ITransportMBSTCPProtocolService))]
public class TransportMBSTCPProtocolServiceImpl : ITransportMBSTCPProtocolService
{
    private static NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();

    [AppResource] public IEventServerClient ServerClient;

    public void UpdateProtocolByParentId(JToken param)
    {
        log.Debug("修改MBSTCP协议...");
        log.Debug("调用数据库模块修改MBSTCP协议");
        ServerClient.CreateRequest("/MBS/TCP/UpdateProtocolByParentId", param).Success(_ =>
        {
            log.Debug("数据库模块成功修改MBSTCP协议");
        }).Error(ex => { log.Error(ex, "数据库模块未能成功修改MBSTCP协议"); }).Request();
        log.Debug("修改完成");
    }
}
