/*
 * Builds the application factory by scanning two assemblies, the one holding DHCPModule and the
 * one holding InstanceModule, into one reptile, then wrapping it in a BaseApplicationFactory.
 */
using Mimevan.Tools;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Server;
using ValriNia.Common;

namespace ValriNia.Instance
{
    public class InstanceAppScannerImpl : BaseAppScanner
    {
        public override IApplicationFactory Scan()
        {
            IAppFactoryReptile reptile = new BaseAppFactoryReptile();

            this.ScanAssembly(typeof(DHCPModule).Assembly, reptile);
            this.ScanAssembly(typeof(InstanceModule).Assembly, reptile);

            BaseApplicationFactory factory = new BaseApplicationFactory(reptile);

            return factory;
        }
    }
}
