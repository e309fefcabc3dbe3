/*
 * Exposes MemoryBlockEntity rows through the SQLite context base, adds no members of its own, and
 * registers itself under its own class type.
 */
using Mimevan.Tools.Db.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.DataBase.SQLite;

using PelmeDor.Common.TMMM.Entity;


namespace PelmeDor.Common.TMMM.Dao
{
    [AppRepository(Name = "MemoryBlockDbContext", Type = typeof(MemoryBlockDbContext))]
    public class MemoryBlockDbContext : BaseSQLiteDbContext<MemoryBlockEntity>
    {
    }
}
