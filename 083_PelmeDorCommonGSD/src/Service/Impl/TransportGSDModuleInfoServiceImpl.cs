/*
 * Fetches the GSD module info for one parent id by sending the id to
 * "/GSD/Module/GetInfoByParentId" and returning the reply as a JToken.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using NLog;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;

namespace PelmeDor.Common.GSD.Service.Impl
{
    /// <summary>
    /// GSD模块信息数据传输服务实现类
    /// </summary>
    [AppService(
            Name = "TransportGSDModuleInfoService",
            Type = typeof(ITransportGSDModuleInfoService)
        )]
    public class TransportGSDModuleInfoServiceImpl : ITransportGSDModuleInfoService
    {
        private readonly static Logger log = LogManager.GetCurrentClassLogger();

        #region 变量

        [AppResource]
        public IEventServerClient ServerClient;

        #endregion

        #region ITransportGSDModuleInfoService 成员

        /// <summary>
        /// 根据父标识获取GSD模块信息
        /// </summary>
        /// <param name="param">父标识</param>
        /// <returns>GSD模块信息（Json格式）</returns>
        public JToken GetInfoByParentId(string param)
        {
            log.Debug("获取GSD模块信息...");

            // Returned as null when the request fails, when the Success callback has not run by
            // the time Request returns, or when the reply is not a JToken. A null result therefore
            // does not separate a missing record from a failed call.
            JToken infoJToken = null;

            log.Debug("调用数据库模块获取GSD模块信息");
            // The parent id is sent without any check; a null or empty id goes out as is.
            ServerClient.CreateRequest("/GSD/Module/GetInfoByParentId", param)
                    .Success(infoObject =>
                    {
                        log.Debug("数据库模块成功获取GSD模块信息");
                        infoJToken = infoObject as JToken;
                    })
                    .Error(ex =>
                    {
                        log.Error(ex, "数据库模块未能成功获取GSD模块信息");
                    })
                    .Request();

            log.Debug("获取完成");
            return infoJToken;
        }

        #endregion
    }
}
