/*
 * Adds an MBS bound to a serial port. AddMBS resolves the port from the ParentId and Path, writes
 * the port's Id into DataId on a copy of the description, and hands that copy to
 * DataLinkMBSBServiceImpl.AddMBS. If no port is found, nothing is added.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service.Impl;

[AppService(Name = "DataLinkMBSCService", Type = typeof(IDataLinkMBSCService))]
public class DataLinkMBSCServiceImpl : IDataLinkMBSCService
{
    private static NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();

    [AppResource] public IEventServerClient ServerClient;

    [AppResource("DataLinkMBSCOMPortHelper")]
    public IDataLinkMBSCOMPortHelper COMPortHelper;

    [AppResource("DataLinkMBSBService")]
    public IDataLinkMBSBService MBSService;

    public void AddMBS(JToken addMBSParam, JToken mbsJToken)
    {
        log.Debug("添加MBS...");

        // Working on a copy keeps the caller's token unchanged when DataId is overwritten.
        var comMbsJToken = mbsJToken.DeepClone();
        var parentId = addMBSParam.Value<string>("ParentId");
        var path = mbsJToken.Value<string>("Path");

        log.Debug("获取串行端口");
        JToken portParam = new JObject();
        portParam["ParentId"] = parentId;
        portParam["Path"] = path;
        var portJToken = COMPortHelper.GetPortByPath(portParam);
        if (portJToken == null)
        {
            log.Error("无法获取串行端口");
        }
        else
        {
            var dataId = portJToken.Value<string>("Id");
            // Any DataId already in the input is replaced: an input DataId "a" with port Id "p7"
            // reaches AddMBS as "p7".
            comMbsJToken["DataId"] = dataId;

            MBSService.AddMBS(addMBSParam, comMbsJToken);
        }

        log.Debug("添加完成");
    }
}
