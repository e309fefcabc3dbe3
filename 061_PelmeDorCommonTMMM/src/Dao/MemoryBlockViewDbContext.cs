/*
 * Like MemoryBlockDbContext, but typed for MemoryBlockViewEntity, the narrower mapping of the same
 * memory_blocks table; it adds no members.
 */
using Mimevan.Tools.Db.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.DataBase.SQLite;

using PelmeDor.Common.TMMM.Entity;


namespace PelmeDor.Common.TMMM.Dao
{
    [AppRepository(Name = "MemoryBlockViewDbContext", Type = typeof(MemoryBlockViewDbContext))]
    public class MemoryBlockViewDbContext : BaseSQLiteDbContext<MemoryBlockViewEntity>
    {
    }
}
