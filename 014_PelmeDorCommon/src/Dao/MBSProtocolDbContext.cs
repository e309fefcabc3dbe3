/*
 * Registers a SQLite data context for MBSProtocolEntity under the name MBSProtocolDbContext,
 * adding nothing to BaseSQLiteDbContext.
 */
using Mimevan.Tools.Db.Local;
using Mimevan.Tools.DataBase.SQLite;
using System;
using System.Data.Linq;
using PelmeDor.Common.Entity;

namespace PelmeDor.Common.Dao
{
    [AppRepository(Name = "MBSProtocolDbContext", Type = typeof(MBSProtocolDbContext))]
    public class MBSProtocolDbContext : BaseSQLiteDbContext<MBSProtocolEntity>
    {

    }
}
