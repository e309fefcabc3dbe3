using Mimevan.Tools.App.Local;
using Mimevan.Tools.Db.Local;
using Mimevan.Tools.DataBase.SQLite;
using PelmeDor.P600.Entity;

namespace PelmeDor.P600.Dao
{
    /// <summary>
    /// 项目数据库
    /// </summary>
    [AppRepository(Name = "ProjectDbContext", Type = typeof(ProjectDbContext))]
    public class ProjectDbContext : BaseSQLiteDbContext<ProjectEntity>
    {

    }
}
