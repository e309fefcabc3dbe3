/*
 * Applies edited settings of an existing MBS to its child records. UpdateMBS reads the MBS id and
 * field values from one flat body. It then issues four updates keyed by that id as ParentId:
 * protocol, TCP, RTU and reference. The MBS record itself, its Enable flag and its byte-order
 * properties are not touched here; enabling goes through TransportMBSServiceImpl.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service.Impl;

[AppService(Name = "PresentationMBSService", Type = typeof(IPresentationMBSService))]
public class PresentationMBSServiceImpl : IPresentationMBSService
{
    private static NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();

    [AppResource("TransportMBSProtocolService")]
    public ITransportMBSProtocolService ProtocolService;

    [AppResource("TransportMBSTCPProtocolService")]
    public ITransportMBSTCPProtocolService TCPService;

    [AppResource("TransportMBSRTUReferenceService")]
    public ITransportMBSRTUReferenceService ReferenceService;

    [AppResource("TransportMBSRTUProtocolService")]
    public ITransportMBSRTUProtocolService RTUService;

    public void UpdateMBS(JToken param)
    {
        log.Debug("修改MBS...");

        // The id comes from MBSId, not Id; a body without it sends a null ParentId to every
        // update.
        var mbsId = param.Value<string>("MBSId");
        // Fields missing from the body are sent as null, with none of the defaults that AddMBS
        // applies.
        var position = param.Value<string>("Position");
        var delayTime = param.Value<string>("DelayTime");
        var timeout = param.Value<string>("Timeout");
        var protocol = param.Value<string>("Protocol");
        var port = param.Value<string>("Port");
        var dataId = param.Value<string>("DataId");
        var baudRate = param.Value<string>("BaudRate");
        var dataBit = param.Value<string>("DataBit");
        var checkBit = param.Value<string>("CheckBit");
        var stopBit = param.Value<string>("StopBit");

        log.Debug("修改MBS协议");
        JToken updateProtocolJToken = new JObject();
        updateProtocolJToken["ParentId"] = mbsId;
        updateProtocolJToken["Position"] = position;
        updateProtocolJToken["DelayTime"] = delayTime;
        updateProtocolJToken["Timeout"] = timeout;
        updateProtocolJToken["Protocol"] = protocol;
        // The four updates run in sequence with no result check, so a failed one does not stop the
        // rest.
        ProtocolService.UpdateProtocolByParentId(updateProtocolJToken);

        log.Debug("修改MBSTCP协议");
        JToken updateTCPProtocolJToken = new JObject();
        updateTCPProtocolJToken["ParentId"] = mbsId;
        updateTCPProtocolJToken["Port"] = port;
        TCPService.UpdateProtocolByParentId(updateTCPProtocolJToken);

        log.Debug("修改MBSRTU协议");
        JToken updateRTUProtocolJToken = new JObject();
        updateRTUProtocolJToken["ParentId"] = mbsId;
        updateRTUProtocolJToken["BaudRate"] = baudRate;
        updateRTUProtocolJToken["DataBit"] = dataBit;
        updateRTUProtocolJToken["CheckBit"] = checkBit;
        updateRTUProtocolJToken["StopBit"] = stopBit;
        RTUService.UpdateProtocolByParentId(updateRTUProtocolJToken);

        log.Debug("修改MBSRTU引用");
        JToken updateReferenceJToken = new JObject();
        updateReferenceJToken["ParentId"] = mbsId;
        updateReferenceJToken["DataId"] = dataId;
        ReferenceService.UpdateReferenceByParentId(updateReferenceJToken);

        log.Debug("修改完成");
    }
}
