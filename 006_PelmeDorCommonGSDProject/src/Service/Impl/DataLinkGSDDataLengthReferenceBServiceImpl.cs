/*
 * Deletes the project's GSD data length references tied to one data id by passing that id string
 * to the database route. Failures are only logged, so the caller gets no signal of whether
 * anything was removed.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;

namespace PelmeDor.Common.GSD.Project.Service.Impl
{
    [AppService(Name = "Project.DataLinkGSDDataLengthReferenceBService", Type = typeof(IDataLinkGSDDataLengthReferenceBService))]
    public class DataLinkGSDDataLengthReferenceBServiceImpl : IDataLinkGSDDataLengthReferenceBService
    {
        [AppResource]
        public IEventServerClient ServerClient;

        public void DeleteReferenceByDataId(string param)
        {
            Logger logger = LogManager.GetCurrentClassLogger();
            logger.Debug("删除项目的GSD数据长度引用...");
            logger.Debug("调用数据库模块删除GSD数据长度引用");
            ServerClient.CreateRequest("/Project/GSD/Data/Length/DeleteReferenceByDataId", param)
                .Success(_ =>
                {
                    logger.Debug("数据库模块成功删除GSD数据长度引用");
                })
                .Error(ex =>
                {
                    logger.Error(ex, "数据库模块未能成功删除GSD数据长度引用");
                })
                .Request();
            // Logged whether or not the request succeeded, because the error callback does not
            // stop the method.
            logger.Debug("删除完成");
        }
    }
}
