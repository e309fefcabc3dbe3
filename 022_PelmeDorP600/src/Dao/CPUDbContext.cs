using Mimevan.Tools.App.Local;
using Mimevan.Tools.Db.Local;
using Mimevan.Tools.DataBase.SQLite;
using PelmeDor.P600.Entity;

namespace PelmeDor.P600.Dao
{
    /// <summary>
    /// CPU数据库
    /// </summary>
    [AppRepository(Name = "CPUDbContext", Type = typeof(CPUDbContext))]
    public class CPUDbContext : BaseSQLiteDbContext<CPUEntity>
    {

    }
}
