/*
 * Registers a SQLite data context for LOCEntity rows (table locs), and the base class supplies all
 * its behavior.
 */
using System;
using Mimevan.Tools.Db.Local;
using Mimevan.Tools.DataBase.SQLite;
using PelmeDor.P600.Entity;

namespace PelmeDor.P600.Dao
{
    [AppRepository(Name = "LOCDbContext", Type = typeof(LOCDbContext))]
    public class LOCDbContext : BaseSQLiteDbContext<LOCEntity>
    {
    }
}
