/*
 * Binds DPDeviceEntity to the SQLite context base, registered under its own class name and type.
 */
using Mimevan.Tools.Db.Local;
using Mimevan.Tools.DataBase.SQLite;
using PelmeDor.Common.Entity;

namespace PelmeDor.Common.Dao
{
    [AppRepositoryAttribute(Names = new[] { "DPDeviceDbContext" }, Types = new[] { typeof(DPDeviceDbContext) })]
    public class DPDeviceDbContext : BaseSQLiteDbContext<DPDeviceEntity>
    {
    }
}
