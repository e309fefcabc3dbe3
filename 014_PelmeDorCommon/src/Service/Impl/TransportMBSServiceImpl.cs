/*
 * Switches an MBS record between enabled and disabled. Both methods read the record by id from
 * /MBS/GetMBS and stop with a warning when it is already in the requested state. Otherwise they
 * post MBSId and the new Enable value to /MBS/UpdateEnable. Enabling then creates the record's
 * group; disabling removes its variable list and group, but only after the update reports success.
 * This mirrors AddMBS and DeleteMBSByParentId, which create or release a group only for enabled
 * records.
 */
using System;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service.Impl;

[AppService(Name = "TransportMBSService", Type = typeof(ITransportMBSService))]
public class TransportMBSServiceImpl : ITransportMBSService
{
    private static NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();

    [AppResource] public IEventServerClient ServerClient;

    [AppResource("DataLinkMBSTGVMHelper")]
    public IDataLinkMBSTGVMHelper CALVOMEXHelper;

    [AppResource("DataLinkMBSTGVMReleaser")]
    public IDataLinkMBSTGVMReleaser CALVOMEXReleaser;


    [AppResource("DataLinkMBSVariableFService")]
    public IDataLinkMBSVariableFService VariableService;

    /// <summary>
    /// param is the MBS record id; it is sent as the GetMBS body, as the MBSId of the update and as
    /// the group's DataId.
    /// </summary>
    public void EnableMBS(string param)
    {
        log.Debug("启用MBS...");

        log.Debug("调用数据库模块获取需要启用的MBS");
        JToken mbsJToken = null;
        ServerClient.CreateRequest("/MBS/GetMBS", param).Success(mbsObject =>
        {
            log.Debug("数据库模块成功获取需要启用的MBS");
            mbsJToken = mbsObject as JToken;
        }).Error(ex => { log.Error(ex, "数据库模块未能成功获取需要启用的MBS"); }).Request();

        if (mbsJToken == null)
        {
            log.Error("无法获取需要启用的MBS配置");
        }
        else
        {
            var enable = mbsJToken.Value<bool>("Enable");
            // Returning here avoids a second AddGroup for the same record.
            if (enable)
            {
                log.Warn("MBS已启用");
            }
            else
            {
                log.Debug("调用数据库模块启用MBS");
                JToken updateEnableJToken = new JObject();
                updateEnableJToken["MBSId"] = param;
                updateEnableJToken["Enable"] = true;
                ServerClient.CreateRequest("/MBS/UpdateEnable", updateEnableJToken).Success(_ =>
                {
                    log.Debug("数据库模块成功启用MBS");
                }).Error(ex => { log.Error(ex, "数据库模块未能成功启用MBS"); }).Request();


                // Runs once the update call returns; the outcome of that call is not checked here.
                CALVOMEXHelper.AddGroup(param);
            }
        }

        log.Debug("启用完成");
    }

    public void DisableMBS(string param)
    {
        log.Debug("禁用MBS...");
        log.Debug("调用数据模块获取需要禁用的MBS");
        JToken mbsJToken = null;
        ServerClient.CreateRequest("/MBS/GetMBS", param).Success(mbsObject =>
        {
            log.Debug("数据库模块成功获取需要禁用的MBS");
            mbsJToken = mbsObject as JToken;
        }).Error(ex => { log.Error(ex, "数据库模块未能成功获取需要禁用的MBS"); }).Request();

        if (mbsJToken == null)
        {
            log.Error("无法获取需要禁用的MBS");
        }
        else
        {
            var enable = mbsJToken.Value<bool>("Enable");
            if (!enable)
            {
                log.Warn("MBS已禁用");
            }
            else
            {
                log.Debug("调用数据库模块禁用MBS");
                JToken updateEnableJToken = new JObject();
                updateEnableJToken["MBSId"] = param;
                updateEnableJToken["Enable"] = false;
                // Set only inside the Success callback, so the cleanup below runs only if that
                // callback has run by the time Request() returns.
                var disabled = false;
                ServerClient.CreateRequest("/MBS/UpdateEnable", updateEnableJToken).Success(_ =>
                {
                    log.Debug("数据库模块成功禁用MBS");
                    disabled = true;
                }).Error(ex => { log.Error(ex, "数据库模块未能成功禁用MBS"); }).Request();

                if (disabled)
                {
                    // Variables are removed before their group, the reverse of the order in which
                    // AddMBS creates them.
                    VariableService.DeleteVariableList(param);
                    CALVOMEXReleaser.DeleteGroupByDataId(param);
                }
            }
        }

        log.Debug("禁用完成");
    }
}
