/*
 * Deletes a GSD module's info for a given parent ID. The category and text references under that
 * parent are removed first through their injected services. The info record itself is then removed
 * through the /Project/GSD/Module/DeleteInfoByParentId request, whose outcome is only logged.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.GSD.Project.Service;
using NLog;

namespace PelmeDor.Common.GSD.Project.Service.Impl
{
    /// <summary>
    /// 定义实现GSD模块信息数据交互相关的方法的类
    /// </summary>
    [AppService(Name = "Project.DataLinkGSDModuleInfoBService", Type = typeof(IDataLinkGSDModuleInfoBService))]
    public class DataLinkGSDModuleInfoBServiceImpl : IDataLinkGSDModuleInfoBService
    {
        [AppResource]
        public IEventServerClient ServerClient;

        [AppResource("Project.DataLinkGSDCategoryReferenceBService")]
        public IDataLinkGSDCategoryReferenceBService CategoryReferenceService;

        [AppResource("Project.DataLinkGSDTextReferenceBService")]
        public IDataLinkGSDTextReferenceBService TextReferenceService;

        private static NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();

        public void DeleteInfoByParentId(string param)
        {
            log.Debug("删除项目的GSD模块信息...");
            // All three deletions use the same param. The references are removed before the record
            // they belong to.
            CategoryReferenceService.DeleteReferenceList(param);
            TextReferenceService.DeleteReferenceByParentId(param);
            log.Debug("调用数据库模块删除项目的GSD模块信息");
            ServerClient
            .CreateRequest("/Project/GSD/Module/DeleteInfoByParentId", param)
            .Success(_ =>
            {
                log.Debug("数据库模块成功删除项目的GSD模块信息");
            })
            .Error(ex =>
            {
                log.Error(ex, "数据库模块未能成功删除项目的GSD模块信息");
            })
            .Request();
            log.Debug("删除完成");
        }
    }
}
