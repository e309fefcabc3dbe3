/*
 * Binds DPChannelGroupEntity to the SQLite context base, registered under its own class name and
 * type.
 */
using Mimevan.Tools.Db.Local;
using Mimevan.Tools.DataBase.SQLite;
using PelmeDor.Common.Entity;

namespace PelmeDor.Common.Dao
{
    [AppRepositoryAttribute(Names = new[] { "DPChannelGroupDbContext" }, Types = new[] { typeof(DPChannelGroupDbContext) })]
    public class DPChannelGroupDbContext : BaseSQLiteDbContext<DPChannelGroupEntity>
    {
    }
}
