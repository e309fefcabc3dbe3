using Mimevan.Tools.App.Local;
using Mimevan.Tools.Server;
using System.Reflection;

namespace PelmeDor.Simulation
{
    /// <summary>
    /// 模拟器模块的扫描器实现类。
    /// </summary>
    public class AppScannerImpl : BaseAppScanner, IAppScanner
    {
        /// <summary>
        /// 扫描模块中定义的程序。
        /// 用于具体实现在继承<see cref="BaseAppScanner"/>后需要实现的方法。
        /// </summary>
        /// <returns>模块中定义的程序生成工厂。</returns>
        public override IApplicationFactory Scan()
        {
            //创建程序生成工厂收集器。
            IAppFactoryReptile reptile = new BaseAppFactoryReptile();
            //获取模块的程序集属性。
            Assembly thisAssembly = typeof(SimulatorModule).Assembly;
            //扫描该程序集。
            base.ScanAssembly(thisAssembly, reptile);
            //创建程序生成工厂，程序生成工厂会根据收集的信息用于生成程序的服务类和会话类。
            BaseApplicationFactory factory = new BaseApplicationFactory(reptile);
            //返回创建的程序生成工厂。
            return factory;
        }
    }
}
