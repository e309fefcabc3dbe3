/*
 * Writes a protocol's editable fields back to azure_mqtt_protocols with a hand-built UPDATE
 * statement, run through the inherited SqlRunner.
 */
using Mimevan.Tools.DataBase.Dao;
using Mimevan.Tools.Db.Local;
using System.Text;
using PelmeDor.Common.Entity;

namespace PelmeDor.Common.Dao.Impl
{
    [AppRepository(
        Name = "AzureMQTTProtocolMapper",
        Type = typeof(IAzureMQTTProtocolMapper)
    )]
    public class AzureMQTTProtocolMapperImpl : BaseDao, IAzureMQTTProtocolMapper
    {

        /// <summary>
        /// Only keep_alive, the two timeouts and connection_string change; parent_id keeps its
        /// stored value, and the row is matched by Id.
        /// </summary>
        public int UpdateProtocol(AzureMQTTProtocolEntity param)
        {
            StringBuilder sb = new StringBuilder(@"UPDATE azure_mqtt_protocols SET keep_alive = ");
            sb.Append(param.KeepAlive.ToString());
            sb.Append(", up_data_min_timeout = ");
            sb.Append(param.UpDataMinTimeout.ToString());
            sb.Append(", up_data_max_timeout = ");
            sb.Append(param.UpDataMaxTimeout.ToString());
            sb.Append(", connection_string = '");
            // Single quotes are doubled, so a connection string a'b is written as 'a''b'. A null
            // string appends nothing and becomes ''.
            sb.Append(param.ConnectionString?.Replace("'", "''"));
            sb.Append("' WHERE id = '");
            sb.Append(param.Id?.Replace("'", "''"));
            sb.Append("'");
            return SqlRunner.Update(sb.ToString());
        }
    }
}
