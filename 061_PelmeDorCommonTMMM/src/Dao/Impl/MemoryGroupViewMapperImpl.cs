/*
 * Reads the used_size of one memory_blocks row, chosen by id, through a literal SELECT passed to
 * SqlRunner.Count, whose integer result is returned unchanged.
 */
using System.Text;


using Mimevan.Tools.Db.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.DataBase.Dao;

using PelmeDor.Common.TMMM.Entity;


namespace PelmeDor.Common.TMMM.Dao.Impl
{
    [AppRepository(Name = "MemoryGroupViewMapper", Type = typeof(IMemoryGroupViewMapper))]
    public class MemoryGroupViewMapperImpl : BaseDao, IMemoryGroupViewMapper
    {
        public int SelectUsedSize(string param)
        {
            StringBuilder sb = new StringBuilder("SELECT used_size AS UsedSize FROM memory_blocks WHERE id = '");
            // Single quotes are doubled as in Escape; a null param appends nothing, leaving id =
            // ''.
            sb.Append(param == null ? null : param.Replace("'", "''"));
            sb.Append("'");

            return SqlRunner.Count(sb.ToString());
        }
    }
}
