/*
 * Entry point for adding an MBS. AddMBS uses the supplied description, or fetches one from
 * /Hardware/MBS/GetMBS with no body when the description is null. It then forwards the description
 * to the service registered as DataLinkMBSCService, which resolves the port.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service.Impl;

[AppService(Name = "DataLinkMBSDService", Type = typeof(IDataLinkMBSDService))]
public class DataLinkMBSDServiceImpl : IDataLinkMBSDService
{
    private static NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();

    [AppResource] public IEventServerClient ServerClient;

    [AppResource("DataLinkMBSCService")]
    public IDataLinkMBSCService MBSService;

    public void AddMBS(JToken addMBSParam, JToken mbsJToken)
    {
        log.Debug("添加MBS...");

        // A non-null mbsJToken is used as it is, and the request is skipped.
        if (mbsJToken == null)
        {
            log.Debug("调用硬件模块获取MBS");
            ServerClient.CreateRequest("/Hardware/MBS/GetMBS", null).Success(mbsObject =>
            {
                log.Debug("硬件模块成功获取MBS");
                mbsJToken = mbsObject as JToken;
            }).Error(ex => { log.Error(ex, "硬件模块未能成功获取MBS"); }).Request();
        }

        if (mbsJToken == null)
        {
            log.Error("无法获取需要添加的MBS");
        }
        else
        {
            // addMBSParam passes through untouched; it carries the ParentId used further down the
            // chain.
            MBSService.AddMBS(addMBSParam, mbsJToken);
        }

        log.Debug("添加完成");
    }
}
