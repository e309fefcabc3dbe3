/*
 * Sets or clears the data_id of one memory_block_pointers row by building an UPDATE statement as
 * text and running it.
 */
using System;
using System.Text;
using Mimevan.Tools.Db.Local;
using Mimevan.Tools.DataBase.Dao;

namespace PelmeDor.Common.TMMM.Dao.Impl
{
    [AppRepository(Name = "MemoryBlockPointerMapper", Type = typeof(IMemoryBlockPointerMapper))]
    public class MemoryBlockPointerMapperImpl : BaseDao, IMemoryBlockPointerMapper
    {
        public int UpdateDataId(string pointerId, string dataId)
        {
            StringBuilder buffer = new StringBuilder("UPDATE memory_block_pointers SET data_id = ");
            // Null and empty both write SQL NULL; ("p1", "O'Brien") yields UPDATE
            // memory_block_pointers SET data_id = 'O''Brien' WHERE id = 'p1'.
            if (string.IsNullOrEmpty(dataId))
            {
                buffer.Append("NULL");
            }
            else
            {
                buffer.Append("'");
                buffer.Append(SqlEscape(dataId));
                buffer.Append("'");
            }
            buffer.Append(" WHERE id = '");
            buffer.Append(SqlEscape(pointerId));
            buffer.Append("'");
            return SqlRunner.Update(buffer.ToString());
        }

        /// <summary>
        /// Doubles single quotes so a quote stays inside its literal; null stays null, which Append
        /// writes as nothing.
        /// </summary>
        private static string SqlEscape(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }
    }
}
