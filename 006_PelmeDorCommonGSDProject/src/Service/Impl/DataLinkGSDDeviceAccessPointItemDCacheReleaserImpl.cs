/*
 * Releases all three cached GSD device lists for one parameter by calling the module-list,
 * submodule-list and port-submodule-list releasers in turn. It builds no key and sends no request
 * itself.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using NLog;

namespace PelmeDor.Common.GSD.Project.Service.Impl
{
    /// <summary>
    /// 项目的数据接入GSD设备接入点项D缓存释放器实现
    /// </summary>
    [AppService(Name = "Project.DataLinkGSDDeviceAccessPointItemDCacheReleaser", Type = typeof(IDataLinkGSDDeviceAccessPointItemDCacheReleaser))]
    public class DataLinkGSDDeviceAccessPointItemDCacheReleaserImpl : IDataLinkGSDDeviceAccessPointItemDCacheReleaser
    {
        /// <summary>
        /// 日志器
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 项目的数据接入GSD模块列表缓存释放器
        /// </summary>
        [AppResource("Project.DataLinkGSDDeviceAccessPointItemACacheReleaser")]
        public IDataLinkGSDDeviceAccessPointItemACacheReleaser ItemACacheReleaser;
        /// <summary>
        /// 项目的数据接入GSD设备接入点B缓存释放器
        /// </summary>
        [AppResource("Project.DataLinkGSDDeviceAccessPointItemBCacheReleaser")]
        public IDataLinkGSDDeviceAccessPointItemBCacheReleaser ItemBCacheReleaser;
        /// <summary>
        /// 项目的数据接入GSD设备接入点项C缓存释放器
        /// </summary>
        [AppResource("Project.DataLinkGSDDeviceAccessPointItemCCacheReleaser")]
        public IDataLinkGSDDeviceAccessPointItemCCacheReleaser ItemCCacheReleaser;

        /// <summary>
        /// 删除缓冲
        /// </summary>
        /// <param name="param">参数</param>
        public void DeleteBuffer(string param)
        {
            log.Debug("释放项目的GSD设备的缓存...");

            // The same param goes to each releaser, which adds its own prefix, so "p1" clears
            // "ModuleListp1", "SubModuleListp1" and "PortSubModuleListp1".
            ItemACacheReleaser.DeleteBuffer(param);

            // Each releaser only logs its own bus failure, so a failed release in one step does
            // not stop the later ones.
            ItemBCacheReleaser.DeleteBuffer(param);

            ItemCCacheReleaser.DeleteBuffer(param);
            
            log.Debug("释放完成");
        }
    }
}
