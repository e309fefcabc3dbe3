/*
 * Builds the application factory by scanning two assemblies into one reptile, first the assembly
 * holding Util and then this plugin's own, and wraps the result in a BaseApplicationFactory.
 */
using System.Reflection;
using Mimevan.Tools.Server;
using Mimevan.Tools.App.Local;

using ValriNia.Common;

namespace ValriNia.Protocol.TUDP2019 {
    public class ProtocolAppScannerImpl : BaseAppScanner, IAppScanner {
        public override IApplicationFactory Scan() {
            IAppFactoryReptile appReptile = new BaseAppFactoryReptile();

            Assembly commonAssemblyIns = typeof(Util).Assembly;
            ScanAssembly(commonAssemblyIns, appReptile);

            Assembly protocolAssemblyIns = typeof(ProtocolAppScannerImpl).Assembly;
            ScanAssembly(protocolAssemblyIns, appReptile);

            var appFactoryIns = new BaseApplicationFactory(appReptile);
            return appFactoryIns;
        }
    }
}
