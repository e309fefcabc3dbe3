using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using Mimevan.Tools.Link.Local;

namespace PelmeDor.Simulation.Service {
    /// <summary>
    /// 模拟器主要业务
    /// </summary>
    public interface ISimulatorBusinessService : IAppService {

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
