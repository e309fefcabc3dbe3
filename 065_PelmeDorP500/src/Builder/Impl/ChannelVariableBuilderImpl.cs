/*
 * Fetches the variable list for one channel id from '/Channel/GetVariableList'. ChannelBuilderImpl
 * calls it once per channel and attaches the result.
 */
using Newtonsoft.Json.Linq;
using NLog;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;

namespace PelmeDor.P500.Builder.Impl
{
    [AppService(Name = "ChannelVariableBuilder", Type = typeof(IChannelVariableBuilder))]
    public class ChannelVariableBuilderImpl : IChannelVariableBuilder
    {
        private static readonly Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public IEventServerClient ServerClient;
        
        public JArray GetVariableList(string param)
        {
            log.Debug("获取通道变量列表...");
            JArray variableJArray = null;

            log.Debug("调用数据库模块获取通道变量列表");
            // Errors are only logged. An error, a reply that is not a JArray, or an empty array
            // all give null, which callers treat as no variables.
            ServerClient.CreateRequest("/Channel/GetVariableList", param)
                .Success(variableListObject =>
                {
                    log.Debug("数据库模块成功获取通道变量列表");
                    variableJArray = variableListObject as JArray;
                })
                .Error(ex =>
                {
                    log.Error(ex, "数据库模块未能成功获取通道变量列表");
                })
                .Request();

            log.Debug("获取完成");
            return variableJArray != null && variableJArray.Count > 0? variableJArray : null;
        }
    }
}
