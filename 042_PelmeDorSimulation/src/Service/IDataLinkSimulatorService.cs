using Mimevan.Tools.Link.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.Simulation.Entity;

namespace PelmeDor.Simulation.Service {
    /// <summary>
    /// 模拟器对应硬件设备的服务
    /// </summary>
    public interface IDataLinkSimulatorService {

        /// <summary>
        /// 添加模拟器
        /// </summary>
        /// <param name="param"></param>
        void AddSimulator(JToken param);

        /// <summary>
        /// 删除模拟器
        /// </summary>
        /// <param name="param"></param>
        void DeleteSimulator(string param);

        /// <summary>
        /// 打开模拟器
        /// </summary>
        void OpenSimulator();
    }
}
