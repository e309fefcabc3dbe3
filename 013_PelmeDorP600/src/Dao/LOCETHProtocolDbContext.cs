/*
 * Registers a SQLite data context for LOCETHProtocolEntity rows (table loc_eth_protocols), and the
 * base class supplies all its behavior.
 */
using System;
using Mimevan.Tools.Db.Local;
using Mimevan.Tools.DataBase.SQLite;
using PelmeDor.P600.Entity;

namespace PelmeDor.P600.Dao
{
    [AppRepository(Name = "LOCETHProtocolDbContext", Type = typeof(LOCETHProtocolDbContext))]
    public class LOCETHProtocolDbContext : BaseSQLiteDbContext<LOCETHProtocolEntity>
    {
    }
}
