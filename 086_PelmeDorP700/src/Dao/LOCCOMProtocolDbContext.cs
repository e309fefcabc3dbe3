/*
 * Registers a SQLite data context for LOCCOMProtocolEntity rows, the loc_com_protocols table,
 * under the name LOCCOMProtocolDbContext.
 */
using Mimevan.Tools.DataBase.SQLite;
using Mimevan.Tools.Db.Local;
using System;
using PelmeDor.P700.Entity;

namespace PelmeDor.P700.Dao
{
    [AppRepository(Names = new string[] { "LOCCOMProtocolDbContext" }, Types = new Type[] { typeof(LOCCOMProtocolDbContext) })]
    public class LOCCOMProtocolDbContext : BaseSQLiteDbContext<LOCCOMProtocolEntity> { }
}
