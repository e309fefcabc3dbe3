/*
 * Registers the SQLite data context for JsonResourceEntity rows, injected by name into
 * JsonResourceServiceImpl.
 */
using Mimevan.Tools.DataBase.SQLite;
using Mimevan.Tools.Db.Local;
using System;
using PelmeDor.Common.TRSM.Entity;

namespace PelmeDor.Common.TRSM.Dao {
    [AppRepository(Name = "JsonResourceDbContext", Type=typeof(JsonResourceDbContext))]
	public class JsonResourceDbContext : BaseSQLiteDbContext<JsonResourceEntity> {

	}
}
