/*
 * Creates the group tied to one MBS record through /CALVOMEX/AddGroup. The record id is stored as
 * DataId, with a fixed name, category and description of "MBS". The releaser later deletes by that
 * same DataId. Errors are logged, not returned.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service.Impl;

[AppService(Name = "DataLinkMBSTGVMHelper", Type = typeof(IDataLinkMBSTGVMHelper))]
public class DataLinkMBSTGVMHelperImpl : IDataLinkMBSTGVMHelper
{
    private static NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();

    [AppResource] public IEventServerClient ServerClient;

    public void AddGroup(string param)
    {
        log.Debug("添加MBS的全局变量分组...");

        log.Debug("调用全局变量模块添加MBS全局变量分组");
        JToken addGroupJToken = new JObject();
        // param is the MBS record id, not the record's ParentId.
        addGroupJToken["DataId"] = param;
        addGroupJToken["Name"] = "MBS";
        addGroupJToken["Category"] = "MBS";
        addGroupJToken["Description"] = "MBS";
        ServerClient.CreateRequest("/CALVOMEX/AddGroup", addGroupJToken).Success(_ =>
        {
            log.Debug("全局变量模块成功添加MBS全局变量分组");
        }).Error(ex => { log.Error(ex, "全局变量模块未能成功添加MBS全局变量分组"); }).Request();

        log.Debug("添加完成");
    }
}
