using Mimevan.Tools.App.Local;
using Mimevan.Tools.Db.Local;
using Mimevan.Tools.DataBase.SQLite;
using PelmeDor.P600.Entity;

namespace PelmeDor.P600.Dao
{
    /// <summary>
    /// ETH口数据库
    /// </summary>
    [AppRepository(Name = "ETHPortDbContext", Type = typeof(ETHPortDbContext))]
    public class ETHPortDbContext : BaseSQLiteDbContext<ETHPortEntity>
    {

    }
}
