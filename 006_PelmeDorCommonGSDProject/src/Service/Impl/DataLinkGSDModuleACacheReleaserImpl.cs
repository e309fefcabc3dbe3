/*
 * Releases the cached sub-module list of one GSD module by building a cache key and sending a
 * delete request to the cacher endpoint. The key is the fixed prefix "SubModuleList" followed by
 * the given parameter. The outcome is only logged, so the caller gets no sign of failure.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using System.Text;
using PelmeDor.Common.GSD.Project.Service;
using NLog;

namespace PelmeDor.Common.GSD.Project.Service.Impl
{
    /// <summary>
    /// 定义GSD模块的子模块列表缓存释放服务接口的类
    /// </summary>
    [AppService(Name = "Project.DataLinkGSDModuleACacheReleaser", Type = typeof(IDataLinkGSDModuleACacheReleaser))]
    public class DataLinkGSDModuleACacheReleaserImpl : IDataLinkGSDModuleACacheReleaser
    {
        [AppResource]
        public IEventServerClient ServerClient;

        private static NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();

        public void DeleteBuffer(string param)
        {
            log.Debug("释放项目的GSD模块的子模块列表缓存...");
            // Example: a param of "42" gives the key "SubModuleList42". A null param appends
            // nothing, which leaves the bare prefix.
            StringBuilder moduleKeyBuilder = new StringBuilder("SubModuleList");
            moduleKeyBuilder.Append(param);
            string key = moduleKeyBuilder.ToString();
            log.Debug("调用缓存模块释放项目的GSD缓存");
            ServerClient.CreateRequest("/Project/GSD/Cacher/DeleteBuffer", key)
            .Success(_ =>
            {
                log.Debug("缓存模块成功释放项目的GSD缓存");
            })
            .Error(ex =>
            {
                log.Error(ex, "缓存模块未能成功释放项目的GSD缓存");
            })
            .Request();
            log.Debug("释放完成");
        }
    }
}
