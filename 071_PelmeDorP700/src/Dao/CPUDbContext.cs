using System;
using Mimevan.Tools.Db.Local;
using Mimevan.Tools.DataBase.SQLite;
using PelmeDor.P700.Entity;

namespace PelmeDor.P700.Dao
{
    /// <summary>
    /// CPU表数据库处理.
    /// </summary>
    [AppRepository(Names = new string[] {"CPUDbContext"}, Types = new Type[] {typeof(CPUDbContext)})]
    public class CPUDbContext : BaseSQLiteDbContext<CPUEntity>
    {
    }
}
