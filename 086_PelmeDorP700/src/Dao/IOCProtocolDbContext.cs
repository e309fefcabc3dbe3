/*
 * Registers a SQLite data context for IOCProtocolEntity rows, the ioc_protocols table keyed by
 * parent_id, under the name IOCProtocolDbContext.
 */
using Mimevan.Tools.DataBase.SQLite;
using Mimevan.Tools.Db.Local;
using System;
using PelmeDor.P700.Entity;

namespace PelmeDor.P700.Dao
{
    [AppRepository(Names = new string[] { "IOCProtocolDbContext" }, Types = new Type[] { typeof(IOCProtocolDbContext) })]
    public class IOCProtocolDbContext : BaseSQLiteDbContext<IOCProtocolEntity> { }
}
