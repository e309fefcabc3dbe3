using System;
using Mimevan.Tools.Db.Local;
using Mimevan.Tools.DataBase.SQLite;
using PelmeDor.P700.Entity;

namespace PelmeDor.P700.Dao
{
    /// <summary>
    /// COM端口表数据库处理.
    /// </summary>
    [AppRepository(Names = new string[] {"COMPortDbContext"}, Types = new Type[] {typeof(COMPortDbContext)})]
    public class COMPortDbContext : BaseSQLiteDbContext<COMPortEntity>
    {
    }
}
