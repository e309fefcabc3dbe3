/*
 * Sets the qos column of one default_mqtt_sub_topics row, matched by id, through an UPDATE built
 * as text and run by SqlRunner.Update.
 */
using Mimevan.Tools.Db.Local;
using Mimevan.Tools.DataBase.Dao;
using System.Text;

namespace PelmeDor.Common.Dao.Impl {
    [AppRepository(Name = "DefaultMQTTSUBTopicMapper", Type = typeof(IDefaultMQTTSUBTopicMapper))]
    public class DefaultMQTTSUBTopicMapperImpl : BaseDao, IDefaultMQTTSUBTopicMapper {
        public int UpdateQoS(string topicId, string qos) {
            StringBuilder sb = new StringBuilder("UPDATE default_mqtt_sub_topics SET qos = '");
            sb.Append(EscapeSql(qos));
            sb.Append("' WHERE id = '");
            sb.Append(EscapeSql(topicId));
            sb.Append("'");
            return SqlRunner.Update(sb.ToString());
        }

        /// <summary>
        /// Turns every ' into '' so the value cannot close its quoted literal early; null passes
        /// through and is appended as nothing.
        /// </summary>
        private static string EscapeSql(string value) {
            return value == null ? null : value.Replace("'", "''");
        }
    }
}
