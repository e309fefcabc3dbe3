using System;
using Mimevan.Tools.Db.Local;
using Mimevan.Tools.DataBase.SQLite;
using PelmeDor.P700.Entity;

namespace PelmeDor.P700.Dao
{
    /// <summary>
    /// ETH端口表数据库处理.
    /// </summary>
    [AppRepository(Names = new string[] {"ETHPortDbContext"}, Types = new Type[] {typeof(ETHPortDbContext)})]
    public class ETHPortDbContext : BaseSQLiteDbContext<ETHPortEntity>
    {
    }
}
