using Mimevan.Tools.App.Local;
using Mimevan.Tools.Db.Local;
using Mimevan.Tools.DataBase.SQLite;
using PelmeDor.P600.Entity;

namespace PelmeDor.P600.Dao
{
    /// <summary>
    /// COM口数据库
    /// </summary>
    [AppRepository(Name = "COMPortDbContext", Type = typeof(COMPortDbContext))]
    public class COMPortDbContext : BaseSQLiteDbContext<COMPortEntity>
    {

    }
}
