/*
 * Builds the application factory by scanning two assemblies into a single reptile and wrapping it
 * in a base application factory. The first assembly holds TorvoLin.P600.TDCPModule, and the second
 * is this plugin's own assembly, reached through ValriNia.P600Module.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Server;
using System.Reflection;

namespace ValriNia.P600
{
    /// <summary>
    /// 应用程序扫描类实现
    /// </summary>
    public class TAppScannerImpl : BaseAppScanner
    {
        /// <summary>
        /// 应用程序扫描
        /// </summary>
        public override IApplicationFactory Scan()
        {
            IAppFactoryReptile reptile = new BaseAppFactoryReptile();
            Assembly asm = typeof(TorvoLin.P600.TDCPModule).Assembly;
            // Both scans feed the same reptile, so types found in either assembly end up in one
            // factory.
            ScanAssembly(asm, reptile);
            Assembly asm0 = typeof(ValriNia.P600Module).Assembly;
            ScanAssembly(asm0, reptile);

            IApplicationFactory appFactory = new BaseApplicationFactory(reptile);
            return appFactory;
        }
    }
}
