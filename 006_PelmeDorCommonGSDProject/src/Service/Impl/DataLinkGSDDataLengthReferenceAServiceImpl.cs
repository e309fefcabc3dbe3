/*
 * Adds a GSD data length reference for a project by sending the caller's JSON unchanged to the
 * database route and returning the new reference id. It returns null when the request fails or
 * does not yield a string.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;

namespace PelmeDor.Common.GSD.Project.Service.Impl
{
    [AppService(Name = "Project.DataLinkGSDDataLengthReferenceAService", Type = typeof(IDataLinkGSDDataLengthReferenceAService))]
    public class DataLinkGSDDataLengthReferenceAServiceImpl : IDataLinkGSDDataLengthReferenceAService
    {
        [AppResource]
        public IEventServerClient ServerClient;

        public string AddReference(JToken param)
        {
            Logger logger = LogManager.GetCurrentClassLogger();
            logger.Debug("添加项目的GSD数据长度引用...");
            string referenceId = null;
            logger.Debug("调用数据库模块添加项目的GSD数据长度引用");
            ServerClient.CreateRequest("/Project/GSD/Data/Length/AddReference", param)
                .Success(referenceIdObject =>
                {
                    logger.Debug("数据库模块成功添加项目的GSD数据长度引用");
                    // The as-cast gives null when the success payload is not a string. That null
                    // then leads to the error log below and to a null return.
                    referenceId = referenceIdObject as string;
                })
                .Error(ex =>
                {
                    logger.Error(ex, "数据库模块未能成功添加项目的GSD数据长度引用");
                })
                .Request();
            if (String.IsNullOrEmpty(referenceId))
            {
                logger.Error("无法添加项目的GSD数据长度引用");
            }
            // Logged whether or not the request succeeded, because the error callback does not end
            // the method.
            logger.Debug("添加完成");
            return referenceId;
        }
    }
}
