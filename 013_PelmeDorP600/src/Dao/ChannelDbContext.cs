/*
 * Registers a SQLite data context for ChannelEntity rows, and the generic base class supplies all
 * of its behavior.
 */
using System;
using Mimevan.Tools.Db.Local;
using Mimevan.Tools.DataBase.SQLite;
using PelmeDor.P600.Entity;

namespace PelmeDor.P600.Dao
{
    [AppRepository(Name = "ChannelDbContext", Type = typeof(ChannelDbContext))]
    public class ChannelDbContext : BaseSQLiteDbContext<ChannelEntity>
    {
    }
}
