/*
 * Registers a SQLite data context for MBSTCPProtocolEntity under the name MBSTCPProtocolDbContext,
 * adding nothing to its base class.
 */
using Mimevan.Tools.Db.Local;
using Mimevan.Tools.DataBase.SQLite;
using System;
using System.Data.Linq;
using PelmeDor.Common.Entity;

namespace PelmeDor.Common.Dao
{
    [AppRepository(Name = "MBSTCPProtocolDbContext", Type = typeof(MBSTCPProtocolDbContext))]
    public class MBSTCPProtocolDbContext : BaseSQLiteDbContext<MBSTCPProtocolEntity>
    {

    }
}
