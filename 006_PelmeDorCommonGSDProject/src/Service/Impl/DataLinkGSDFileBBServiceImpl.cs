/*
 * Deletes one project GSD file together with the records tied to it. DeleteFile reads the file id
 * from the Id property of the given token and asks each injected child service to delete its list
 * for that id. Only then does it send the id to the database route that removes the file itself.
 * Every step runs whether or not an earlier one failed, because the request here reports errors
 * only through the log.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;

namespace PelmeDor.Common.GSD.Project.Service.Impl
{
    [AppService(Name = "Project.DataLinkGSDFileBBService", Type = typeof(IDataLinkGSDFileBBService))]
    public class DataLinkGSDFileBBServiceImpl : IDataLinkGSDFileBBService
    {
        [AppResource]
        public IEventServerClient ServerClient;

        [AppResource("Project.DataLinkGSDLanguageBService")]
        public IDataLinkGSDLanguageBService LanguageService;

        [AppResource("Project.DataLinkGSDCategoryBService")]
        public IDataLinkGSDCategoryBService CategoryService;

        [AppResource("Project.DataLinkGSDValueBService")]
        public IDataLinkGSDValueBService ValueService;

        [AppResource("Project.DataLinkGSDPortSubModuleBService")]
        public IDataLinkGSDPortSubModuleBService PortSubModuleService;

        [AppResource("Project.DataLinkGSDSubModuleBService")]
        public IDataLinkGSDSubModuleBService SubModuleService;

        [AppResource("Project.DataLinkGSDModuleBService")]
        public IDataLinkGSDModuleBService ModuleService;

        [AppResource("Project.DataLinkGSDDeviceAccessPointItemBService")]
        public IDataLinkGSDDeviceAccessPointItemBService DeviceService;

        public void DeleteFile(JToken param)
        {
            Logger logger = LogManager.GetCurrentClassLogger();
            logger.Debug("删除项目的GSD文件...");
            // Only Id is read, so callers may pass either a full file record or a minimal object
            // carrying just that property. A missing Id gives null, which is still passed to every
            // call below.
            var fileId = param.Value<string>("Id");
            LanguageService.DeleteLanguageList(fileId);
            ModuleService.DeleteModuleList(fileId);
            SubModuleService.DeleteModuleList(fileId);
            PortSubModuleService.DeleteModuleList(fileId);
            ValueService.DeleteValueList(fileId);
            CategoryService.DeleteCategoryList(fileId);
            DeviceService.DeleteDeviceList(fileId);
            logger.Debug("调用数据库模块删除项目的GSD文件");
            ServerClient.CreateRequest("/Project/GSD/DeleteFile", fileId)
                .Success(_ =>
                {
                    logger.Debug("数据库模块成功删除项目的GSD文件");
                })
                .Error(ex =>
                {
                    logger.Error(ex, "数据库模块未能成功删除项目的GSD文件");
                })
                .Request();
            logger.Debug("删除完成");
        }
    }
}
