/*
 * Builds the application factory by passing a fixed list of assemblies, one after another, to a
 * single BaseAppFactoryReptile collector and then wrapping that collector in a
 * BaseApplicationFactory. Some assemblies are loaded by name at run time and others are reached
 * through a type they contain. Each ScanAssembly call adds to the same collector, in the order
 * written.
 */
using System.Reflection;

namespace PelmeDor.P600
{
    using Mimevan.Tools.App.Local;
    using Mimevan.Tools.Server;
    using PelmeDor.Common.CALVOMEX;

    /// <summary>
    /// TCP应用程序引用的组件一般来说有两种类型
    ///     一种是类型引用
    ///     一种是组件引用
    ///  类型引用: 这种组件的引用是当类型在组件中,但构建IOC容器的时候不在用此组件;这种引用是可以直接在代码中使用的
    ///  
    ///  组件引用: 这种引用是运行时使用的,在Application中被构建使用
    /// </summary>
    public class AppScannerImpl : BaseAppScanner, IAppScanner
    {
        /// <summary>
        /// Every call builds a new collector and a new factory, so nothing from an earlier scan is
        /// reused.
        /// </summary>
        public override IApplicationFactory Scan()
        {
            var dllaToBScanner = new BaseAppFactoryReptile();
            {
                // Assembly.Load with a plain name throws if the assembly cannot be found, so one
                // missing assembly stops Scan before any factory is returned.
                var assemblyA = Assembly.Load("PelmeDor.Common.Resource");
                ScanAssembly(assemblyA, dllaToBScanner);

                var assemblyB = Assembly.Load("PelmeDor.Common.Position");
                ScanAssembly(assemblyB, dllaToBScanner);
                var assemblyNetworkUtils = Assembly.Load("TorvoLin.Common.Network");
                ScanAssembly(assemblyNetworkUtils, dllaToBScanner);

                // Taking the assembly from a type resolves it through the compile-time reference;
                // the type serves only to pick the assembly to scan.
                var assemblyCALVOMEX = typeof(GlobalAModule).Assembly;
                ScanAssembly(assemblyCALVOMEX, dllaToBScanner);
                var AssemblyGlobal = Assembly.Load("PelmeDor.Common.Global.B");
                ScanAssembly(AssemblyGlobal, dllaToBScanner);
                var AssemblyGlobalC = Assembly.Load("PelmeDor.Common.Global.C");
                ScanAssembly(AssemblyGlobalC, dllaToBScanner);
                var AssemblyGlobalD = Assembly.Load("PelmeDor.Common.Global.D");
                ScanAssembly(AssemblyGlobalD, dllaToBScanner);

                var assemblyMemory = Assembly.Load("PelmeDor.Common.Memory");
                ScanAssembly(assemblyMemory, dllaToBScanner);
                var assemblyMemoryPointer = Assembly.Load("PelmeDor.Common.Memory.Pointer");
                ScanAssembly(assemblyMemoryPointer, dllaToBScanner);
                var AssemblyPointer = Assembly.Load("PelmeDor.Common.Memory.B");
                ScanAssembly(AssemblyPointer, dllaToBScanner);

                var assemblySystemVariables = typeof(PelmeDor.Common.SystemVariablesModule).Assembly;
                ScanAssembly(assemblySystemVariables, dllaToBScanner);
                var assemblyUserVariables = typeof(PelmeDor.Common.UserVariablesModule).Assembly;
                ScanAssembly(assemblyUserVariables, dllaToBScanner);

                var assemblyMBS = typeof(PelmeDor.Common.MBSModule).Assembly;
                ScanAssembly(assemblyMBS, dllaToBScanner);
                var assemblyP600MBA = typeof(P600MBSModule).Assembly;
                ScanAssembly(assemblyP600MBA, dllaToBScanner);
                var assemblyDCP = typeof(TorvoLin.P600.TDCPModule).Assembly;
                ScanAssembly(assemblyDCP, dllaToBScanner);
                var assemblyGSD = typeof(PelmeDor.Common.GSD.GSDModule).Assembly;
                ScanAssembly(assemblyGSD, dllaToBScanner);
                var assemblyGSDProject = typeof(PelmeDor.Common.GSD.Project.GSDProjectModule).Assembly;
                ScanAssembly(assemblyGSDProject, dllaToBScanner);
                var assemblyProfiNet = typeof(PelmeDor.Common.ProfiNetModule).Assembly;
                ScanAssembly(assemblyProfiNet, dllaToBScanner);

                var assemblyChannel = typeof(ChannelModule).Assembly;
                ScanAssembly(assemblyChannel, dllaToBScanner);

                var assemblyP600 = typeof(P600Module).Assembly;
                ScanAssembly(assemblyP600, dllaToBScanner);
            }
            // The factory gets the collector only after every scan has run, so it sees the
            // combined result of all the assemblies above.
            return new BaseApplicationFactory(dllaToBScanner);
        }
    }
}
