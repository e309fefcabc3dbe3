/*
 * Returns the Name of the project GSD file identified by the parameter, fetched from the database
 * route, or null when it cannot be read.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;

namespace PelmeDor.Common.GSD.Project.Service.Impl
{
    [AppService(Name = "Project.TransportGSDFileCService", Type = typeof(ITransportGSDFileCService))]
    public class TransportGSDFileCServiceImpl : ITransportGSDFileCService
    {
        [AppResource]
        public IEventServerClient ServerClient;

        public string GetFileName(string param)
        {
            Logger logger = LogManager.GetCurrentClassLogger();
            logger.Debug("获取项目的GSD文件名称...");
            string fileName = null;
            logger.Debug("调用数据库模块获取项目的GSD文件");
            JToken fileJToken = null;
            // This is the same GetFile route that the file deletion service uses; here only the
            // Name property of the returned record is kept.
            ServerClient.CreateRequest("/Project/GSD/GetFile", param)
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
            // A record without Name also yields null, which callers cannot tell apart from a
            // failed lookup.
            if (fileJToken != null)
            {
                fileName = fileJToken.Value<string>("Name");
            }
            logger.Debug("获取完成");
            return fileName;
        }
    }
}
