using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Simulation.Service {
    /// <summary>
    /// 模拟器配置
    /// </summary>
    public interface ISimulatorConfigService : IAppService {

        /// <summary>
        /// 获取模拟器列表
        /// </summary>
        /// <returns></returns>
        JArray GetSimulatorList();

        /// <summary>
        /// 获取模拟器
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        JToken GetSimulatorByName(string param);

        /// <summary>
        /// 根据设备获取模拟器
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        JToken GetSimulatorByDevice(string param);
    }
}
