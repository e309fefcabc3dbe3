/*
 * Adds the global variable of a channel variable by sending a copy of the caller's JSON, with its
 * storage and category fields fixed, to /CALVOMEX/AddVariable. DataLinkChannelVariableAServiceImpl
 * calls it after storing the variable.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;

namespace PelmeDor.P500.Service.Impl
{
    [AppService(Name = "ChannelVariableCALVOMEXHelper", Type = typeof(IChannelVariableCALVOMEXHelper))]
    public class ChannelVariableCALVOMEXHelperImpl : IChannelVariableCALVOMEXHelper
    {
        /// <summary>
        /// 日志操作对象
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// 添加通道变量的全局变量
        /// </summary>
        /// <param name="param">json对象，添加通道变量的全局变量所需的参数，参见response.json</param>
        public void AddVariable(JToken param)
        {
            log.Debug("添加通道变量的全局变量...");

            log.Debug("调用全局变量管理模块添加通道变量的全局变量");

            // DeepClone leaves the caller's token unchanged; param must be a JSON object for the
            // key assignments below to work.
            JToken addVariableParam = param.DeepClone();
            // Whatever the caller sent for these four keys is replaced, so every variable added
            // here has Category ChannelVariable and both offsets 0.
            addVariableParam["StorageArea"] = "None";
            addVariableParam["AddrOffset"] = 0;
            addVariableParam["BitOffset"] = 0;
            addVariableParam["Category"] = "ChannelVariable";

            ServerClient.CreateRequest("/CALVOMEX/AddVariable", addVariableParam)
                .Success((slaveObject) =>
                {
                    log.Debug("全局变量管理模块成功添加通道变量的全局变量");
                })
                .Error((ex) =>
                {
                    log.Error(ex, "全局变量管理模块未能成功添加通道变量的全局变量");
                })
                .Request();

            log.Debug("添加完成");
        }
    }
}
