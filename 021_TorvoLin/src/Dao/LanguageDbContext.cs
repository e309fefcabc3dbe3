/*
 * Registers an SQLite database context typed to LanguageEntity; all of its behaviour comes from
 * the generic base class.
 */
using Mimevan.Tools.DataBase.Dao;
using Mimevan.Tools.DataBase.SQLite;
using Mimevan.Tools.Db.Local;

namespace TorvoLin.Dao {
    [AppRepository(Name = "LanguageDbContext", Type = typeof(LanguageDbContext))]
    public class LanguageDbContext : BaseSQLiteDbContext<TorvoLin.Entity.LanguageEntity> {

    }
}
