/*
 * Registers a SQLite data context for MBSPropertyEntity under the name MBSPropertyDbContext,
 * adding nothing to BaseSQLiteDbContext.
 */
using Mimevan.Tools.Db.Local;
using Mimevan.Tools.DataBase.SQLite;
using System;
using System.Data.Linq;
using PelmeDor.Common.Entity;

namespace PelmeDor.Common.Dao
{
    [AppRepository(Name = "MBSPropertyDbContext", Type = typeof(MBSPropertyDbContext))]
    public class MBSPropertyDbContext : BaseSQLiteDbContext<MBSPropertyEntity>
    {
    }
}
