using System;
using Mimevan.Tools.DataBase;
using ValriNia.Entity;
using Mimevan.Tools.Db.Local;
using Mimevan.Tools.DataBase.SQLite;

namespace ValriNia.Dao
{
    /// <summary>
    /// 語系檔資料庫
    /// </summary>
    public class LanguageDbContext : BaseSQLiteDbContext<LanguageEntity>
    {

    }
}
