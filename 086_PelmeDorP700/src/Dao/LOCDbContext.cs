/*
 * Registers a SQLite data context for LOCEntity rows, the locs table, under the name LOCDbContext.
 */
using Mimevan.Tools.DataBase.SQLite;
using Mimevan.Tools.Db.Local;
using System;
using PelmeDor.P700.Entity;

namespace PelmeDor.P700.Dao
{
    [AppRepository(Names = new string[] { "LOCDbContext" }, Types = new Type[] { typeof(LOCDbContext) })]
    public class LOCDbContext : BaseSQLiteDbContext<LOCEntity> { }
}
