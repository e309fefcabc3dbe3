/*
 * Builds an application factory from the beans found by scanning two assemblies: first the
 * TorvoLin library, then this module, each located through its own APIModule type.
 */
using System.Reflection;
using Mimevan.Tools.Server;
using TorvoLin;
using Mimevan.Tools.App.Local;

namespace ValriNia
{
    /// <summary>
    /// 应用扫描器实现
    /// </summary>
    public class TAppScannerImpl : BaseAppScanner , IAppScanner, ITAppScanner
    {
        public override IApplicationFactory Scan()
        {
            IAppFactoryReptile appFactoryReptile = new BaseAppFactoryReptile();

            //LIB
            Assembly libModuleAssembly = typeof(TorvoLin.APIModule).Assembly;
            ScanAssembly(libModuleAssembly, appFactoryReptile);

            Assembly moduleAssembly = typeof(APIModule).Assembly;
            ScanAssembly(moduleAssembly, appFactoryReptile);

            BaseApplicationFactory appFactory = new BaseApplicationFactory(appFactoryReptile);
            return appFactory;
        }
    }
}
