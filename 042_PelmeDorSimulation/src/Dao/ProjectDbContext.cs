using Mimevan.Tools.App.Local;
using Mimevan.Tools.DataBase.Dao;
using Mimevan.Tools.Db.Local;
using Mimevan.Tools.DataBase.SQLite;
using System;
using PelmeDor.Simulation.Entity;
using Mimevan.Tools.Config.Local;

namespace PelmeDor.Simulation.Dao {
    /// <summary>
    /// 项目数据库上下文实现
    /// </summary>
    [AppRepositoryAttribute(Name = "ProjectDbContext", Type = typeof(ProjectDbContext))]
    public class ProjectDbContext : BaseSQLiteDbContext<ProjectEntity> {

        /// <summary>
        /// 构造函数
        /// </summary>
        public ProjectDbContext() {
        }
    }
}
