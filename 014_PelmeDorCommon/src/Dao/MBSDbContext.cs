/*
 * Registers a SQLite data context for MBSEntity under the name MBSDbContext, adding nothing to its
 * base class.
 */
using Mimevan.Tools.Db.Local;
using Mimevan.Tools.DataBase.SQLite;
using System;
using System.Data.Linq;
using PelmeDor.Common.Entity;

namespace PelmeDor.Common.Dao
{
    [AppRepository(Name = "MBSDbContext", Type = typeof(MBSDbContext))]
    public class MBSDbContext : BaseSQLiteDbContext<MBSEntity>
    {

    }
}
