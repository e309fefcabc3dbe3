/*
 * Rewrites one column of one memory_blocks row per call. Each method builds a literal UPDATE
 * statement and passes it to SqlRunner.Update from BaseDao. Three methods set integer columns
 * (start_index, size, used_size). Four set the link columns prev_id, next_id, first_id and
 * last_id, where a null or empty target writes SQL NULL instead of a quoted id. Every string value
 * goes through Escape before it is placed inside single quotes. The methods share no state, so
 * callers may use them in any order.
 */
using System.Text;


using Mimevan.Tools.Db.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.DataBase.Dao;

using PelmeDor.Common.TMMM.Entity;


namespace PelmeDor.Common.TMMM.Dao.Impl
{
    /// <summary>
    /// The attribute registers this class under the name MemoryBlockMapper for the
    /// IMemoryBlockMapper type.
    /// </summary>
    [AppRepository(Name = "MemoryBlockMapper", Type = typeof(IMemoryBlockMapper))]
    public class MemoryBlockMapperImpl : BaseDao, IMemoryBlockMapper
    {
        public int UpdateStartIndex(string blockId, int startIndex)
        {
            StringBuilder sb = new StringBuilder("UPDATE memory_blocks SET start_index = ");
            // The integer is written unquoted: for startIndex 12 and blockId "b1" the statement
            // reads UPDATE memory_blocks SET start_index = 12 WHERE id = 'b1'.
            sb.Append(startIndex.ToString());
            sb.Append(" WHERE id = '");
            // A null blockId makes Escape return null, which StringBuilder.Append adds as nothing,
            // so the filter becomes id = ''.
            sb.Append(Escape(blockId));
            sb.Append("'");

            // Returns whatever SqlRunner.Update reports for the statement, unchanged.
            return SqlRunner.Update(sb.ToString());
        }

        public int UpdateSize(string blockId, int size)
        {
            StringBuilder sb = new StringBuilder("UPDATE memory_blocks SET size = ");
            sb.Append(size.ToString());
            sb.Append(" WHERE id = '");
            sb.Append(Escape(blockId));
            sb.Append("'");

            return SqlRunner.Update(sb.ToString());
        }

        public int UpdateUsedSize(string blockId, int usedSize)
        {
            StringBuilder sb = new StringBuilder("UPDATE memory_blocks SET used_size = ");
            sb.Append(usedSize.ToString());
            sb.Append(" WHERE id = '");
            sb.Append(Escape(blockId));
            sb.Append("'");

            return SqlRunner.Update(sb.ToString());
        }

        public int UpdatePrevId(string blockId, string prevId)
        {
            StringBuilder sb = new StringBuilder("UPDATE memory_blocks SET prev_id = ");
            
            // Null and empty are treated alike: both clear the link to SQL NULL, so an empty
            // string is never stored. For UpdatePrevId("b2", null) the statement is UPDATE
            // memory_blocks SET prev_id = NULL WHERE id='b2'.
            if (string.IsNullOrEmpty(prevId))
            {
                sb.Append("NULL");
            }
            else
            {
                sb.Append("'");
                sb.Append(Escape(prevId));
                sb.Append("'");
            }
            
            sb.Append(" WHERE id='");
            sb.Append(Escape(blockId));
            sb.Append("'");
            
            return SqlRunner.Update(sb.ToString());
        }

        public int UpdateNextId(string blockId, string nextId)
        {
            StringBuilder sb = new StringBuilder("UPDATE memory_blocks SET next_id = ");
            
            // Same rule as UpdatePrevId: a null or empty nextId writes NULL, and any other value
            // is escaped and quoted.
            if (string.IsNullOrEmpty(nextId))
            {
                sb.Append("NULL");
            }
            else
            {
                sb.Append("'");
                sb.Append(Escape(nextId));
                sb.Append("'");
            }
            
            sb.Append(" WHERE id='");
            sb.Append(Escape(blockId));
            sb.Append("'");
            
            return SqlRunner.Update(sb.ToString());
        }

        public int UpdateFirstId(string blockId, string firstId)
        {
            StringBuilder sb = new StringBuilder("UPDATE memory_blocks SET first_id = ");
            
            if (string.IsNullOrEmpty(firstId))
            {
                sb.Append("NULL");
            }
            else
            {
                sb.Append("'");
                sb.Append(Escape(firstId));
                sb.Append("'");
            }
            
            sb.Append(" WHERE id='");
            sb.Append(Escape(blockId));
            sb.Append("'");
            
            return SqlRunner.Update(sb.ToString());
        }

        public int UpdateLastId(string blockId, string lastId)
        {
            StringBuilder sb = new StringBuilder("UPDATE memory_blocks SET last_id = ");
            
            if (string.IsNullOrEmpty(lastId))
            {
                sb.Append("NULL");
            }
            else
            {
                sb.Append("'");
                sb.Append(Escape(lastId));
                sb.Append("'");
            }
            
            sb.Append(" WHERE id='");
            sb.Append(Escape(blockId));
            sb.Append("'");
            
            return SqlRunner.Update(sb.ToString());
        }

        /// <summary>
        /// Doubles each single quote so the value stays inside its quoted literal, e.g. a'b becomes
        /// a''b; null passes through as null.
        /// </summary>
        private static string Escape(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }
    }
}
