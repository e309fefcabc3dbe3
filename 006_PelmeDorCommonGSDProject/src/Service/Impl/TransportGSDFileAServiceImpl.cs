/*
 * Looks up a project GSD file record by name through the database route and returns it as a
 * JToken.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;

namespace PelmeDor.Common.GSD.Project.Service.Impl
{
    [AppService(Name = "Project.TransportGSDFileAService", Type = typeof(ITransportGSDFileAService))]
    public class TransportGSDFileAServiceImpl : ITransportGSDFileAService
    {
        [AppResource]
        public IEventServerClient ServerClient;

        public JToken GetFileByName(string param)
        {
            Logger logger = LogManager.GetCurrentClassLogger();
            logger.Debug("获取项目的GSD文件...");
            JToken fileJToken = null;
            logger.Debug("调用数据库模块获取项目的GSD文件");
            ServerClient.CreateRequest("/Project/GSD/GetFileByName", param)
                .Success(fileObject =>
                {
                    logger.Debug("数据库模块成功获取项目的GSD文件");
                    fileJToken = fileObject as JToken;
                })
                .Error(ex =>
                {
                    logger.Error(ex, "数据库模块未能成功获取项目的GSD文件");
                })
                .Request();
            logger.Debug("获取完成");
            // Null is returned both when the request reports an error and when the payload is not
            // a JToken. The add and delete services above treat either case as the file not being
            // present.
            return fileJToken;
        }
    }
}
