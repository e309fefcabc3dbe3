/*
 * Renames one default_mqtt_pub_topics row, matched by id, by building an UPDATE from the escaped
 * name and id and returning the result of SqlRunner.Update.
 */
using Mimevan.Tools.Db.Local;
using Mimevan.Tools.DataBase.Dao;
using System.Text;

namespace PelmeDor.Common.Dao.Impl {
    [AppRepository(Name = "DefaultMQTTPUBTopicObserverMapper", Type = typeof(IDefaultMQTTPUBTopicObserverMapper))]
    public class DefaultMQTTPUBTopicObserverMapperImpl : BaseDao, IDefaultMQTTPUBTopicObserverMapper {
        public int UpdateTopic(string topicId, string name) {
            StringBuilder sb = new StringBuilder("UPDATE default_mqtt_pub_topics SET name = '");
            sb.Append(EscapeSql(name));
            sb.Append("' WHERE id = '");
            sb.Append(EscapeSql(topicId));
            sb.Append("'");
            return SqlRunner.Update(sb.ToString());
        }

        /// <summary>
        /// Doubles single quotes, so A'B becomes A''B; null stays null, and StringBuilder appends
        /// nothing for it, leaving an empty quoted literal.
        /// </summary>
        private static string EscapeSql(string value) {
            return value == null ? null : value.Replace("'", "''");
        }
    }
}
