/*
 * Registers a SQLite data context for ChannelGroupHubEntity rows (table channel_group_hubs), and
 * the generic base class supplies all behavior.
 */
using System;
using Mimevan.Tools.Db.Local;
using Mimevan.Tools.DataBase.SQLite;
using PelmeDor.P600.Entity;

namespace PelmeDor.P600.Dao
{
    [AppRepository(Name = "ChannelGroupHubDbContext", Type = typeof(ChannelGroupHubDbContext))]
    public class ChannelGroupHubDbContext : BaseSQLiteDbContext<ChannelGroupHubEntity>
    {
    }
}
