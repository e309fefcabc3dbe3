/*
 * Registers a SQLite data context for LOCCOMProtocolEntity rows (table loc_com_protocols), and the
 * base class supplies all its behavior.
 */
using System;
using Mimevan.Tools.Db.Local;
using Mimevan.Tools.DataBase.SQLite;
using PelmeDor.P600.Entity;

namespace PelmeDor.P600.Dao
{
    [AppRepository(Name = "LOCCOMProtocolDbContext", Type = typeof(LOCCOMProtocolDbContext))]
    public class LOCCOMProtocolDbContext : BaseSQLiteDbContext<LOCCOMProtocolEntity>
    {
    }
}
