/*
 * Looks up a serial port record through /View/MBS/COM/GetPortByPath. It returns that record, or
 * null when the request fails or the reply is not a JToken. The caller passes a body with ParentId
 * and Path and must handle null.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service.Impl;

[AppService(Name = "DataLinkMBSCOMPortHelper", Type = typeof(IDataLinkMBSCOMPortHelper))]
public class DataLinkMBSCOMPortHelperImpl : IDataLinkMBSCOMPortHelper
{
    private static NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();

    [AppResource] public IEventServerClient ServerClient;

    public JToken GetPortByPath(JToken param)
    {
        log.Debug("获取串行端口...");

        JToken portJToken = null;

        log.Debug("调用数据库模块获取串行端口");
        ServerClient.CreateRequest("/View/MBS/COM/GetPortByPath", param).Success(portObject =>
        {
            log.Debug("数据库模块成功获取串行端口");
            portJToken = portObject as JToken;
        }).Error(ex => { log.Error(ex, "数据库模块未能成功获取串行端口"); }).Request();

        log.Debug("获取完成");

        return portJToken;
    }
}
