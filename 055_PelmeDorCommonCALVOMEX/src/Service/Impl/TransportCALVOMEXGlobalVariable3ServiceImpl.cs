/*
 * Fetches global variables through the event server client. Each lookup sends its parameter to a
 * matching "/Global/..." request path, keeps the reply and returns it. The three methods differ
 * only in path and parameter type. A failed request is logged and leaves the result null, so
 * callers must handle null.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using PelmeDor.Common.CALVOMEX.Service;

namespace PelmeDor.Common.CALVOMEX.Service.Impl
{
    /// <summary>
    /// Registered under the same name and interface that the transport variable controller requests
    /// as its resource, which is how that controller reaches this class.
    /// </summary>
    [AppService(Name = "TransportCALVOMEXGlobalVariable3Service", Type = typeof(ITransportCALVOMEXGlobalVariable3Service))]
    public class TransportCALVOMEXGlobalVariable3ServiceImpl : ITransportCALVOMEXGlobalVariable3Service
    {
        [AppResource]
        public IEventServerClient ServerClient;

        private static Logger log = LogManager.GetCurrentClassLogger();

        public JToken GetVariableById(int param)
        {
            log.Debug("获取全局变量...");
            // Captured by the callbacks below, so it holds a result only if Success has run by the
            // time the method returns.
            JToken variableJToken = null;
            log.Debug("调用数据库模块获取全局变量...");
            ServerClient.CreateRequest("/Global/GetVariableById", param)
                        .Success((variableObject) =>
                        {
                            log.Debug("数据库模块成功获取全局变量");
                            // A reply that is not a JToken becomes null here, and no error is
                            // logged.
                            variableJToken = variableObject as JToken;
                        })
                        .Error((ex) =>
                        {
                            // The exception is only logged, not rethrown, so a failed lookup
                            // reaches the caller as null.
                            log.Error(ex, "数据库模块未能成功获取全局变量");
                        })
                        .Request();
            log.Debug("获取完成");
            return variableJToken;
        }

        public JToken GetVariableByDataId(string param)
        {
            log.Debug("获取全局变量...");
            JToken variableJToken = null;
            log.Debug("调用数据库模块获取全局变量...");
            ServerClient.CreateRequest("/Global/GetVariableByDataId", param)
                        .Success((variableObject) =>
                        {
                            log.Debug("数据库模块成功获取全局变量");
                            variableJToken = variableObject as JToken;
                        })
                        .Error((ex) =>
                        {
                            log.Error(ex, "数据库模块未能成功获取全局变量");
                        })
                        .Request();
            log.Debug("获取完成");
            return variableJToken;
        }

        public JToken GetVariableByName(string param)
        {
            log.Debug("获取全局变量...");
            JToken variableJToken = null;
            log.Debug("调用数据库模块获取全局变量...");
            ServerClient.CreateRequest("/Global/GetVariableByName", param)
                        .Success((variableObject) =>
                        {
                            log.Debug("数据库模块成功获取全局变量");
                            variableJToken = variableObject as JToken;
                        })
                        .Error((ex) =>
                        {
                            log.Error(ex, "数据库模块未能成功获取全局变量");
                        })
                        .Request();
            log.Debug("获取完成");
            return variableJToken;
        }
    }
}
