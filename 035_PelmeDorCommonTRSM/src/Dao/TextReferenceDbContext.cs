/*
 * Binds TextReferenceEntity to the SQLite base context and registers it as a repository under its
 * own class name.
 */
using Mimevan.Tools.Db.Local;
using static PelmeDor.Common.TRSM.TextResourceModule;
using Mimevan.Tools.DataBase.SQLite;
using PelmeDor.Common.TRSM.Entity;

namespace PelmeDor.Common.TRSM.Dao {

    [AppRepository(Name = nameof(TextReferenceDbContext), Type = typeof(TextReferenceDbContext))]
    public class TextReferenceDbContext : BaseSQLiteDbContext<TextReferenceEntity> {
    }

}
