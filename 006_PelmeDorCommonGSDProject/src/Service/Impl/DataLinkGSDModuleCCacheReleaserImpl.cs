/*
 * Releases both cached lists of one GSD module by passing the same parameter first to the
 * sub-module list releaser and then to the port sub-module list releaser. Neither call returns a
 * result, so nothing here checks whether either release succeeded.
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
    /// 定义GSD模块的缓存释放服务接口的类
    /// </summary>
    [AppService(Name = "Project.DataLinkGSDModuleCCacheReleaser", Type = typeof(IDataLinkGSDModuleCCacheReleaser))]
    public class DataLinkGSDModuleCCacheReleaserImpl : IDataLinkGSDModuleCCacheReleaser
    {
        [AppResource("Project.DataLinkGSDModuleACacheReleaser")]
        public IDataLinkGSDModuleACacheReleaser ModuleACacheReleaser;

        [AppResource("Project.DataLinkGSDModuleBCacheReleaser")]
        public IDataLinkGSDModuleBCacheReleaser ModuleBCacheReleaser;

        private static NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();

        public void DeleteBuffer(string param)
        {
            log.Debug("释放项目的GSD模块的缓存...");
            ModuleACacheReleaser.DeleteBuffer(param);
            ModuleBCacheReleaser.DeleteBuffer(param);
            log.Debug("释放完成");
        }
    }
}
