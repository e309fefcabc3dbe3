/*
 * Builds the application factory by scanning two assemblies into one shared reptile and then
 * wrapping that reptile in a BaseApplicationFactory. The first assembly is the one that holds
 * TorvoLin.APIModule, and the second is the one that holds APIModule.
 */
using System.Reflection;
using Mimevan.Tools.Server;
using Mimevan.Tools.App.Local;

namespace PelmeDor
{
    /// <summary>
    /// 应用扫描器实现
    /// </summary>
    public class TAppScannerImpl : BaseAppScanner, IAppScanner
    {
        public override IApplicationFactory Scan()
        {
            IAppFactoryReptile appFactoryReptile = new BaseAppFactoryReptile();

            //LIB
            Assembly libModuleAssembly = typeof(TorvoLin.APIModule).Assembly;
            ScanAssembly(libModuleAssembly, appFactoryReptile);

            // Both scans feed the same reptile, so the factory built below sees everything found
            // in both assemblies.
            Assembly moduleAssembly = typeof(APIModule).Assembly;
            ScanAssembly(moduleAssembly, appFactoryReptile);

            BaseApplicationFactory appFactory = new BaseApplicationFactory(appFactoryReptile);
            return appFactory;
        }
    }
}
