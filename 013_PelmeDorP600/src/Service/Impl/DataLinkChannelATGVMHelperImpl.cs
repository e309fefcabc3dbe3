/*
 * Registers a channel's global variable with one request to the global-variable module, adding the
 * Channel category to the parameters; success and failure are only logged, and nothing is returned
 * to the caller.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using NLog;
using System;
using System.Windows;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace PelmeDor.P600.Service.Impl
{
    [AppService(Name = "DataLinkChannelATGVMHelper", Type = typeof(IDataLinkChannelATGVMHelper))]
    public class DataLinkChannelATGVMHelperImpl : IDataLinkChannelATGVMHelper
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public IEventServerClient ServerClient;

        public void AddVariable(JToken param)
        {
            log.Debug($"添加通道的全局变量...");

            log.Debug($"调用全局变量模块添加全局变量");
            void handleSuccess(object data)
            {
                log.Debug($"全局变量模块成功添加全局变量");
            }
            void handleError(Exception ex)
            {
                log.Error(ex, $"全局变量模块未能成功添加全局变量");
            }
            /* 根据API文档要求，添加以下参数 */
            var addParam = param.DeepClone();
            // The category is set on a deep copy, so the caller's JToken is left without it.
            addParam["Category"] = "Channel";
            ServerClient.
                CreateRequest("/CALVOMEX/AddVariable", addParam).
                Success(handleSuccess).
                Error(handleError).
                Request();

            log.Debug($"添加完成");
        }
    }
}
