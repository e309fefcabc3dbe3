/*
 * Creates an MBS record from a JSON description and spreads its fields over child records. AddMBS
 * first posts a minimal record (ParentId, Enable, and a fixed "MBS" name and description) to
 * /MBS/AddMBS and takes the new id from the reply. That id becomes the ParentId of the protocol,
 * property, TCP, RTU and reference entries, which are created in that order. For an enabled record
 * it also creates a group keyed by the same id and, when variables are supplied, adds them under
 * that group. DataLinkMBSCServiceImpl calls this after it fills in DataId.
 */
using System;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service.Impl;

[AppService(Name = "DataLinkMBSBService", Type = typeof(IDataLinkMBSBService))]
public class DataLinkMBSBServiceImpl : IDataLinkMBSBService
{
    private static NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();

    [AppResource] public IEventServerClient ServerClient;


    [AppResource("DataLinkMBSTGVMHelper")]
    public IDataLinkMBSTGVMHelper CALVOMEXHelper;

    [AppResource("DataLinkMBSProtocolService")]
    public IDataLinkMBSProtocolService ProtocolService;

    [AppResource("DataLinkMBSPropertyService")]
    public IDataLinkMBSPropertyService PropertyService;

    [AppResource("DataLinkMBSTCPProtocolService")]
    public IDataLinkMBSTCPProtocolService TCPService;

    [AppResource("DataLinkMBSRTUReferenceService")]
    public IDataLinkMBSRTUReferenceService ReferenceService;

    [AppResource("DataLinkMBSRTUProtocolService")]
    public IDataLinkMBSRTUProtocolService RTUService;

    [AppResource("DataLinkMBSVariableEService")]
    public IDataLinkMBSVariableEService VariableService;

    /// <summary>
    /// addMBSParam supplies only ParentId; every other field comes from mbsJToken.
    /// </summary>
    public void AddMBS(JToken addMBSParam, JToken mbsJToken)
    {
        log.Debug("添加MBS...");

        var parentId = addMBSParam.Value<string>("ParentId");
        var enable = mbsJToken.Value<bool>("Enable");
        var position = mbsJToken.Value<string>("Position");
        var delayTime = mbsJToken.Value<string>("DelayTime");
        var timeout = mbsJToken.Value<string>("Timeout");
        var protocol = mbsJToken.Value<string>("Protocol");
        // The ?? defaults apply only when the key is missing or JSON null: a body without
        // Byte32Order sends "1", and one with "Byte32Order": "2" sends "2". The other fields have
        // no default and go through as null when absent.
        var byte16Order = mbsJToken.Value<string>("Byte16Order") ?? "1";
        var byte32Order = mbsJToken.Value<string>("Byte32Order") ?? "1";
        var byte64Order = mbsJToken.Value<string>("Byte64Order") ?? "1";
        var stringOrder = mbsJToken.Value<string>("StringOrder") ?? "1";
        var stringEncode = mbsJToken.Value<string>("StringEncode") ?? "0";
        var port = mbsJToken.Value<string>("Port");
        var dataId = mbsJToken.Value<string>("DataId");
        var baudRate = mbsJToken.Value<string>("BaudRate");
        var dataBit = mbsJToken.Value<string>("DataBit");
        var checkBit = mbsJToken.Value<string>("CheckBit");
        var stopBit = mbsJToken.Value<string>("StopBit");
        // Anything other than a JSON array under VariableList, including a missing key, becomes
        // null and skips the variable step.
        var variableList = mbsJToken["VariableList"] as JArray;

        log.Debug("调用数据库模块添加MBS");
        string mbsId = null;
        JToken addMBSJToken = new JObject();
        addMBSJToken["ParentId"] = parentId;
        addMBSJToken["Enable"] = enable;
        addMBSJToken["GlobalName"] = "MBS";
        addMBSJToken["GlobalDescription"] = "MBS";
        // Only a string reply counts as the new id. A reply of another type, an error, or a
        // callback that has not run when Request() returns leaves mbsId null, and then no child is
        // created.
        ServerClient.CreateRequest("/MBS/AddMBS", addMBSJToken).Success(mbsIdObject =>
        {
            log.Debug("数据库模块成功添加MBS");
            mbsId = mbsIdObject as string;
        }).Error(ex => { log.Error(ex, "数据库模块未能成功添加MBS"); }).Request();

        if (mbsId == null)
        {
            log.Error("无法添加MBS");
        }
        else
        {
            log.Debug("添加MBS协议");
            JToken addProtocolJToken = new JObject();
            addProtocolJToken["ParentId"] = mbsId;
            addProtocolJToken["Position"] = position;
            addProtocolJToken["DelayTime"] = delayTime;
            addProtocolJToken["Timeout"] = timeout;
            addProtocolJToken["Protocol"] = protocol;
            // The child calls are not checked, so a failure in one does not stop the ones after
            // it.
            ProtocolService.AddProtocol(addProtocolJToken);

            log.Debug("添加MBS属性");
            JToken addPropertyJToken = new JObject();
            addPropertyJToken["ParentId"] = mbsId;
            addPropertyJToken["Byte16Order"] = byte16Order;
            addPropertyJToken["Byte32Order"] = byte32Order;
            addPropertyJToken["Byte64Order"] = byte64Order;
            addPropertyJToken["StringOrder"] = stringOrder;
            addPropertyJToken["StringEncode"] = stringEncode;
            PropertyService.AddProperty(addPropertyJToken);

            log.Debug("添加MBSTCP协议");
            JToken addTCPProtocolJToken = new JObject();
            addTCPProtocolJToken["ParentId"] = mbsId;
            addTCPProtocolJToken["Port"] = port;
            TCPService.AddProtocol(addTCPProtocolJToken);

            log.Debug("添加MBSRTU协议");
            JToken addRTUProtocolJToken = new JObject();
            addRTUProtocolJToken["ParentId"] = mbsId;
            addRTUProtocolJToken["BaudRate"] = baudRate;
            addRTUProtocolJToken["DataBit"] = dataBit;
            addRTUProtocolJToken["CheckBit"] = checkBit;
            addRTUProtocolJToken["StopBit"] = stopBit;
            RTUService.AddProtocol(addRTUProtocolJToken);

            log.Debug("添加MBSRTU引用");
            JToken addReferenceJToken = new JObject();
            addReferenceJToken["ParentId"] = mbsId;
            addReferenceJToken["DataId"] = dataId;
            ReferenceService.AddReference(addReferenceJToken);

            // Groups and variables are created only for enabled records; a disabled record gets
            // its group later, when EnableMBS runs.
            if (enable)
            {
                // The group is created first, with mbsId as its DataId; the variable list below
                // points at it through GGroupId set to the same mbsId.
                CALVOMEXHelper.AddGroup(mbsId);

                // An empty array (Count 0) is skipped, the same as a missing one.
                if (variableList != null && variableList.Count >= 1)
                {
                    log.Debug("添加MBS变量列表");
                    JToken variableListGroup = new JObject();
                    variableListGroup["ParentId"] = mbsId;
                    variableListGroup["GGroupId"] = mbsId;
                    variableListGroup["GGroupName"] = "MBS";
                    VariableService.AddVariableList(variableListGroup, variableList);
                }
            }
        }

        log.Debug("添加完成");
    }
}
