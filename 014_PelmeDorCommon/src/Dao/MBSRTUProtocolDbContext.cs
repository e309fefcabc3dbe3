/*
 * Registers a SQLite data context for MBSRTUProtocolEntity under the name MBSRTUProtocolDbContext,
 * adding nothing to its base class.
 */
using Mimevan.Tools.Db.Local;
using Mimevan.Tools.DataBase.SQLite;
using System;
using System.Data.Linq;
using PelmeDor.Common.Entity;

namespace PelmeDor.Common.Dao
{
    [AppRepository(Name = "MBSRTUProtocolDbContext", Type = typeof(MBSRTUProtocolDbContext))]
    public class MBSRTUProtocolDbContext : BaseSQLiteDbContext<MBSRTUProtocolEntity>
    {
    }
}
