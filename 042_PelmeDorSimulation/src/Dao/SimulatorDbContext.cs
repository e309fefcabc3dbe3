using Mimevan.Tools.App.Local;
using Mimevan.Tools.DataBase.Dao;
using Mimevan.Tools.Db.Local;
using Mimevan.Tools.DataBase.SQLite;
using System;
using PelmeDor.Simulation.Entity;
using Mimevan.Tools.Config.Local;

namespace PelmeDor.Simulation.Dao {
    /// <summary>
    /// 模拟器数据库上下文实现
    /// </summary>
    [AppRepositoryAttribute(Name = "SimulatorDbContext", Type = typeof(SimulatorDbContext))]
    public class SimulatorDbContext : BaseSQLiteDbContext<SimulatorEntity> {
        
        /// <summary>
        /// 构造函数
        /// </summary>
        public SimulatorDbContext() {

        }

    }
}
