using System.Reflection;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Server;
using ValriNia.Common;

namespace ValriNia.P500
{
    public class P500AppScannerImpl : BaseAppScanner, IAppScanner
    {
        #region IAppScanner Members

        /// <summary>
        /// Collects the app factories from two assemblies into one reptile.
        /// </summary>
        public override IApplicationFactory Scan()
        {
            IAppFactoryReptile appFactoryReptile = new BaseAppFactoryReptile();

            // The assembly that holds DHCPModule (ValriNia.Common) is scanned first, then this plug-in's own assembly.
            // Both feed the same reptile.
            Assembly assembly = typeof(DHCPModule).Assembly;
            ScanAssembly(assembly, appFactoryReptile);

            assembly = typeof(P500AppScannerImpl).Assembly;
            ScanAssembly(assembly, appFactoryReptile);


            return new BaseApplicationFactory(appFactoryReptile);
        }
        #endregion
    }
}
