/*
 * Loads one GSD value by file Id and GSD value Id from the event server and passes the raw token
 * to the value A service to build its view. The value D service calls this after resolving a value
 * reference.
 */
using System;
using Newtonsoft.Json.Linq;
using NLog;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;

namespace PelmeDor.Common.GSD.Project.Service.Impl
{
    /// <summary>
    /// 传输GSD值服务实现
    /// </summary>
    [AppService(Name = "Project.TransportGSDValueCService", Type = typeof(ITransportGSDValueCService))]
    public class TransportGSDValueCServiceImpl : ITransportGSDValueCService
    {
        /// <summary>
        /// 事件服务端客户端
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// 传输自动配置的GSD值A服务
        /// </summary>
        [AppResource("Project.TransportGSDValueAService")] 
        public ITransportGSDValueAService ValueService;

        /// <summary>
        /// 获取GSD值
        /// </summary>
        /// <param name="fileId">GSD文件Id</param>
        /// <param name="gsdId">GSD值Id</param>
        /// <returns>GSD值的视图的JSON</returns>
        public JToken GetValueByGSDId(string fileId, string gsdId)
        {
            log.Debug("获取项目的GSD值...");

            JToken valueJToken = null;

            log.Debug("调用数据库模块获取项目的GSD值");
            JToken tempJToken = null;
            // The two Ids travel as one object, with the file Id under "ParentId" and the value Id
            // under "GSDId". For example, "f1" and "v3" give {"ParentId":"f1","GSDId":"v3"}. Null
            // Ids are sent as JSON nulls.
            JToken param = new JObject();
            param["ParentId"] = fileId;
            param["GSDId"] = gsdId;
            // tempJToken is assigned only by the Success callback and tested after Request()
            // returns.
            ServerClient.CreateRequest("/Project/GSD/GetValueByGSDId", param)
                        .Success(valueObject =>
                                    {
                                        log.Debug("数据库模块成功获取项目的GSD值");
                                        tempJToken = valueObject as JToken;
                                    })
                        .Error(ex =>
                                    {
                                        log.Error(ex, "数据库模块未能成功获取项目的GSD值");
                                    })
                        .Request();

            // No value found, a failed request and a non-JToken reply all return null, logged here
            // only as a warning.
            if (tempJToken == null)
            {
                log.Warn("无法获取项目的GSD值");
                log.Debug("获取完成");
                return null;
            }

            // The value A service clones this token and adds "Help" and "AssignList" to the clone.
            valueJToken = ValueService.GetValue(tempJToken);

            log.Debug("获取完成");

            return valueJToken;
        }

        private static Logger log = LogManager.GetCurrentClassLogger();
    }
}
