/*
 * Registers a SQLite data context for ChannelGroupEntity rows, the channel_groups table, under the
 * name ChannelGroupDbContext. It adds nothing to the base class.
 */
using Mimevan.Tools.DataBase.SQLite;
using Mimevan.Tools.Db.Local;
using System;
using PelmeDor.P700.Entity;

namespace PelmeDor.P700.Dao
{
    [AppRepository(Names = new string[] { "ChannelGroupDbContext" }, Types = new Type[] { typeof(ChannelGroupDbContext) })]
    public class ChannelGroupDbContext : BaseSQLiteDbContext<ChannelGroupEntity> { }
}
