using System;
using Mimevan.Tools.Db.Local;
using Mimevan.Tools.DataBase.SQLite;
using PelmeDor.P700.Entity;

namespace PelmeDor.P700.Dao
{
    /// <summary>
    /// 工程数据库上下文类
    /// </summary>
    [AppRepositoryAttribute(Name = "ProjectDbContext", Type = typeof(ProjectDbContext))]
    public class ProjectDbContext : BaseSQLiteDbContext<ProjectEntity>
    {
    }
}
