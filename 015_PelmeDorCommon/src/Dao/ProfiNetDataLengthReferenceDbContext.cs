/*
 * Declares the repository class for ProfiNetDataLengthReferenceEntity rows on the SQLite base
 * context, with AppRepository giving its class name and type.
 */
using Mimevan.Tools.DataBase.SQLite;
using PelmeDor.Common.Entity;

namespace PelmeDor.Common.Dao
{
    [Mimevan.Tools.Db.Local.AppRepository(Name = nameof(ProfiNetDataLengthReferenceDbContext), Type = typeof(ProfiNetDataLengthReferenceDbContext))]
    public class ProfiNetDataLengthReferenceDbContext : BaseSQLiteDbContext<ProfiNetDataLengthReferenceEntity>{ }
}
