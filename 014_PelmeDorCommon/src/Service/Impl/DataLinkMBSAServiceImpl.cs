/*
 * Removes an MBS record and everything attached to it. DeleteMBSByParentId looks the record up by
 * a parent id through /MBS/GetMBSByParentId. It then uses the returned Id to clear the variable
 * list and the RTU, reference, TCP, protocol and property children. The group is released only
 * when the record is enabled, and the record itself is deleted last through /MBS/DeleteMBS.
 * Failures are logged rather than thrown, so the caller gets no signal.
 */
using System;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service.Impl;

[AppService(Name = "DataLinkMBSAService", Type = typeof(IDataLinkMBSAService))]
public class DataLinkMBSAServiceImpl : IDataLinkMBSAService
{
    private static NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();

    [AppResource] public IEventServerClient ServerClient;

    [AppResource("DataLinkMBSVariableFService")]
    public IDataLinkMBSVariableFService VariableService;

    [AppResource("DataLinkMBSTGVMReleaser")]
    public IDataLinkMBSTGVMReleaser CALVOMEXReleaser;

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

    public void DeleteMBSByParentId(string param)
    {
        log.Debug("删除MBS...");

        log.Debug("调用数据库模块获取需要删除的MBS");
        JToken mbsJToken = null;
        // The null check below reads mbsJToken right after Request() returns, so it depends on the
        // Success callback having run by then; an error or a reply that is not a JToken leaves it
        // null.
        ServerClient.CreateRequest("/MBS/GetMBSByParentId", param).Success(mbsObject =>
        {
            log.Debug("数据库模块成功获取需要删除的MBS");
            mbsJToken = mbsObject as JToken;
        }).Error(ex => { log.Error(ex, "数据库模块未能成功获取需要删除的MBS"); }).Request();

        if (mbsJToken == null)
        {
            log.Error("无法获取需要删除的MBS");
        }
        else
        {
            // The reply is read as one object, and its Id, not the parent id passed in, keys every
            // delete below.
            var mbsId = mbsJToken.Value<string>("Id")!;
            // A missing Enable reads as false, which skips the group release.
            var enable = mbsJToken.Value<bool>("Enable");

            // Children are removed before the record itself; their results are not checked, so the
            // record delete still runs if one of them fails.
            VariableService.DeleteVariableList(mbsId);
            RTUService.DeleteProtocolByParentId(mbsId);
            ReferenceService.DeleteReferenceByParentId(mbsId);
            TCPService.DeleteProtocolByParentId(mbsId);
            ProtocolService.DeleteProtocolByParentId(mbsId);
            PropertyService.DeletePropertyByParentId(mbsId);

            // Groups are created only for enabled records (by AddMBS and EnableMBS), so the
            // release is limited to those.
            if (enable)
            {
                CALVOMEXReleaser.DeleteGroupByDataId(mbsId);
            }

            log.Debug("调用数据库模块删除MBS");
            ServerClient.CreateRequest("/MBS/DeleteMBS", mbsId).Success(_ => { log.Debug("数据库模块成功删除MBS"); })
                .Error(ex => { log.Error(ex, "数据库模块未能成功删除MBS"); }).Request();
        }

        log.Debug("删除完成");
    }
}
