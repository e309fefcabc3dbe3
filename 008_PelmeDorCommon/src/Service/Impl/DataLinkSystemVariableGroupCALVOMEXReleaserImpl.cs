/*
 * Deletes the CALVOMEX group stored under a given data id. It is the counterpart of AddGroup in
 * the helper, which creates that group with the system-variable group id as DataId.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using NLog;
using System;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "DataLinkSystemVariableGroupCALVOMEXReleaser", Type = typeof(IDataLinkSystemVariableGroupCALVOMEXReleaser))]
    public class DataLinkSystemVariableGroupCALVOMEXReleaserImpl : IDataLinkSystemVariableGroupCALVOMEXReleaser
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// param is the data id. The outcome is only logged, so the caller cannot tell whether
        /// anything was removed.
        /// </summary>
        public void DeleteGroupByDataId(string param)
        {
            log.Debug("删除系统变量分组的全局变量分组...");
            log.Debug("调用全局变量管理模块删除系统变量分组的全局变量分组");
            ServerClient.CreateRequest("/CALVOMEX/DeleteGroupByDataId", param).Success((_) =>
            {
                log.Debug("全局变量管理模块成功删除系统变量分组的全局变量分组");
            }).Error((ex) =>
            {
                log.Error(ex, "全局变量管理模块未能成功删除系统变量分组的全局变量分组");
            }).Request();
            log.Debug("删除完成");
        }
    }
}
