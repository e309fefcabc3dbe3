/*
 * Exposes three routes under /Hardware for hardware configuration versions, each forwarding to the
 * injected selector. The routes list the versions found on disk, store a chosen version, and read
 * the version currently stored.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.P700.Service;

namespace PelmeDor.P700.Controller
{
    /// <summary>
    /// 数据库直接访问消息控制器
    /// </summary>
    [AppController("/Hardware")]
    public class HardwareVersionSelectController
    {
        /// <summary>
        /// 硬件版本号选择器
        /// </summary>
        [AppResource("HardwareVersionSelecter")]
        public IHardwareVersionSelecter VersionSelecter;

        /// <summary>
        /// 获取硬件版本号列表
        /// </summary>
        /// <returns>硬件版本号列表</returns>
        [AppUri("GetVersionList")]
        public JArray GetVersionList()
        {
            // In this document's implementation, this returns null rather than an empty array when
            // no version folders were found.
            return VersionSelecter.GetVersionList();
        }

        /// <summary>
        /// 选择硬件版本
        /// </summary>
        /// <param name="param">硬件版本，目前支持：V8和V9</param>
        [AppUri("SelectVersion")]
        public void SelectVersion([AppParameter]string param)
        {
            VersionSelecter.SelectVersion(param);
        }

        /// <summary>
        /// 获取已选择硬件版本号
        /// </summary>
        /// <returns>硬件版本号</returns>
        [AppUri("GetEnableVersion")]
        public string GetEnableVersion()
        {
            // Reading the version may also store the highest available version when no version has
            // been stored yet.
            return VersionSelecter.GetEnableVersion();
        }
    }
}
