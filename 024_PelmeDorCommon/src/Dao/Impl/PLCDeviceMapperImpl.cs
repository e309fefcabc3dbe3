/*
 * Builds and runs UPDATE statements against plc_devices through the inherited SqlRunner. Each
 * string value is passed through EscapeSql and wrapped in single quotes, and an empty description
 * is written as SQL NULL.
 */
using System;
using System.Linq;
using System.Text;
using PelmeDor.Common.Entity;
using Mimevan.Tools.Db.Local;
using Mimevan.Tools.DataBase.Dao;
using Mimevan.Tools.DataBase.SQLite;

namespace PelmeDor.Common.Dao.Impl
{
    [AppRepository(Name = "PLCDeviceMapper", Type = typeof(IPLCDeviceMapper))]
    public class PLCDeviceMapperImpl : BaseDao, IPLCDeviceMapper
    {
        /// <summary>
        /// Overwrites name, slave_id, timeout and description of the row whose id equals deviceId,
        /// and returns what SqlRunner.Update returns. A null name, slaveId or timeout escapes to
        /// null, which StringBuilder appends as nothing, so that column is set to an empty string.
        /// </summary>
        public int UpdateDevice(string deviceId, string name, string slaveId, string timeout, string description)
        {
            StringBuilder sb = new StringBuilder("UPDATE plc_devices SET name = '");
            sb.Append(EscapeSql(name));
            sb.Append("', slave_id = '");
            sb.Append(EscapeSql(slaveId));
            sb.Append("', timeout = '");
            sb.Append(EscapeSql(timeout));
            sb.Append("', description = ");
            // Null and "" both map to NULL, so an empty-string description is never stored.
            if (description != null && description.Length > 0)
            {
                sb.Append("'");
                sb.Append(EscapeSql(description));
                sb.Append("'");
            }
            else
            {
                sb.Append("NULL");
            }
            sb.Append(" WHERE id = '");
            sb.Append(EscapeSql(deviceId));
            sb.Append("'");
            return SqlRunner.Update(sb.ToString());
        }

        /// <summary>
        /// Sets device_type on every row that has this parent_id, not on a single device.
        /// </summary>
        public int UpdateDeviceType(string parentId, string deviceType)
        {
            StringBuilder sb = new StringBuilder("UPDATE plc_devices SET device_type = '");
            sb.Append(EscapeSql(deviceType));
            sb.Append("' WHERE parent_id = '");
            sb.Append(EscapeSql(parentId));
            sb.Append("'");
            return SqlRunner.Update(sb.ToString());
        }

        /// <summary>
        /// Doubles each single quote so the text stays inside its quoted literal, e.g. it's becomes
        /// it''s; null stays null.
        /// </summary>
        private static string EscapeSql(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }
    }
}
