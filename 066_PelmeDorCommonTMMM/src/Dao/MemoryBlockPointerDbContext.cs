/*
 * Registers a data context for pointer entities; its add, select and delete operations all come
 * from the generic base class.
 */
using Mimevan.Tools.Db.Local;
using Mimevan.Tools.DataBase.SQLite;
using PelmeDor.Common.TMMM.Entity;

namespace PelmeDor.Common.TMMM.Dao
{
    [AppRepository(Name = "MemoryBlockPointerDbContext", Type = typeof(MemoryBlockPointerDbContext))]
    public class MemoryBlockPointerDbContext : BaseSQLiteDbContext<MemoryBlockPointerEntity>
    {
    }
}
