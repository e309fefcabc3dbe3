/*
 * Fetches the user's global variable groups as a JArray. It sends a request to the
 * /TRSM/GetVariableList route through the injected event server client, and returns null when
 * nothing usable comes back.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;

namespace PelmeDor.Common.Builder.Impl
{
    [AppService(Name = "UserGlobalVariableListBuilder", Type = typeof(IUserGlobalVariableListBuilder))]
    public class UserGlobalVariableListBuilderImpl : IUserGlobalVariableListBuilder
    {
        [AppResource] 
        public IEventServerClient ServerClient;

        private static Logger log = LogManager.GetCurrentClassLogger();

        public JArray GetVariableList()
        {
            log.Debug("获取用户的全局变量列表");
            JArray groupJArray = null;

            log.Debug("调用全局变量管理模块获取用户的全局变量列表");
            // groupJArray is read right after Request() returns, so it is set only if the Success
            // callback has run by then. On error, or when the payload is not a JArray, it stays
            // null.
            this.ServerClient.CreateRequest("/TRSM/GetVariableList", null)
                .Success(delegate (object groupListObject)
                {
                    log.Debug("全局变量管理模块成功获取用户的全局变量列表");
                    groupJArray = groupListObject as JArray;
                })
                .Error(delegate (Exception ex)
                {
                    log.Error(ex, "全局变量管理模块未能成功获取用户的全局变量列表");
                })
                .Request();

            log.Debug("获取完成");
            // An empty array is also returned as null, so callers cannot tell an empty list from a
            // failed request.
            if (groupJArray != null && groupJArray.Count > 0)
            {
                return groupJArray;
            }
            return null;
        }
    }
}
