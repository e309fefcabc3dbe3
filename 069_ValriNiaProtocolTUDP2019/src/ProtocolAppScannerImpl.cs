/*
 * Builds this protocol's application factory by scanning two assemblies, the one holding
 * NetworkModule and the one holding TUDP2019Module, into a single reptile and wrapping it in a
 * BaseApplicationFactory.
 */
using System.Reflection;

using Mimevan.Tools.App.Local;
using Mimevan.Tools.Server;

using TorvoLin.Common.TATK;

namespace ValriNia.Protocol.TUDP2019
{
    public class ProtocolAppScannerImpl : BaseAppScanner, IAppScanner
    {
        #region IAppScanner 成员

        public override IApplicationFactory Scan()
        {
            IAppFactoryReptile factoryReptile = new BaseAppFactoryReptile();

            Assembly networkAssembly = typeof(NetworkModule).Assembly;
            ScanAssembly(networkAssembly, factoryReptile);

            Assembly moduleAssembly = typeof(TUDP2019Module).Assembly;
            ScanAssembly(moduleAssembly, factoryReptile);

            // Both scans have to finish first, because the factory is built from the reptile they
            // filled.
            BaseApplicationFactory factory = new BaseApplicationFactory(factoryReptile);

            return factory;
        }

        #endregion IAppScanner 成员
    }
}
