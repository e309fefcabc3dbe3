/*
 * Registers a SQLite data context for MBSVariableEntity under the name MBSVariableDbContext,
 * adding nothing to its base class.
 */
using Mimevan.Tools.Db.Local;
using Mimevan.Tools.DataBase.SQLite;
using System;
using System.Data.Linq;
using PelmeDor.Common.Entity;

namespace PelmeDor.Common.Dao
{
    [AppRepository(Name = "MBSVariableDbContext", Type = typeof(MBSVariableDbContext))]
    public class MBSVariableDbContext : BaseSQLiteDbContext<MBSVariableEntity>
    {
    }
}
