/*
 * Releases the cached port submodule list for one key. It sends "PortSubModuleList" plus the
 * parameter to the GSD cacher's DeleteBuffer route over the event bus and logs the outcome.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System.Text;

namespace PelmeDor.Common.GSD.Project.Service.Impl
{
    /// <summary>
    /// 项目的数据接入GSD设备接入点项C缓存释放器实现
    /// </summary>
    [AppService(Name = "Project.DataLinkGSDDeviceAccessPointItemCCacheReleaser", Type = typeof(IDataLinkGSDDeviceAccessPointItemCCacheReleaser))]
    public class DataLinkGSDDeviceAccessPointItemCCacheReleaserImpl : IDataLinkGSDDeviceAccessPointItemCCacheReleaser
    {
        /// <summary>
        /// 日志器
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// 获取接口客户端
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// 删除缓冲
        /// </summary>
        /// <param name="param">参数</param>
        public void DeleteBuffer(string param)
        {
            log.Debug("释放项目的GSD设备的端口子模块列表缓存...");

            // The prefix is fixed and param is appended as it is, so "p1" becomes
            // "PortSubModuleListp1". A null param leaves only the prefix.
            StringBuilder sb = new StringBuilder("PortSubModuleList");
            sb.Append(param);
            string cacheKey = sb.ToString();

            log.Debug("调用缓存模块释放项目的GSD缓存");
            
            // Success and failure are only logged. Nothing is returned or passed up, so callers
            // cannot react to a failed release.
            ServerClient.CreateRequest("/Project/GSD/Cacher/DeleteBuffer", cacheKey)
                .Success(_ =>
                {
                    log.Debug("缓存模块成功释放项目的GSD缓存");
                }).Error(ex =>
                {
                    log.Error(ex, "缓存模块未能成功释放项目的GSD缓存");
                }).Request();
           
            log.Debug("释放完成");
        }
    }
}
