/*
 * Registers a global variable. It copies the incoming parameters, tags the copy with Category
 * "ProfiNetVariable", sends it and logs the outcome. Nothing is returned, so callers never learn
 * whether registration succeeded.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "ProfiNetVariableCALVOMEXHelper", Type = typeof(IProfiNetVariableCALVOMEXHelper))]
    public class ProfiNetVariableCALVOMEXHelperImpl : IProfiNetVariableCALVOMEXHelper
    {
        [AppResource]
        public IEventServerClient ServerClient;

        private static Logger log = LogManager.GetCurrentClassLogger();

        public void AddVariable(JToken param)
        {
            log.Debug("添加PROFINET变量的全局变量...");

            log.Debug("调用全局变量模块添加PROFINET变量的全局变量");
            // DeepClone keeps the caller's token free of the added Category field.
            JToken pParam = param.DeepClone();
            pParam["Category"] = "ProfiNetVariable";

            ServerClient.CreateRequest("/CALVOMEX/AddVariable", pParam)
                .Success((object _) =>
                {
                    log.Debug("全局变量模块成功添加PROFINET变量的全局变量");
                })
                .Error((Exception ex) =>
                {
                    log.Error(ex, "全局变量模块未能成功添加PROFINET变量的全局变量");
                })
                .Request();

            log.Debug("添加完成");
        }
    }
}
