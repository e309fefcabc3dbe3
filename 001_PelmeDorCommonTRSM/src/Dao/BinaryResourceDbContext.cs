/*
 * Registers a SQLite data context for BinaryResourceEntity rows under the repository name
 * BinaryResourceDbContext; all of its behaviour comes from the base class.
 */
using Mimevan.Tools.DataBase.SQLite;
using Mimevan.Tools.Db.Local;
using System;
using PelmeDor.Common.TRSM.Entity;

namespace PelmeDor.Common.TRSM.Dao {
    [AppRepository(Name = "BinaryResourceDbContext", Type = typeof(BinaryResourceDbContext))]
    public class BinaryResourceDbContext : BaseSQLiteDbContext<BinaryResourceEntity> {

    }
}
