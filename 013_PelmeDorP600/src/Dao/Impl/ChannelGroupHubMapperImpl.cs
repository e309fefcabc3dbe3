/*
 * Builds one SQL UPDATE by string concatenation that sets name and description on every
 * channel_group_hubs row with the given parent_id, then returns whatever count SqlRunner.Update
 * reports.
 */
using System;
using System.Text;
using Mimevan.Tools.Db.Local;
using Mimevan.Tools.DataBase.Dao;
using PelmeDor.P600.Entity;

namespace PelmeDor.P600.Dao.Impl
{
    [AppRepository(Name = "ChannelGroupHubMapper", Type = typeof(IChannelGroupHubMapper))]
    public class ChannelGroupHubMapperImpl:BaseDao,IChannelGroupHubMapper
    {
        public int UpdateHubByParentId(string parentId, string name, string desc)
        {
            var sql = new StringBuilder("UPDATE channel_group_hubs SET name = '");
            sql.Append(EscapeSql(name));
            sql.Append("', description = ");

            // A null or empty description is written as SQL NULL, so "" and null end up stored the
            // same way.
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

            sql.Append(" WHERE parent_id = '");
            sql.Append(EscapeSql(parentId));
            sql.Append("'");

            return SqlRunner.Update(sql.ToString());
        }

        /// <summary>
        /// Doubles each single quote so the text can sit inside a quoted SQL literal, e.g. it's
        /// becomes it''s. Null stays null, and StringBuilder.Append then adds nothing, so a null
        /// name is stored as ''.
        /// </summary>
        private static string EscapeSql(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }
    }
}
