/*
 * Runs the same channel_groups name and description UPDATE as ChannelGroupMapperImpl.UpdateGroup,
 * matched on id, but registers it under the ChannelGroupRefreshMapper name. The method returns
 * SqlRunner.Update's result.
 */
using System;
using System.Text;
using Mimevan.Tools.Db.Local;
using Mimevan.Tools.DataBase.Dao;
using PelmeDor.P600.Entity;

namespace PelmeDor.P600.Dao.Impl
{
    [AppRepository(Name = "ChannelGroupRefreshMapper", Type = typeof(IChannelGroupRefreshMapper))]
    public class ChannelGroupRefreshMapperImpl:BaseDao,IChannelGroupRefreshMapper
    {
        public int UpdateGroup(string groupId, string name, string desc)
        {
            var sql = new StringBuilder("UPDATE channel_groups SET name = '");
            sql.Append(EscapeSql(name));
            sql.Append("', description = ");

            // A null or empty desc writes NULL into description, so the column is cleared rather
            // than set to ''.
            if (string.IsNullOrEmpty(desc))
            {
                sql.Append("NULL");
            }
            else
            {
                sql.Append("'");
                sql.Append(EscapeSql(desc));
                sql.Append("'");
            }

            sql.Append(" WHERE id = '");
            sql.Append(EscapeSql(groupId));
            sql.Append("'");
            
            return SqlRunner.Update(sql.ToString());
        }

        /// <summary>
        /// Doubles single quotes so values fit inside quoted SQL literals, e.g. x'y becomes x''y.
        /// Null is returned unchanged.
        /// </summary>
        private static string EscapeSql(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }
    }
}
