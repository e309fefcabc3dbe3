
namespace PelmeDor.Simulation
{
    /// <summary>
    /// 模拟器的模块类，模块实现了应用和服务的注入和管理。
    /// </summary>
    public static class SimulatorModule
    {
        /// <summary>
        /// 获取模块的代号。
        /// </summary>
        /// <returns>模块的代号。</returns>
        public static int GetCode() =>
            //简单的根据程序的名字生成哈希码。
            typeof(SimulatorModule).Namespace.GetHashCode();
    }
}
