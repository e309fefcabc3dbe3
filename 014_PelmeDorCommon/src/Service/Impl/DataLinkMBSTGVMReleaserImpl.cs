/*
 * Deletes the group linked to an MBS record by posting the record id to
 * /CALVOMEX/DeleteGroupByDataId, which reverses DataLinkMBSTGVMHelperImpl.AddGroup. The reply is
 * ignored and failures are only logged.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;

namespace PelmeDor.Common.Service.Impl;

[AppService(Name = "DataLinkMBSTGVMReleaser", Type = typeof(IDataLinkMBSTGVMReleaser))]
public class DataLinkMBSTGVMReleaserImpl : IDataLinkMBSTGVMReleaser
{
    private static NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();

    [AppResource] public IEventServerClient ServerClient;

    public void DeleteGroupByDataId(string param)
    {
        log.Debug("删除MBS的全局变量分组...");

        log.Debug("调用全局变量分组模块删除MBS全局变量分组");
        ServerClient.CreateRequest("/CALVOMEX/DeleteGroupByDataId", param).Success(mbsJToken =>
        {
            log.Debug("全局变量分组模块成功删除MBS全局变量分组");
        }).Error(ex => { log.Error(ex, "全局变量分组模块未能成功删除MBS全局变量分组"); }).Request();

        log.Debug("删除完成");
    }
}
