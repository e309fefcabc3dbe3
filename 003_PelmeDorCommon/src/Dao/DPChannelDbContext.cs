/*
 * Binds DPChannelEntity to the SQLite context base, registered under its own class name and type.
 */
using Mimevan.Tools.Db.Local;
using Mimevan.Tools.DataBase.SQLite;
using PelmeDor.Common.Entity;

namespace PelmeDor.Common.Dao
{
    [AppRepositoryAttribute(Names = new[] { "DPChannelDbContext" }, Types = new[] { typeof(DPChannelDbContext) })]
    public class DPChannelDbContext : BaseSQLiteDbContext<DPChannelEntity>
    {
    }
}
