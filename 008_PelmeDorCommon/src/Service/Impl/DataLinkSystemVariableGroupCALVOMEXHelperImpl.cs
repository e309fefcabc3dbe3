/*
 * Registers a group through the /CALVOMEX/AddGroup route and tags it with the category
 * SystemVariable. Success and failure are only logged, and nothing is returned to the caller.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "DataLinkSystemVariableGroupCALVOMEXHelper", Type = typeof(IDataLinkSystemVariableGroupCALVOMEXHelper))]
    public class DataLinkSystemVariableGroupCALVOMEXHelperImpl : IDataLinkSystemVariableGroupCALVOMEXHelper
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public IEventServerClient ServerClient;

        public void AddGroup(JToken param)
        {
            log.Debug("添加系统变量分组的全局变量分组...");
            log.Debug("调用全局变量管理模块添加系统变量分组的全局变量分组");
            // The caller's token is deep-cloned, so adding Category does not change the object
            // that was passed in.
            JToken addGroupParam = param.DeepClone();
            addGroupParam["Category"] = "SystemVariable";
            ServerClient.CreateRequest("/CALVOMEX/AddGroup", addGroupParam).Success((_) =>
            {
                log.Debug("全局变量管理模块成功添加系统变量分组的全局变量分组");
            }).Error((ex) =>
            {
                log.Error(ex, "全局变量管理模块未能成功添加系统变量分组的全局变量分组");
            }).Request();
            log.Debug("添加完成");
        }
    }
}
