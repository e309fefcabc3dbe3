/*
 * Registers a SQLite data context for ChannelStatusVariableEntity rows, the
 * channel_status_variables table, under the name ChannelStatusVariableDbContext. Its body is
 * empty.
 */
using Mimevan.Tools.DataBase.SQLite;
using Mimevan.Tools.Db.Local;
using System;
using PelmeDor.P700.Entity;

namespace PelmeDor.P700.Dao
{
    [AppRepository(Names = new string[] { "ChannelStatusVariableDbContext" }, Types = new Type[] { typeof(ChannelStatusVariableDbContext) })]
    public class ChannelStatusVariableDbContext : BaseSQLiteDbContext<ChannelStatusVariableEntity> { }
}
