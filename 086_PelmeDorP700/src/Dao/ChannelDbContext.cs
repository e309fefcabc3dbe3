/*
 * Registers a SQLite data context for ChannelEntity rows, the channels table, under the repository
 * name ChannelDbContext. All of its behavior comes from the base class.
 */
using Mimevan.Tools.DataBase.SQLite;
using Mimevan.Tools.Db.Local;
using System;
using PelmeDor.P700.Entity;

namespace PelmeDor.P700.Dao
{
    [AppRepository(Names = new string[] { "ChannelDbContext" }, Types = new Type[] { typeof(ChannelDbContext) })]
    public class ChannelDbContext : BaseSQLiteDbContext<ChannelEntity> { }
}
