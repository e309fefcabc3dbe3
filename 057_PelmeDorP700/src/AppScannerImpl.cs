/*
 * Builds the application factory by loading a fixed list of assemblies and passing each to the
 * inherited ScanAssembly, together with one shared reptile. Some assemblies are loaded by name
 * through Assembly.Load and the rest through a type they contain. The reptile collects the types
 * found across all scans. Only after the last scan is a BaseApplicationFactory created over it and
 * returned. A load or scan failure is logged and rethrown, so a caller gets either a factory built
 * after every listed assembly was scanned, or an exception.
 */
using Mimevan.Tools.Server;
using NLog;
using System;

namespace PelmeDor.P700
{
    /// <summary>
    /// 加载程序的程序扫描器
    /// </summary>
    public class AppScannerImpl : BaseAppScanner, IAppScanner
    {
        /// <summary>
        /// 扫描程序类型放入程序工厂反射器
        /// </summary>
        /// <returns>程序工厂</returns>
        public override IApplicationFactory Scan()
        {
            // The reptile collects factory types from every assembly scanned below; the factory
            // built at the end wraps what it holds once every scan has completed.
            var factoryReptile = new Mimevan.Tools.App.Local.BaseAppFactoryReptile();

            // One try covers every load, so the first assembly that fails to load or scan skips
            // all the ones after it, and the failure is passed on to the caller.
            try
            {
                //扫描SDK中的全局设备工厂类型到程序工厂反射器
                var globalSDKAssembly = System.Reflection.Assembly.Load("PelmeDor.Common.Resource");
                ScanAssembly(globalSDKAssembly, factoryReptile);

                // Assemblies named by string are resolved only at run time, so a missing one
                // throws from Assembly.Load here rather than failing the build.
                var globalSDKAssembly2 = System.Reflection.Assembly.Load("PelmeDor.Common.Position");
                ScanAssembly(globalSDKAssembly2, factoryReptile);

                var networkAssembly = System.Reflection.Assembly.Load("TorvoLin.Common.Network");
                ScanAssembly(networkAssembly, factoryReptile);

                // Reaching the assembly through a type it declares needs a compile-time reference
                // to it, and no lookup by name takes place.
                var globalSDKAssembly3 = typeof(PelmeDor.Common.CALVOMEX.GlobalAModule).Assembly;
                ScanAssembly(globalSDKAssembly3, factoryReptile);

                var globalSDKAssembly4 = System.Reflection.Assembly.Load("PelmeDor.Common.Global.B");
                ScanAssembly(globalSDKAssembly4, factoryReptile);

                var globalSDKAssembly5 = System.Reflection.Assembly.Load("PelmeDor.Common.Global.C");
                ScanAssembly(globalSDKAssembly5, factoryReptile);

                var globalSDKAssembly6 = System.Reflection.Assembly.Load("PelmeDor.Common.Global.D");
                ScanAssembly(globalSDKAssembly6, factoryReptile);

                var globalSDKMemoryAssembly = System.Reflection.Assembly.Load("PelmeDor.Common.Memory");
                ScanAssembly(globalSDKMemoryAssembly, factoryReptile);

                var memoryPointerAssembly = System.Reflection.Assembly.Load("PelmeDor.Common.Memory.Pointer");
                ScanAssembly(memoryPointerAssembly, factoryReptile);

                var memoryAssembly = System.Reflection.Assembly.Load("PelmeDor.Common.Memory.B");
                ScanAssembly(memoryAssembly, factoryReptile);

                var systemVariablesAssembly = typeof(PelmeDor.Common.SystemVariablesModule).Assembly;
                ScanAssembly(systemVariablesAssembly, factoryReptile);

                var userVariablesAssembly = typeof(PelmeDor.Common.UserVariablesModule).Assembly;
                ScanAssembly(userVariablesAssembly, factoryReptile);

                var channelAssembly = typeof(ChannelModule).Assembly;
                ScanAssembly(channelAssembly, factoryReptile);

                var cpuAssembly = typeof(CPUModule).Assembly;
                ScanAssembly(cpuAssembly, factoryReptile);

                var dpAssembly = typeof(PelmeDor.Common.DPModule).Assembly;
                ScanAssembly(dpAssembly, factoryReptile);

                var mbsAssembly = typeof(PelmeDor.Common.MBSModule).Assembly;
                ScanAssembly(mbsAssembly, factoryReptile);

                var gsdAssembly = typeof(PelmeDor.Common.GSD.GSDModule).Assembly;
                ScanAssembly(gsdAssembly, factoryReptile);

                var gsdProjectAssembly = typeof(PelmeDor.Common.GSD.Project.GSDProjectModule).Assembly;
                ScanAssembly(gsdProjectAssembly, factoryReptile);

                var profinetAssembly = typeof(PelmeDor.Common.ProfiNetModule).Assembly;
                ScanAssembly(profinetAssembly, factoryReptile);

                var p700mbsAssembly = typeof(P700MBSModule).Assembly;
                ScanAssembly(p700mbsAssembly, factoryReptile);

                var modbusAssembly = typeof(PelmeDor.Common.ModBusModule).Assembly;
                ScanAssembly(modbusAssembly, factoryReptile);

                // The scanner's own assembly is included too, so types declared next to this class
                // in it also reach the reptile.
                var selfAssembly = typeof(AppScannerImpl).Assembly;
                ScanAssembly(selfAssembly, factoryReptile);
            }
            catch (System.Exception e)
            {
                // The failure is logged and rethrown; no factory is built from a partial scan.
                log.Error(e, "类型扫描失败");
                throw;
            }

            // 构造类型工厂
            BaseApplicationFactory applicationFactory = new BaseApplicationFactory(factoryReptile);

            // Scan builds a new reptile and factory on every call; nothing is cached between
            // calls.
            return applicationFactory;
        }

        /// <summary>
        /// One static logger for the class, used only by the catch in Scan.
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();
    }
}
