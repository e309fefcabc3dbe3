using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;

namespace PelmeDor.P500.Service.Impl
{
    /// <summary>
    /// Registered under the name "DataLinkChannelCALVOMEXHelper"; DataLinkDefaultChannelAServiceImpl
    /// resolves it by that exact string, so renaming one side breaks the injection.
    /// </summary>
    [AppService(Name = "DataLinkChannelCALVOMEXHelper", Type = typeof(IDataLinkChannelCALVOMEXHelper))]
    public class DataLinkChannelCALVOMEXHelperImpl : IDataLinkChannelCALVOMEXHelper
    {
        /// <summary>
        /// 日志操作对象
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// 添加通道的全局变量
        /// </summary>
        /// <param name="param">json对象，添加通道的全局变量所需的参数，参见response.json</param>
        public void AddVariable(JToken param)
        {
            log.Debug("添加通道的全局变量...");

            log.Debug("调用全局变量模块添加全局变量");

            // The clone keeps the caller's object free of the added Category field, so the same
            // parameter object can be reused by the caller.
            JToken addVariableParam = param.DeepClone();
            // Category "Channel" marks the global variable as a channel's, as against
            // "ChannelVariable" set by ChannelVariableCALVOMEXHelperImpl.
            addVariableParam["Category"] = "Channel";

            // Failures are only logged; the caller gets no result and cannot tell whether the
            // variable was added.
            ServerClient.CreateRequest("/CALVOMEX/AddVariable", addVariableParam)
                .Success((slaveObject) => {

                    log.Debug("全局变量模块成功添加全局变量");
                })
                .Error((ex) => {

                    log.Error(ex, "全局变量模块未能成功添加全局变量");
                })
                .Request();

            log.Debug("添加完成");
        }
    }
}
