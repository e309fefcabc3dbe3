/*
 * Registers a SQLite data context for MBSRTUReferenceEntity under the name
 * MBSRTUReferenceDbContext, adding nothing to its base class.
 */
using Mimevan.Tools.Db.Local;
using Mimevan.Tools.DataBase.SQLite;
using System;
using System.Data.Linq;
using PelmeDor.Common.Entity;

namespace PelmeDor.Common.Dao
{
    [AppRepository(Name = "MBSRTUReferenceDbContext", Type = typeof(MBSRTUReferenceDbContext))]
    public class MBSRTUReferenceDbContext : BaseSQLiteDbContext<MBSRTUReferenceEntity>
    {
    }
}
