/*
 * Binds DPTemplateChannelEntity to the SQLite context base, registered under its own class name
 * and type.
 */
using Mimevan.Tools.Db.Local;
using Mimevan.Tools.DataBase.SQLite;
using PelmeDor.Common.Entity;

namespace PelmeDor.Common.Dao
{
    [AppRepositoryAttribute(Names = new[] { "DPTemplateChannelDbContext" }, Types = new[] { typeof(DPTemplateChannelDbContext) })]
    public class DPTemplateChannelDbContext : BaseSQLiteDbContext<DPTemplateChannelEntity>
    {
    }
}
