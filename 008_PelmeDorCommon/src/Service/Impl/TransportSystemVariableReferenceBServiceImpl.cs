/*
 * Asks /System/Variable/GetReferenceCount how many references match param, and returns the count
 * as an int.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using NLog;
using System;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "TransportSystemVariableReferenceBService", Type = typeof(ITransportSystemVariableReferenceBService))]
    public class TransportSystemVariableReferenceBServiceImpl : ITransportSystemVariableReferenceBService
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// count starts at 0 and stays 0 if the call fails, so a failure reads as "no references".
        /// The (int) cast unboxes the reply, so it throws inside the Success callback unless the
        /// reply is a boxed int; a boxed long, for example, would throw.
        /// </summary>
        public int GetReferenceCount(string param)
        {
            log.Debug("获取系统变量引用数量...");
            int count = 0;
            log.Debug("调用数据库模块获取系统变量引用数量");
            ServerClient.CreateRequest("/System/Variable/GetReferenceCount", param).Success((countObject) =>
            {
                log.Debug("数据库模块成功获取系统变量引用数量");
                count = (int)countObject;
            }).Error((ex) =>
            {
                log.Error(ex, "数据库模块未能成功获取系统变量引用数量");
            }).Request();
            log.Debug("获取完成");
            return count;
        }
    }
}
