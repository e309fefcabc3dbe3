/*
 * Updates the identifying columns and the description of a slave device row in
 * profinet_slave_devices, matched by id, with one UPDATE built as text.
 */
using Mimevan.Tools.Db.Local;
using Mimevan.Tools.DataBase.Dao;
using System.Text;

namespace PelmeDor.Common.Dao.Impl
{
    [AppRepository(Name = "ProfiNetSlaveDeviceRefreshMapper", Type = typeof(IProfiNetSlaveDeviceRefreshMapper))]
    public class ProfiNetSlaveDeviceRefreshMapperImpl : BaseDao, IProfiNetSlaveDeviceRefreshMapper
    {
        public int UpdateDevice(string deviceId, string name, string desc)
        {
            StringBuilder _sqlBuilder = new StringBuilder("UPDATE profinet_slave_devices SET pn_id = '");
            _sqlBuilder.Append(SqlText.Escape(name));
            _sqlBuilder.Append("', name = '");
            _sqlBuilder.Append(SqlText.Escape(name));
            _sqlBuilder.Append("', description = ");
            // Only description has a NULL branch. The other values are always quoted, so empty
            // input is stored as ''.
            if (string.IsNullOrEmpty(desc))
            {
                _sqlBuilder.Append("NULL");
            }
            else
            {
                _sqlBuilder.Append("'");
                _sqlBuilder.Append(SqlText.Escape(desc));
                _sqlBuilder.Append("'");
            }
            _sqlBuilder.Append(" WHERE id = '");
            _sqlBuilder.Append(SqlText.Escape(deviceId));
            _sqlBuilder.Append("'");
            return SqlRunner.Update(_sqlBuilder.ToString());
        }
    }
}
