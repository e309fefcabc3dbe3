/*
 * Carries out a system variable group rename in two steps. It checks that the parameters, group ID
 * and name are present. It then tells the global variable manager to rename its group and asks the
 * database module to store the new name. Both requests are sent one after the other, and a failure
 * of either is only logged.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "DataLinkSystemVariableGroupObserverService", Type = typeof(IDataLinkSystemVariableGroupObserverService))]
    public class DataLinkSystemVariableGroupObserverServiceImpl : IDataLinkSystemVariableGroupObserverService
    {
        #region 内部成员

        private static Logger log = LogManager.GetCurrentClassLogger();

        #region Context

        [AppResource]
        public IEventServerClient ServerClient;

        #endregion

        #endregion

        public void UpdateGroup(JToken param)
        {
            log.Debug("修改系统变量分组...");
            // Each rejected input is logged as an error and ends with the same completion log, so
            // callers get no error back.
            if (param == null)
            {
                log.Error("无法获取修改系统变量分组的参数");
                log.Debug("修改完成");
                return;
            }
            //分组ID不能为空
            string groupId = param.Value<string>("GroupId");
            // Null and empty strings are both rejected for the group ID and for the name.
            if (string.IsNullOrEmpty(groupId))
            {
                log.Error("无法获取需要修改的系统变量分组的ID");
                log.Debug("修改完成");
                return;
            }
            //分组名称不能为空
            string name = param.Value<string>("Name");
            if (string.IsNullOrEmpty(name))
            {
                log.Error("系统变量分组的名称不允许为空");
                log.Debug("修改完成");
                return;
            }
            //调用全局变量管理模块修改系统变量的全局变量分组
            log.Debug("调用全局变量管理模块修改系统变量的全局变量分组");
            JToken gvmParam = new JObject();
            // The global variable manager takes the group ID under the key DataId, not GroupId.
            gvmParam["DataId"] = groupId;
            gvmParam["Name"] = name;
            ServerClient.CreateRequest("/CALVOMEX/Observer/UpdateGroup", gvmParam)
                .Success((object _) =>
                {
                    log.Debug("全局变量管理模块成功修改系统变量的全局变量分组");
                })//操作成功
                .Error((Exception ex) =>
                {
                    log.Error(ex, "全局变量管理模块未能成功修改系统变量的全局变量分组");
                })//操作失败
                .Request();
            //调用数据库模块修改系统变量分组的名称
            log.Debug("调用数据库模块修改系统变量分组的名称");
            // The database module receives the original param unchanged, so any extra keys the
            // caller sent go with it.
            ServerClient.CreateRequest("/Observer/System/Variable/Group/UpdateName", param)
                .Success((object _) =>
                {
                    log.Debug("数据库模块成功修改系统变量分组的名称");
                })//操作成功
                .Error((Exception ex) =>
                {
                    log.Error(ex, "数据库模块未能成功修改系统变量分组的名称");
                })//操作失败
                .Request();
            // This line is reached whether or not either request succeeded.
            log.Debug("修改完成");
        }
    }
}
