/*
 * Fetches the PROFINET argument list from the database module by sending param to
 * /ProfiNet/GetArgumentList and returns whatever JArray the reply carries.
 * ProfiNetArgumentGroupBuilderImpl calls it once per group, passing that group's Id.
 */
#region using

using System;
using Newtonsoft.Json.Linq;
using NLog;
using Mimevan.Tools;
using Mimevan.Tools.App;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;

#endregion

namespace PelmeDor.Common.Builder.Impl
{
    /// <summary>
    /// PROFINET参数构建器实现接口
    /// </summary>
    [AppService(Name = "ProfiNetArgumentBuilder", Type = typeof(IProfiNetArgumentBuilder))]
    public class ProfiNetArgumentBuilderImpl : IProfiNetArgumentBuilder
    {
        /// <summary>
        /// 多路传送服务实例
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;


        /// <summary>
        /// 获取PROFINET参数列表
        /// </summary>
        /// <param name="param">查询参数，若为null和空字符串，表示查询全部</param>
        /// <returns>返回PROFINET参数列表，若未获取到任何信息则返回null</returns>
        public JArray GetArgumentList(string param)
        {
            log.Debug("获取PROFINET参数列表...");

            // Stays null unless the Success callback assigns it, so an error reply makes the
            // method return null.
            JArray argJArray = null;

            log.Debug("调用数据库模块获取PROFINET参数列表");
            ServerClient.CreateRequest("/ProfiNet/GetArgumentList", param)
                    .Success((argListObject) =>
                    {
                        log.Debug("数据库模块成功获取PROFINET参数列表");
                        // The as cast gives null for a reply that is not a JArray instead of
                        // throwing, while an empty JArray is passed through unchanged.
                        argJArray = argListObject as JArray;
                    })
                    .Error((ex) =>
                    {
                        // The error is only logged and not rethrown, so the caller sees only a
                        // null result.
                        log.Error(ex, "数据库模块未能成功获取PROFINET参数列表");
                    })
                    .Request();

            log.Debug("获取完成");

            return argJArray;
        }

        /// <summary>
        /// 日志
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();
    }
}
