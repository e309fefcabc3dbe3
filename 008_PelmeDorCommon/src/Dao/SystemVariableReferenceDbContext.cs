using Mimevan.Tools.Db.Local;
using Mimevan.Tools.DataBase.SQLite;
using PelmeDor.Common.Entity;

namespace PelmeDor.Common.Dao
{
    /// <summary>
    /// 系统变量数据访问上下文
    /// </summary>
    [AppRepository(Name = "SystemVariableReferenceDbContext", Type = typeof(SystemVariableReferenceDbContext))]
    public class SystemVariableReferenceDbContext : BaseSQLiteDbContext<SystemVariableReferenceEntity>
    {

    }
}
