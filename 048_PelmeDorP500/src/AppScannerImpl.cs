/*
 * Builds the application factory by walking a fixed list of assemblies and passing each one,
 * together with a single shared reptile, to the base class's ScanAssembly. It then wraps that
 * reptile in a BaseApplicationFactory. Assemblies are reached in two ways: by name through
 * Assembly.Load, or through the Assembly property of a type this project references. The whole
 * scan runs inside one try block, so the first assembly that fails to load or scan ends the call
 * with the logged exception and no factory is returned.
 */
using Mimevan.Tools.Server;
using Mimevan.Tools.App.Local;
using NLog;
using System;
using System.Reflection;
using PelmeDor.Common;
using PelmeDor.Common.CALVOMEX;

namespace PelmeDor.P500
{
    /// <summary>
    /// Scan is the only member here; the per-assembly scanning is inherited from BaseAppScanner.
    /// </summary>
    public class AppScannerImpl : BaseAppScanner, IAppScanner
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        public override IApplicationFactory Scan()
        {
            // One reptile collects the results of every ScanAssembly call below. The same instance
            // is then handed to the factory, so all scanned assemblies end up in one factory.
            IAppFactoryReptile reptile = new BaseAppFactoryReptile();
            try
            {
                // Assembly.Load with a plain name resolves through the normal probing rules and
                // throws, for example FileNotFoundException, when the assembly cannot be found;
                // the catch below then logs and rethrows it.
                Assembly assembly = Assembly.Load("PelmeDor.Common.Resource");
                base.ScanAssembly(assembly, reptile);
                assembly = Assembly.Load("PelmeDor.Common.Position");
                base.ScanAssembly(assembly, reptile);
                assembly = Assembly.Load("TorvoLin.Common.Network");
                base.ScanAssembly(assembly, reptile);
                // Taking the assembly from typeof needs no lookup by name, because the type
                // reference already ties this project to that assembly at compile time.
                assembly = typeof(GlobalAModule).Assembly;
                base.ScanAssembly(assembly, reptile);
                assembly = Assembly.Load("PelmeDor.Common.Global.B");
                base.ScanAssembly(assembly, reptile);
                assembly = Assembly.Load("PelmeDor.Common.Global.C");
                base.ScanAssembly(assembly, reptile);
                assembly = Assembly.Load("PelmeDor.Common.Global.D");
                base.ScanAssembly(assembly, reptile);
                assembly = Assembly.Load("PelmeDor.Common.Memory");
                base.ScanAssembly(assembly, reptile);
                assembly = Assembly.Load("PelmeDor.Common.Memory.Pointer");
                base.ScanAssembly(assembly, reptile);
                assembly= Assembly.Load("PelmeDor.Common.Memory.B");
                base.ScanAssembly(assembly, reptile);
                assembly = typeof(SystemVariablesModule).Assembly;
                base.ScanAssembly(assembly, reptile);
                assembly = typeof(UserVariablesModule).Assembly;
                base.ScanAssembly(assembly, reptile);
                assembly = typeof(MQTTModule).Assembly;
                base.ScanAssembly(assembly, reptile);
                assembly = typeof(MQTTIntegrationModule).Assembly;
                base.ScanAssembly(assembly, reptile);
                assembly = typeof(MQTTAliyunModule).Assembly;
                base.ScanAssembly(assembly, reptile);
                assembly = typeof(MQTTAzureModule).Assembly;
                base.ScanAssembly(assembly, reptile);
                assembly = typeof(MQTTDefaultModule).Assembly;
                base.ScanAssembly(assembly, reptile);
                assembly = typeof(MQTTOneNetModule).Assembly;
                base.ScanAssembly(assembly, reptile);
                assembly = typeof(MQTTZallanexModule).Assembly;
                base.ScanAssembly(assembly, reptile);
                assembly = typeof(MQTTSytavikModule).Assembly;
                base.ScanAssembly(assembly, reptile);
                assembly = typeof(ChannelModule).Assembly;
                base.ScanAssembly(assembly, reptile);
                assembly = typeof(CPUModule).Assembly;
                base.ScanAssembly(assembly, reptile);
                assembly = typeof(P500PLCModule).Assembly;
                base.ScanAssembly(assembly, reptile);
                assembly = typeof(CustomHardwareModule).Assembly;
                base.ScanAssembly(assembly, reptile);
                assembly = typeof(MBSModule).Assembly;
                base.ScanAssembly(assembly, reptile);
                assembly = typeof(ModBusModule).Assembly;
                base.ScanAssembly(assembly, reptile);
                assembly = typeof(PLCModule).Assembly;
                base.ScanAssembly(assembly, reptile);
                // The project's own assembly is scanned last, after all the shared ones.
                assembly = typeof(AppScannerImpl).Assembly;
                base.ScanAssembly(assembly, reptile);
            }
            catch (Exception ex)
            {
                // The error is logged and rethrown; no factory is built from a partial scan.
                log.Error(ex, "类型扫描失败");
                throw;
            }
            // Reached only when every scan above finished without throwing.
            BaseApplicationFactory factoryImpl = new BaseApplicationFactory(reptile);
            return factoryImpl;
        }
    }
}
