/*
 * Registers a SQLite data context for ChannelGroupEntity rows (table channel_groups), and the
 * generic base class supplies all of its behavior.
 */
using System;
using Mimevan.Tools.Db.Local;
using Mimevan.Tools.DataBase.SQLite;
using PelmeDor.P600.Entity;

namespace PelmeDor.P600.Dao
{
    [AppRepository(Name = "ChannelGroupDbContext", Type = typeof(ChannelGroupDbContext))]
    public class ChannelGroupDbContext : BaseSQLiteDbContext<ChannelGroupEntity>
    {
    }
}
