/*
 * Binds DPTemplateChannelPackEntity to the SQLite context base, registered under its own class
 * name and type.
 */
using Mimevan.Tools.Db.Local;
using Mimevan.Tools.DataBase.SQLite;
using PelmeDor.Common.Entity;

namespace PelmeDor.Common.Dao
{
    [AppRepositoryAttribute(Names = new[] { "DPTemplateChannelPackDbContext" }, Types = new[] { typeof(DPTemplateChannelPackDbContext) })]
    public class DPTemplateChannelPackDbContext : BaseSQLiteDbContext<DPTemplateChannelPackEntity>
    {
    }
}
