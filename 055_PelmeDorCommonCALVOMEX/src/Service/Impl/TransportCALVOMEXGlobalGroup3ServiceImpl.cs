/*
 * Looks up a single global group from /Global, by data ID or by name. Each method returns whatever
 * JToken its Success callback captured. A failed request, a null reply or a reply of another type
 * all return null, so callers must test for null. The value is returned right after Request(), so
 * it relies on the callback having run by then. Neither argument is validated, and an empty ID or
 * name is sent as it is.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using PelmeDor.Common.CALVOMEX.Service;

namespace PelmeDor.Common.CALVOMEX.Service.Impl
{
    /// <summary>
    /// 传输[全局分组]服务实现类
    /// </summary>
    [AppService(Name = "TransportCALVOMEXGlobalGroup3Service", Type = typeof(ITransportCALVOMEXGlobalGroup3Service))]
    public class TransportCALVOMEXGlobalGroup3ServiceImpl : ITransportCALVOMEXGlobalGroup3Service
    {
        #region 成员变量
        /// <summary>
        /// 日志
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();
        #endregion

        #region 资源引用
        /// <summary>
        /// 事件服务端客户端
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;
        #endregion
                
        #region 获取全局分组
        /// <summary>
        /// 根据全局分组数据ID获取全局分组
        /// </summary>
        /// <param name="param">全局分组数据ID</param>
        /// <returns>全局分组</returns>
        public JToken GetGroupByDataId(string param)
        {
            // 日志
            log.Debug("获取全局分组...");

            // 获取全局分组数据ID
            string dataId = param;

            // 日志
            log.Debug("调用数据库模块获取全局变量");

            // 调用数据库模块获取全局分组
            JToken groupJToken = null;
            // The data ID is sent as the raw request argument, not wrapped in an object.
            ServerClient.CreateRequest("/Global/GetGroupByDataId", dataId)
                .Success(responseObject =>
                {
                    // 日志
                    log.Debug("数据库模块成功获取全局变量");

                    // An error leaves groupJToken at its initial null, which the method then
                    // returns.
                    groupJToken = responseObject as JToken;
                })
                .Error(ex =>
                {
                    // 日志
                    log.Error(ex, "数据库模块未能成功获取全局变量");
                })
                .Request();

            // 日志
            log.Debug("获取完成");

            // 返回值
            return groupJToken;
        }

        /// <summary>
        /// 根据全局分组名称获取全局分组
        /// </summary>
        /// <param name="param">全局分组名称</param>
        /// <returns>全局分组</returns>
        public JToken GetGroupByName(string param)
        {
            // 日志
            log.Debug("获取全局分组...");

            // 获取全局分组名称
            string name = param;

            // 日志
            log.Debug("调用数据库模块获取全局变量");

            // 调用数据库模块获取全局分组
            JToken groupJToken = null;
            // The name is sent as the raw argument; this route is separate from the data ID lookup
            // above.
            ServerClient.CreateRequest("/Global/GetGroupByName", name)
                .Success(responseObject =>
                {
                    // 日志
                    log.Debug("数据库模块成功获取全局变量");

                    // A reply that is not a JToken gives null, the same result as an error or a
                    // missing group.
                    groupJToken = responseObject as JToken;
                })
                .Error(ex =>
                {
                    // 日志
                    log.Error(ex, "数据库模块未能成功获取全局变量");
                })
                .Request();

            // 日志
            log.Debug("获取完成");

            // 返回值
            return groupJToken;
        }
        #endregion
    }
}
