/*
 * Builds the application factory by collecting components from two assemblies into one
 * BaseAppFactoryReptile: first the shared assembly that holds DHCPModule, then this P700 assembly,
 * so the returned BaseApplicationFactory sees the classes of both.
 */
using System.Reflection;

using Mimevan.Tools.App.Local;
using Mimevan.Tools.Server;
using Mimevan.Tools.Config.Local;
using Mimevan.Tools.UI.Local;

using ValriNia.Common;

namespace ValriNia.P700
{
    /// <summary>
    /// 实现类
    /// </summary>
    public class P700AppScannerImpl : BaseAppScanner, IAppScanner
    {
        /// <summary>
        /// 扫描工厂
        /// </summary>
        /// <returns></returns>
        public override IApplicationFactory Scan()
        {
            // A single reptile gathers the results of both scans.
            IAppFactoryReptile reptile = new BaseAppFactoryReptile();

            //1、扫描公共DLL
            Assembly util_assembly = typeof(DHCPModule).Assembly;
            ScanAssembly(util_assembly, reptile);

            //2、扫描本地DLL
            Assembly this_assembly = typeof(P700AppScannerImpl).Assembly;
            ScanAssembly(this_assembly, reptile);

            //ApplicationFactory
            return new BaseApplicationFactory(reptile);
        }

    }

}
