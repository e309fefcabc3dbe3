/*
 * Exposes add, delete and open of the simulator as an application service. Each call is forwarded
 * unchanged to the injected DataLinkSimulatorService, with debug log lines before and after.
 */
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using PelmeDor.Simulation.Entity;
using Mimevan.Tools.DataBase.Dao;
using Mimevan.Tools.App.Local;

namespace PelmeDor.Simulation.Service.Impl {
    /// <summary>
    /// 服务
    /// </summary>
    [AppServiceAttribute(Name = "SimulatorBusinessService", Type = typeof(ISimulatorBusinessService))]
    public class SimulatorBusinessServiceImpl : ISimulatorBusinessService {

        /// <summary>
        /// 日志
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 模拟器对应硬件设备的服务
        /// </summary>
        [AppResourceAttribute("DataLinkSimulatorService")]
        public IDataLinkSimulatorService SimulatorService;

        /// <summary>
        /// 添加模拟器
        /// </summary>
        /// <param name="param"></param>
        public void AddSimulator(JToken param) {
            log.Debug("添加模拟器...");
            // param is passed through untouched, so the Name and Category checks and the reopen
            // happen in DataLinkSimulatorService.AddSimulator.
            SimulatorService.AddSimulator(param);
            log.Debug("添加完成");
        }

        /// <summary>
        /// 删除模拟器
        /// </summary>
        /// <param name="param"></param>
        public void DeleteSimulator(string param) {
            log.Debug("删除模拟器...");
            // The delegate ignores a null or empty id and then skips the reopen.
            SimulatorService.DeleteSimulator(param);
            log.Debug("删除完成");
        }

        /// <summary>
        /// 打开模拟器
        /// </summary>
        public void OpenSimulator() {
            log.Debug("打开模拟器...");
            // SimulatorService must be injected before any of these calls, because it is used
            // without a null check.
            SimulatorService.OpenSimulator();
            log.Debug("打开完成");
        }

    }
}
