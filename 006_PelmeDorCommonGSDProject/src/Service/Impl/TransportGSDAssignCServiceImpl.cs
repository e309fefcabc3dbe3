/*
 * Looks up one project GSD assign by its unique Id. GetAssign sends the Id to the event server.
 * When a token comes back, it passes the token to the A transport assign service for conversion
 * and returns that service's result. Otherwise it returns null.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;

namespace PelmeDor.Common.GSD.Project.Service.Impl
{
    /// <summary>
    /// 运输GSD值选项服务实现类C
    /// </summary>
    [AppService(Name = "Project.TransportGSDAssignCService",
        Type = typeof(ITransportGSDAssignCService))]
    public class TransportGSDAssignCServiceImpl : ITransportGSDAssignCService
    {
        /// <summary>
        /// 全局日志
        /// </summary>
        static private Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// (公共部分)事件服务端客户端
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// 运输GSD选项值A服务
        /// </summary>
        [AppResource("Project.TransportGSDAssignAService")]
        public ITransportGSDAssignAService AssignService;

        /// <summary>
        /// 根据选项唯一标识获取项目的GSD值选项
        /// (会调用数据库模块)
        /// </summary>
        /// <param name="param">选项唯一标识</param>
        /// <returns>选项对应JToken(get转换)，错误时为NULL</returns>
        /// <exception cref="ArgumentException">参数错误异常</exception>
        /// <exception cref="InvalidDataException">数据无效异常</exception>
        /// <exception cref="TimeoutException">访问超时异常</exception>
        /// <exception cref="InvalidOperationException">调用失败异常</exception>
        public JToken GetAssign(string param)
        {
            log.Debug("获取项目的GSD值选项...");

            // 定义结果变量
            JToken result = null;
            {
                log.Debug("调用数据库模块获取项目的GSD值选项");
                // 定义项目的GSD值选项变量
                JToken assignJToken = null;
                // assignJToken is set in the Success callback and checked right after Request(). A
                // failed request, or a result that is not a JToken, leaves it null.
                ServerClient.CreateRequest("/Project/GSD/GetAssign", param)
                    .Success(assignObject =>
                    {
                        log.Debug("数据库模块成功获取项目的GSD值选项");
                        // 获取到的项目的GSD值选项信息
                        assignJToken = assignObject as JToken;
                    }).Error(ex =>
                    {
                        log.Error(ex, "数据库模块未能成功获取项目的GSD值选项");
                    }).Request();
                // When the token is null the A service is never called and the method returns
                // null.
                if (assignJToken == null)
                {
                    log.Error("无法获取项目的GSD值选项");
                }
                else
                {
                    // The returned token is whatever the A service builds from the raw store
                    // record, not the record itself.
                    result = AssignService.GetAssign(assignJToken);
                }
            }

            log.Debug("获取完成");
            return result;
        }
    }
}
