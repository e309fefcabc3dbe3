/*
 * Builds the system variable list for a group by sending two requests through the event server
 * client. It first asks /System/Variable/GetGroupByParentId for the group under the given parent
 * Id, then asks /System/GetVariableList with that group's Id. Each result comes back through a
 * Success callback that writes to a local. The second request is sent only if the first callback
 * has set the group by the time Request returns. Failures are logged, not thrown, and end as a
 * null result.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;

namespace PelmeDor.Common.Builder.Impl
{
    /// <summary>
    /// SVB系统变量创建服务实现
    /// </summary>
    [AppService(Name = "SystemVariableBuilder", Type = typeof(ISystemVariableBuilder))]
    public class SystemVariableBuilderImpl : ISystemVariableBuilder
    {
        #region 定义静态变量

        //日志记录
        private static ILogger log = LogManager.GetCurrentClassLogger();

        #endregion

        #region 定义传输模块资源

        /// <summary>
        /// 事件服务端客户端
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        #endregion

        #region 定义业务逻辑方法

        /// <summary>
        /// 获取变量列表
        /// </summary>
        /// <param name="param">参数</param>
        /// <returns>变量列表</returns>
        public JArray GetVariableList(string param)
        {
            log.Debug("获取系统变量列表...");

            // Stays null unless the second request's Success callback stores a JArray; any other
            // result type becomes null through the as cast.
            JArray variableJArray = null;

            log.Debug("调用数据库模块获取系统变量分组");

            JToken groupJToken = null;

            //创建根据父Id获取变量分组的请求
            ServerClient.CreateRequest("/System/Variable/GetGroupByParentId", param)

            //成功时触发异步回调函数
            .Success((groupObject) =>
            {
                log.Debug("数据库模块成功获取系统变量分组");

                //获取分组对象
                groupJToken = groupObject as JToken;
            })

            //失败时触发异步回调函数
            .Error((ex) =>
            {
                log.Error(ex, "数据库模块未能成功获取系统变量分组");
            })

            //发起请求
            .Request();

            //判断分组数据存在
            if (groupJToken != null)
            {
                //获取分组Id
                var groupId = groupJToken.Value<string>("Id");

                // The group's "Id" property, which is null if absent, becomes the parameter of the
                // variable list request.
                log.Debug("调用数据库模块获取系统变量列表");

                //创建获取变量列表的请求
                ServerClient.CreateRequest("/System/GetVariableList", groupId)

                //成功时触发异步回调函数
                .Success((variableListObject) =>
                {
                    log.Debug("数据库模块成功获取系统变量列表");

                    //获取列表对象
                    variableJArray = variableListObject as JArray;
                })

                //失败时触发异步回调函数
                .Error((ex) =>
                {
                    log.Error(ex, "数据库模块未能成功获取系统变量列表");
                })

                //发起请求
                .Request();

                log.Debug("获取完成");
            }

            // An empty array is returned as null, so callers get the same value for no variables,
            // a missing group and a failed request.
            if (variableJArray != null && variableJArray.Count > 0)
            {
                return variableJArray;
            }
            else
            {
                return null;
            }
        }

        #endregion
    }
}
