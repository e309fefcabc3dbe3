/*
 * Fetches the user's local variable groups as a JArray. It sends a request to the
 * /TRSM/Program/GetVariableList route through the injected event server client, and yields null
 * when nothing usable arrives.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;

namespace PelmeDor.Common.Builder.Impl
{
    [AppService(Name = "UserLocalVariableListBuilder", Type = typeof(IUserLocalVariableListBuilder))]
    public class UserLocalVariableListBuilderImpl : IUserLocalVariableListBuilder
    {
        [AppResource] 
        public IEventServerClient ServerClient;

        private static Logger log = LogManager.GetCurrentClassLogger();

        public JArray GetVariableList()
        {
            log.Debug("获取用户的本地变量列表");
            JArray groupJArray = null;

            log.Debug("调用资源管理模块获取用户的本地变量列表");
            
            // The result is taken from groupJArray once Request() returns, so only a Success
            // callback that has already run can fill it. An error or a non-JArray payload leaves
            // it null.
            this.ServerClient.CreateRequest("/TRSM/Program/GetVariableList", null)
                .Success(delegate (object groupListObject)
                {
                    log.Debug("资源管理模块成功获取用户的本地变量列表");
                    groupJArray = groupListObject as JArray;
                })
                .Error(delegate (Exception ex)
                {
                    log.Error(ex ,"资源管理模块未能成功获取用户的本地变量列表");
                })
                .Request();

            log.Debug("获取完成");
            // An empty array also collapses to null, which makes "no local variables" and "request
            // failed" look the same to callers.
            if (groupJArray != null && groupJArray.Count > 0)
            {
                return groupJArray;
            }
            return null;
        }
    }
}
